/*
 * Stores one resource type up to a capacity and reports what could not be added or what was
 * actually removed.
 */
using UnityEngine;

public class ResourceContainer : MonoBehaviour
{
    public float Amount { get; private set; }
    public float Capacity => capacity;
    [SerializeField] private float capacity = 10;
    public ResourceType ResourceType => resourceType;

    [SerializeField] private ResourceType resourceType;

    public float TryAdd(float addAmount, ResourceType type)
    {
        if(type != resourceType) { return addAmount; }
        if(Amount >= Capacity) { return addAmount; }   
        // Adds the full amount first, then returns the excess: amount 8, capacity 10, adding 5
        // stores 10 and returns 3. A wrong type or a full container returns the whole request.
        Amount += addAmount;
        if(Amount > capacity)
        {
            float result = Amount - capacity;
            Amount = capacity;
            return result;
        }
        return 0;
    }

    public float TryRemove(float toReturn)
    {
        if (toReturn > Amount)
            toReturn = Amount;
        Amount -= toReturn;
        return toReturn;
    }
}
