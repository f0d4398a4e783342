/*
 * Four tool slots with matching UI slot views, where _currentSlot picks the tool in hand. TakeTool
 * puts a tool in the first empty slot, attaches it to the hands and switches to that slot.
 * DropTool detaches the current tool and empties its slot but keeps it selected. TakeInHands hides
 * the old tool, removes the old slot's highlight, switches, then shows and highlights the new one.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

public class InventoryPresenter : MonoBehaviour
{
    [SerializeField] private InventoryView view;
    
    [SerializeField] private Tool[] slots = new Tool[4];
    [SerializeField] private SlotUIView[] slotsUIViews = new SlotUIView[4];
    
    /// <summary>
    /// Starts on slot 0. CurrentTool and CurrentSlot are null whenever that array entry is empty.
    /// </summary>
    private int _currentSlot = 0;

    public Tool CurrentTool => slots[_currentSlot];
    private SlotUIView CurrentSlot => slotsUIViews[_currentSlot];
    
    private void Start()
    {
        if (CurrentSlot != null)
        {
            CurrentSlot.OnShowTool();
        }
    }

    public void TakeTool(Tool tool)
    {
        int indexFree = -1;
        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i] == null)
            {
                indexFree = i;
                break;
            }
        }

        // When all slots are full, the tool is left where it is.
        if (indexFree == -1)
            return;

        slots[indexFree] = tool;
        
        view.AttachTool(tool);
        
        // If the free slot is the one already selected, TakeInHands returns early, so this is the
        // label and highlight that stay.
        if (CurrentSlot != null)
        {
            CurrentSlot.SetToolName(tool.gameObject.name);
            CurrentSlot.OnShowTool();
        }
        
        TakeInHands(indexFree);
        // Shown here as well because TakeInHands skips everything when the new tool landed in the
        // selected slot.
        view.ShowTool(tool);
    }

    public void DropTool()
    {
        if (CurrentTool == null)
            return;

        // The slot is emptied but stays selected, so the next TakeTool fills it first if it is the
        // lowest free index.
        CurrentTool.enabled = false;
        view.DetachTool(CurrentTool);
        slots[_currentSlot] = null;
        
        if (CurrentSlot != null)
        {
            CurrentSlot.SetToolName("");
        }
    }

    public void TakeInHands(int index)
    {
        // Reselecting the current slot does nothing.
        if (index == _currentSlot)
            return;
        
        if (CurrentTool != null)
        {
            view.HideTool(CurrentTool);
        }

        if (CurrentSlot != null)
        {
            // Refreshes the old slot's label from its own tool before its highlight is removed.
            CurrentSlot.SetToolName(CurrentTool != null ? CurrentTool.gameObject.name : "");
            CurrentSlot.OnHideTool();
        }
        
        _currentSlot = index;

        if (CurrentTool != null)
        {
            view.ShowTool(CurrentTool);
        }
        
        if (CurrentSlot != null)
        {
            CurrentSlot.SetToolName(CurrentTool != null ? CurrentTool.gameObject.name : "");
            CurrentSlot.OnShowTool();
        }
    }
}
