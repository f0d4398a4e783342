/*
 * Keeps a running total for each resource type; a type never added reads as zero.
 */
using System.Collections.Generic;

public class ResourcesData
{
    private Dictionary<ResourceType, float> resources = new();

    public float Get(ResourceType type, out float amount)
    {
        if (!resources.TryGetValue(type, out amount))
            return 0;
        
        return amount;
    }

    public void Add(ResourceType type, float amount)
    {
        // A missing key starts from zero, and negative amounts subtract.
        resources[type] = resources.GetValueOrDefault(type) + amount;
    }
}
