/*
 * Shared holder of the interactable currently in use, which interaction code sets and clears.
 */
namespace Player.Interaction
{
    public class InteractData
    {
        public IInteractable CurrentInteractable;
    }
}
