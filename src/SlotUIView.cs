/*
 * One inventory slot in the UI. It shows a tool name and marks the selected slot by scaling it by
 * onShowScaleFactor relative to the scale captured in Awake.
 */
using TMPro;
using UnityEngine;

public class SlotUIView : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI nameText;
    [SerializeField] private float onShowScaleFactor = 1.1f;

    private Vector3 _defaultScale;
    
    private void Awake()
    {
        // Captured once, so repeated show calls don't compound: two calls at 1.1 still give 1.1 ×,
        // not 1.21 ×.
        _defaultScale = transform.localScale;
    }
    
    public void SetToolName(string toolName)
    {
        nameText.text = toolName;
    }

    public void OnShowTool()
    {
        transform.localScale = _defaultScale * onShowScaleFactor;
    }

    public void OnHideTool()
    {
        transform.localScale = _defaultScale;
    }
}
