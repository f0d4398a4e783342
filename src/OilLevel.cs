/*
 * The oil surface in the dig. Its height follows the fill ratio of its ResourceContainer, rising
 * from _lowestY when empty to 0 when full, shifted by yShift. Once GridSystem reports that the
 * source is revealed, it fills at speed units per second up to capacity. A tool holding a
 * container of the same type can draw oil from it, taking at most its free room.
 */
using UnityEngine;

public class OilLevel : MonoBehaviour, IToolTarget
{
    [SerializeField] private float speed = 1f;
    [SerializeField] private float yShift = -.1f;
    
    [SerializeField] private ResourceContainer container;
    [SerializeField] private Transform oilTransform;
    
    private ResourceType _resourceType;
    
    private float _lowestY;
    private bool _canRaise;

    private void Start()
    {
        // The type comes from the container, so only tools holding this type can draw from it.
        _resourceType = container.ResourceType;
        RefreshPosition();
    }

    private void Update()
    {
        HandleRaising();
    }

    private void HandleRaising()
    {
        if (!_canRaise)
            return;

        // Once the container is full it stops adding, and its position is no longer refreshed
        // here.
        if (container.Amount >= container.Capacity)
            return;
        
        // Adds speed units per second; for example, speed 1 at 60 fps adds about 0.017 per frame.
        container.TryAdd(speed * Time.deltaTime, _resourceType);
        RefreshPosition();
    }

    private void RefreshPosition()
    {
        var lerp = container.Amount / container.Capacity;
        // Worked example: with lowest -4, half full and yShift -0.1, the height is -4 × 0.5 + 0.1
        // = -1.9.
        var position = new Vector3(0, _lowestY * (1 - lerp) - yShift, 0);
        
        transform.localPosition = position;
    }

    /// <summary>
    /// Needs to be set before Start's first RefreshPosition for the surface to start at the right
    /// depth.
    /// </summary>
    public void SetLowestY(float y)
    {
        _lowestY = y;
    }

    public void OnSourceRevealed()
    {
        _canRaise = true;
    }
    
    public void OnUse(Tool tool)
    {
        if (!tool.TryGetComponent(out ResourceContainer resourceContainer))
            return;
        
        if (resourceContainer.ResourceType != _resourceType)
            return;
        
        // An empty container has nothing to give, and a full tool is turned away below.
        if (container.Amount == 0)
            return;

        if (resourceContainer.Amount >= resourceContainer.Capacity)
            return;
        
        // Asks for the room left in the tool; whatever the container actually gives up is passed
        // on to the tool.
        var oilAmount = container.TryRemove(resourceContainer.Capacity - resourceContainer.Amount);
        resourceContainer.TryAdd(oilAmount, _resourceType);
    }
}
