using UnityEngine;

namespace Market
{
    /// <summary>
    /// Один UI магазина: фон/курсор в <see cref="ShopUIView"/> и строки товаров — отдельный список <see cref="SellerItems"/>.
    /// Назначьте оба поля в инспекторе один раз; подписи текста по-прежнему из офферов магазина.
    /// </summary>
    public class ShopPanel : MonoBehaviour
    {
        /// <summary>
        /// Set both fields on the panel; Shop prefers them over its own fields.
        /// </summary>
        [SerializeField] private ShopUIView marketUIView;

        [SerializeField] private SellerItems[] sellerSlots;

        public ShopUIView View => marketUIView;

        /// <summary>
        /// An empty array here makes Shop use its own sellerSlots.
        /// </summary>
        public SellerItems[] Slots => sellerSlots;
    }
}
