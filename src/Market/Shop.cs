/*
 * Runs a shop counter that the player opens through interaction. Opening shows the shop UI,
 * freezes the player and camera, and fills the row labels from the offers. Closing, by interaction
 * or Escape, reverses this. The UI and the rows come from an assigned ShopPanel, or else from the
 * fields set here. Start wires each Buy button to TryPurchase with its row index, so row i always
 * maps to offers[i].
 */
using System;
using Player;
using Player.Interaction;
using TMPro;
using UnityEngine;

namespace Market
{
    /// <summary>
    /// Торговая точка: по интеракции открывает UI и показывает предметы по строкам.
    /// Вариант 1: UI магазина — один объект ShopPanel (внутри — MarketUIView и слоты).
    /// Вариант 2: без ShopPanel — ресурсы здесь, UI из отдельного MarketUIView и слотов.
    /// </summary>
    public class Shop : MonoBehaviour, IInteractable
    {
        [Header("UI магазина (выберите один вариант)")]
        [Tooltip("Вариант A: один объект с ShopPanel (внутри него MarketUIView и слоты).")]
        [SerializeField] private ShopPanel shopPanel;

        [Tooltip("Вариант B: без ShopPanel — перетащите сюда компонент MarketUIView с Canvas магазина.")]
        [SerializeField] private ShopUIView shopUIView;

        [Tooltip("Вариант B: массив строк товаров (кнопки Buy), тот же размер, что и Offers.")]
        [SerializeField] private SellerItems[] sellerSlots;
        /// <summary>
        /// Matched to seller slots by index. Offers past the slot count get no row, and slots past
        /// this array's length are ignored on purchase.
        /// </summary>
        [SerializeField] private ShopOffer[] offers;
        /// <summary>
        /// Every purchased tool is spawned at this transform's position and rotation.
        /// </summary>
        [SerializeField] private Transform toolSpawnPoint;

        private ResourcesPresenter _presenter;
        private PlayerPresenter _player;
        private CameraPresenter _camera;
        private InteractData _interactData;
        private Zenject.DiContainer _container;
        /// <summary>
        /// True between OpenShopInternal and CloseShopInternal, and it gates both Escape handling
        /// and purchases.
        /// </summary>
        private bool _opened;
        private bool _loggedSetupError;

        [System.Serializable]
        public class ShopOffer
        {
            public ResourceType resourceType;
            public string toolName;
            public GameObject ToolPrefab;
            public float amount = 10f;
            public float price = 100f;
        }

        [Zenject.Inject]
        public void Construct(
            ResourcesPresenter presenter,
            PlayerPresenter player,
            CameraPresenter camera,
            InteractData interactData,
            Zenject.DiContainer container)
        {
            _presenter = presenter;
            _player = player;
            _camera = camera;
            _interactData = interactData;
            _container = container;
        }

        private void Start()
        {
            WireBuyButtons();
        }

        /// <summary>
        /// Prefers the view inside an assigned ShopPanel, and falls back to the directly assigned
        /// shopUIView when the panel or its view is missing.
        /// </summary>
        private ShopUIView GetShopView()
        {
            if (shopPanel != null && shopPanel.View != null)
            {
                return shopPanel.View;
            }

            return shopUIView;
        }

        /// <summary>
        /// Panel slots are used only when the panel has at least one. An empty panel array falls
        /// back to sellerSlots, which may itself be null.
        /// </summary>
        private SellerItems[] GetSellerSlots()
        {
            if (shopPanel != null && shopPanel.Slots != null && shopPanel.Slots.Length > 0)
            {
                return shopPanel.Slots;
            }

            return sellerSlots;
        }

        private void Update()
        {
            if (!_opened)
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                CloseShopInternal();
            }
        }

