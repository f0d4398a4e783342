/*
 * Visual side of the inventory. It shows or hides a tool by toggling both its GameObject and its
 * component, and attaches it to or detaches it from the hands point through the tool's own
 * methods.
 */
using UnityEngine;

public class InventoryView : MonoBehaviour
{
    [SerializeField] private Transform handsPoint;
    
    public void ShowTool(Tool tool)
    {
        tool.gameObject.SetActive(true);
        tool.enabled = true;
    }

    public void HideTool(Tool tool)
    {
        tool.enabled = false;
        tool.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the old tool moves: it takes the new tool's world position and an identity world
    /// rotation.
    /// </summary>
    public void SwapToolPositions(Tool newTool, Tool oldTool)
    {
        oldTool.transform.position = newTool.transform.position;
        oldTool.transform.rotation = Quaternion.identity;
    }
    
    public void AttachTool(Tool tool)
    {
        tool.AttachTo(handsPoint);
    }

    public void DetachTool(Tool tool)
    {
        tool.Detach();
    }
}
