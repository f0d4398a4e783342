/*
 * Deposit point for one resource type. When a tool carrying a Bucket of that type with a positive
 * amount is used on it, the whole amount is added through the resources presenter and the bucket
 * is emptied.
 */
using UnityEngine;
using Zenject;

public class OilContainer : MonoBehaviour, IToolTarget
{
    [SerializeField] private ResourceType Type;
    
    private ResourcesPresenter _presenter;
    
    [Inject]
    public void Construct(ResourcesPresenter presenter)
    {
        _presenter = presenter;
    }

    public void OnUse(Tool tool)
    {
        // Tools without a Bucket component are ignored.
        if (!tool.TryGetComponent(out Bucket bucket))
            return;

        if (bucket.Type != Type)
            return;
        
        // An empty bucket changes nothing.
        if (bucket.Amount > 0)
        {
            ApplyFill(bucket.Amount);
            bucket.EmptyContainer();
        }
    }

    public void ApplyFill(float amount)
    {
        _presenter.AddResource(Type, amount);
    }
}