        private void WireBuyButtons()
        {
            // Runs once from Start, so the slot set chosen at that moment is the one that stays
            // wired.
            SellerItems[] slots = GetSellerSlots();
            if (slots == null)
            {
                return;
            }

            for (int i = 0; i < slots.Length; i++)
            {
                int index = i;
                SellerItems slot = slots[index];
                // Rows without a slot or a button are skipped, so that index cannot be bought from
                // the UI.
                if (slot?.button == null)
                {
                    continue;
                }

                slot.button.onClick.AddListener(() => TryPurchase(index));
            }
        }

        /// <summary>
        /// Acts as a toggle: a call while the shop is open closes it, and any other call opens it.
        /// </summary>
        public void Interact()
        {
            if (_opened)
            {
                CloseShopInternal();
                return;
            }

            OpenShopInternal();
        }
        
        /// <summary>
        /// Only opens the shop, and a repeat start while it is open is ignored. Closing is left to
        /// OnInteractStop, Escape or Interact.
        /// </summary>
        public void OnInteractStart()
        {
            if (_opened)
            {
                return;
            }

            OpenShopInternal();
        }

        public void OnInteractUpdate()
        {
        }

        public void OnInteractStop()
        {
            if (_opened)
            {
                CloseShopInternal();
            }
        }

        private void OpenShopInternal()
        {
            print("OPEN");
            _opened = true;
            // 1) UI
            GetShopView().CallUI(true);

            // 2) полностью выключаем управление игроком и камерой
            _player.StopAndFreezePlayer(true);
            _camera.StopAndFreezeCamera(true);

            // 3) обновляем подписи офферов
            RefreshOfferLabels();
        }

        private void CloseShopInternal()
        {
            ShopUIView view = GetShopView();
            // A second close, or a missing view, returns before the cursor, player or camera state
            // is touched.
            if (!_opened || view == null)
            {
                return;
            }

            _opened = false;
            view.CallUI(false);

            // возвращаем игроку управление
            _player.StopAndFreezePlayer(false);
            _camera.StopAndFreezeCamera(false);

            // Снимаем текущий интерактируемый объект, чтобы после закрытия не продолжался Drag
            if (_interactData != null)
            {
                // InteractService ignores new presses while this field is set, so clearing it also
                // lets the next press raycast for a target again.
                _interactData.CurrentInteractable = null;
            }
        }

        private void RefreshOfferLabels()
        {
            SellerItems[] slots = GetSellerSlots();
            if (slots == null || offers == null)
            {
                return;
            }

            // Fills only as many rows as both arrays cover. For example, 5 slots and 3 offers
            // label rows 0 to 2 and leave rows 3 and 4 unchanged.
            int count = Mathf.Min(slots.Length, offers.Length);
            for (int i = 0; i < count; i++)
            {
                ShopOffer offer = offers[i];
                SellerItems slot = slots[i];
                if (slot == null)
                {
                    continue;
                }

                if (slot.itemName != null)
                {
                    slot.itemName.text = offer.toolName;
                }

                if (slot.amount != null)
                {
                    slot.amount.text = $"{offer.amount}";
                }

                if (slot.priceText != null)
                {
                    // Always uses two decimals, so a price of 100 reads 100.00, with the decimal
                    // separator taken from the current culture.
                    slot.priceText.text = offer.price.ToString("F2");
                }
            }
        }

        private void TryPurchase(int slotIndex)
        {
            // The index is checked against offers, not slots, because a slot array longer than
            // offers still has listeners on its extra rows.
            if (!_opened || offers == null || slotIndex < 0 || slotIndex >= offers.Length)
            {
                return;
            }

            ShopOffer offer = offers[slotIndex];

            _presenter.GetResource(ResourceType.Money, out float money);
            // An equal balance is enough: 100 money buys an offer priced at 100 and leaves 0.
            if (money < offer.price)
            {
                return;
            }

            // Payment is a negative add on Money, made before the tool is spawned.
            _presenter.AddResource(ResourceType.Money, -offer.price);
            // Each purchase places a new, injected copy of ToolPrefab at the spawn point.
            _container.InstantiatePrefab(offer.ToolPrefab, toolSpawnPoint.position, toolSpawnPoint.rotation, null);
        }
    }
}
