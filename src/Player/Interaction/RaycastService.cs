/*
 * Casts a physics ray limited to a layer mask and returns the requested component from the first
 * collider hit, also giving it through an out parameter. One overload uses InteractView's position
 * and forward with the configured InteractRayDistance. The other takes origin, direction and
 * distance from the caller.
 */
using Config;
using UnityEngine;

namespace Player.Interaction
{
    public class RaycastService
    {
        private InteractView _interactView;
        private PlayerConfig _playerConfig;

        public RaycastService(InteractView interactView, PlayerConfig playerConfig)
        {
            _interactView = interactView;
            _playerConfig = playerConfig;
        }

        public T GetObjectOnRay<T>(LayerMask layerMask, out T component) where T : class
        {
            var ray = new Ray(_interactView.InteractRayOrigin, _interactView.InteractRayDirection);

            Physics.Raycast(ray, out RaycastHit hit, _playerConfig.InteractRayDistance, layerMask);

            // With no hit, the hit stays default with a null collider, so both outputs become
            // null.
            if (hit.collider == null)
            {
                component = default;
                return default;
            }

            // Only the hit collider's own GameObject is searched, and a hit without T yields null.
            hit.collider.TryGetComponent(out component);
            return component;
        }

        /// <summary>
        /// Луч с произвольного начала и направления (без учета камеры игрока).
        /// </summary>
        public T GetObjectOnRay<T>(LayerMask layerMask, Vector3 origin, Vector3 direction, float rayDistance,
            out T component) where T : class
        {
            var ray = new Ray(origin, direction);

            Physics.Raycast(ray, out RaycastHit hit, rayDistance, layerMask);

            if (hit.collider == null)
            {
                component = default;
                return default;
            }

            hit.collider.TryGetComponent(out component);
            return component;
        }
    }
}
