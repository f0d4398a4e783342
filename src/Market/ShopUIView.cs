using System;
using UnityEngine;

namespace Market
{
    /// <summary>
    /// UI магазина: показ и скрытие через CanvasGroup вместе с курсором.
    /// </summary>
    public class ShopUIView : MonoBehaviour
    {
        /// <summary>
        /// Hidden state also blocks no raycasts and takes no input, so the buttons cannot be
        /// clicked while invisible.
        /// </summary>
        [SerializeField] private CanvasGroup canvasGroup;

        public void CallUI(bool state)
        {
            canvasGroup.alpha = Convert.ToInt32(state);
            canvasGroup.blocksRaycasts = state;
            canvasGroup.interactable = state;
            // Opening frees the cursor for the buttons; closing locks and hides it again.
            Cursor.lockState = state ? CursorLockMode.None : CursorLockMode.Locked;
            Cursor.visible = state;
        }
    }
}
