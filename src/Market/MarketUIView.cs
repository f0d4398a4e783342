/*
 * Shows or hides a canvas, setting alpha to 1 or 0 from the bool, and raises OnSellEvent from its
 * sell handler. Showing unlocks and reveals the cursor, and hiding locks and hides it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Market
{

    public class MarketUIView : MonoBehaviour
    {
        [SerializeField] private CanvasGroup canvasGroup;
        public event Action OnSellEvent;

        public void OnSellPressed()
        {
            OnSellEvent?.Invoke();
        }

        public void CallUI(bool state)
        {
            canvasGroup.alpha = Convert.ToInt32(state);
            canvasGroup.blocksRaycasts = state;
            canvasGroup.interactable = state;
            Cursor.lockState = state ? CursorLockMode.None : CursorLockMode.Locked;
            Cursor.visible = state;
        }
    }

}
