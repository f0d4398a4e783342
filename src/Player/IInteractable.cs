/*
 * Defines a three-phase interaction contract whose default Interact only starts the interaction.
 */
namespace Player
{
    public interface IInteractable
    {
        void OnInteractStart();
        void OnInteractUpdate();
        void OnInteractStop();

        public void Interact()
        {
            OnInteractStart();
        }
    }
}
