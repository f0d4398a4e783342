using System;

public class ResourcesService
{
    private ResourcesData _data;
    public event Action<ResourceType, float> OnResourceChanged;

    // Resource service should get resources data on init
    // This service use ResourcesData class to manipulate with resources data
    public ResourcesService(ResourcesData data)
    {
        _data = data;
    }

    public void AddResource(ResourceType resourceType, float amount)
    {
        _data.Add(resourceType, amount);
        // Raised after the data update; listeners get the added amount, not the resulting total.
        OnResourceChanged?.Invoke(resourceType, amount);
    }
}
