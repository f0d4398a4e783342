/// <summary>
/// Read-only view of a resource kind and the amount held of it.
/// </summary>
public interface IResourceContainer
{
    ResourceType Type { get; }
    float Amount { get; }
}
