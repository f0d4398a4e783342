/// <summary>
/// Implemented by objects that react when a tool is used on them.
/// </summary>
public interface IToolTarget
{
    void OnUse(Tool tool);
}
