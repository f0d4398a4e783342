/*
 * An object the player can pick up and throw. OnInteractStart makes the rigidbody kinematic and
 * parents the object to the main camera. While it is dragged, holding the left mouse button throws
 * it: it is marked as flying, the presenter is asked to end the drag, and an impulse is applied.
 * The first collision clears the flying state. While flying it can't be picked up, and the
 * spotter's body trigger only reacts to it then.
 */
using Player.Interaction;
using UnityEngine;
using Zenject;

public class Draggable : MonoBehaviour, Player.IInteractable
{
    [SerializeField] private float throwForce = 10;
    [SerializeField] private Rigidbody rb;

    private InteractPresenter _presenter;
    
    private bool _isDragged;
    private bool _isFlying;
    
    public bool IsFlying => _isFlying;

    [Inject]
    public void Construct(InteractPresenter presenter)
    {
        _presenter = presenter;
    }

    private void Update()
    {
        if (!_isDragged)
            return;

        // GetMouseButton is true on every frame the button is held, not only on the press.
        if (!Input.GetMouseButton(0))
            return;
        
        _isFlying = true;
        _presenter.StopDrag();

        // Because the local rotation is reset to identity under the camera, this forward is the
        // camera's facing.
        rb.AddForce(transform.forward * throwForce, ForceMode.Impulse);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (!_isFlying)
            return;
        
        _isFlying = false;
    }

    public void OnInteractStart()
    {
        // A thrown object can't be grabbed again until a collision clears the flag.
        if (_isFlying)
            return;
        
        // Kinematic, so physics doesn't pull it away while it rides along with the camera.
        rb.isKinematic = true;
        
        _isDragged = true;

        transform.parent = Camera.main.gameObject.transform;
        transform.localRotation = Quaternion.identity;
    }

    public void OnInteractUpdate()
    {
    }

    public void OnInteractStop()
    {
        rb.isKinematic = false;
        _isDragged = false;
        // Setting parent to null keeps the world position, so the object is left where the camera
        // held it.
        transform.parent = null;
    }

    public void DestroyCobble()
    {
        Destroy(gameObject);
    }
}
