/*
 * Gives the presenter the character controller's grounded state and this transform's facing, and
 * moves the controller by a velocity times frame time.
 */
using UnityEngine;

public class PlayerView : MonoBehaviour
{
    [SerializeField] private CharacterController controller;

    public bool IsGrounded => controller.isGrounded;
    
    public Vector3 Forward => transform.forward;
    public Vector3 Right => transform.right;
    
    public void MovePlayer(Vector3 velocity)
    {
        // The move is skipped when there is no controller, when it is disabled, as it is while the
        // player is frozen, or when its object is inactive.
        if (controller == null)
            return;

        if (!controller.enabled)
            return;

        if (!controller.gameObject.activeSelf)
            return;
        
        controller.Move(velocity * Time.deltaTime);
    }

    public void SetEnabledController(bool state)
    {
        controller.enabled = state;
    }
}
