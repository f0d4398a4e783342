/*
 * Base for holdable tools. While a tool is attached to a hand point, a left click asks the
 * subclass's CanBeUsed for a target and, if it grants one, calls that target's OnUse with this
 * tool. AttachTo and Detach switch between being carried and being a free physics object, and they
 * set the flag that gates clicks.
 */
using UnityEngine;
using Player.Interaction;
using Zenject;

public abstract class Tool : MonoBehaviour
{
    protected RaycastService _raycastService;
    protected InteractView _interactView;
    protected LayerConfig _layerConfig;

    [SerializeField] private Rigidbody rb;
    [SerializeField] private Collider col;
    [SerializeField] private float throwForce = 3f;

    [SerializeField] protected LayerMask layerMask;
    private bool _inHands;
    protected abstract bool CanBeUsed(out IToolTarget objOnUse);


    /// <summary>
    /// Zenject injects the services here; subclasses read them in CanBeUsed, so they are null
    /// before injection.
    /// </summary>
    [Inject]
    public void Construct(RaycastService raycastService, InteractView interactView, LayerConfig layerConfig)
    {
        _raycastService = raycastService;
        _interactView = interactView;
        _layerConfig = layerConfig;
    }

    /// <summary>
    /// Only a tool attached to the hands reacts to a left click in its own Update.
    /// </summary>
    protected virtual void Update()
    {
        if (_inHands && Input.GetMouseButtonDown(0))
            TryUse();
 

    }

    private void TryUse()
    {
        IToolTarget objOnUse;
        if (CanBeUsed(out objOnUse))
            OnUse(objOnUse);
    }

    /// <summary>
    /// The base call assumes CanBeUsed returned a non-null target along with true.
    /// </summary>
    protected virtual void OnUse(IToolTarget objOnUse)
    {
        objOnUse.OnUse(this);
    }


    #region inHands
    public void AttachTo(Transform handPoint)
    {
        if (rb != null) rb.isKinematic = true;
        if (rb != null) rb.linearVelocity = Vector3.zero;
        if (rb != null) rb.angularVelocity = Vector3.zero;
        // Velocity is cleared and the collider disabled so the carried tool neither drifts nor
        // collides; rb may be absent, but col is used without a check.
        col.enabled = false;
        _inHands = true;

        transform.SetParent(handPoint);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
    }

    public void Detach()
    {
        if (rb != null)
        {
            rb.isKinematic = false;
            // The impulse throws the tool along its forward axis with throwForce before it is
            // unparented.
            rb.AddForce(transform.forward * throwForce, ForceMode.Impulse);
        }
        col.enabled = true;
        _inHands = false;
        transform.SetParent(null);
        transform.localRotation = Quaternion.identity;
    }
    #endregion
}
