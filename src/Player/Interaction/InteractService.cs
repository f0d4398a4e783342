/*
 * Tracks one interaction at a time through InteractData. A press with nothing active raycasts for
 * an IInteractable on the interactable or tool layers and starts it. Physics steps then update
 * that target, and a release stops it and clears the slot.
 */
using Config;
using UnityEngine;

namespace Player.Interaction
{
    public class InteractService
    {
        private InteractData _data;
        private ILayerConfig _layerConfig;
        private RaycastService _raycastService;

        public InteractService(InteractData data, PlayerConfig playerConfig, ILayerConfig layerConfig,
            RaycastService raycastService)
        {
            _data = data;
            _layerConfig = layerConfig;
            _raycastService = raycastService;
        }

        public void HandleOnStartInteractable(bool pressedInteract)
        {
            // Only one target is handled at a time, and presses are ignored until the current one
            // is cleared.
            if (_data.CurrentInteractable != null) return;
            if (!pressedInteract) return;

            var mask = LayerMaskUtility.GetMask(_layerConfig.InteractableLayer, _layerConfig.ToolLayer);

            _raycastService.GetObjectOnRay(mask, out IInteractable interactable);

            // If nothing is hit, or the hit collider has no IInteractable, the data stays empty.
            if (interactable == null) return;

            _data.CurrentInteractable = interactable;
            interactable.OnInteractStart();
        }

        public void HandleOnUpdateInteractable()
        {
            var interactable = _data.CurrentInteractable;
            if (interactable == null) return;

            interactable.OnInteractUpdate();
        }

        public void HandleOnStopInteractable(bool pressedInteract)
        {
            var interactable = _data.CurrentInteractable;
            if (interactable == null) return;

            // A false flag lets the interaction continue, and only a true value stops it and
            // clears it.
            if (pressedInteract)
            {
                interactable.OnInteractStop();
                _data.CurrentInteractable = null;
            }
        }
    }
}
