/*
 * Supplies the ray origin and direction for interaction raycasts from this object's transform.
 */
using UnityEngine;

namespace Player.Interaction
{
    public class InteractView : MonoBehaviour
    {
        public Vector3 InteractRayOrigin => transform.position;
        public Vector3 InteractRayDirection => transform.forward;
    }
}
