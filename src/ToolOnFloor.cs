/*
 * Pickup for a tool lying in the world. Starting an interaction finds the scene's
 * InventoryPresenter and hands it the tool; the update and stop callbacks do nothing.
 */
using UnityEngine;

public class ToolOnFloor : MonoBehaviour, Player.IInteractable
{
    [SerializeField] private Tool tool;
    
    public void OnInteractStart()
    {
        // The inventory is looked up on each pickup rather than held as a field.
        var inventory = FindAnyObjectByType<InventoryPresenter>();
        inventory.TakeTool(tool);
    }

    public void OnInteractUpdate()
    {
    }

    public void OnInteractStop()
    {
    }
}
