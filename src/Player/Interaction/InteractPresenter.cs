/*
 * Acts as an input bridge that Zenject ticks. Each frame it reads the Interact button's press and
 * release and passes both to InteractService, and each physics step updates the current target.
 * StopDrag ends the current interaction as if the button were released.
 */
using UnityEngine;
using Zenject;

namespace Player.Interaction
{
    public class InteractPresenter : ITickable, IFixedTickable
    {
        private InteractService _service;

        public InteractPresenter(InteractService service)
        {
            _service = service;
        }

        public void Tick()
        {
            var pressed = Input.GetButtonDown("Interact");
            var released = Input.GetButtonUp("Interact");

            _service.HandleOnStartInteractable(pressed);
            _service.HandleOnStopInteractable(released);
        }

        public void FixedTick()
        {
            _service.HandleOnUpdateInteractable();
        }

        public void StopDrag()
        {
            _service.HandleOnStopInteractable(true);
        }
    }
}
