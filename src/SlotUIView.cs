using TMPro;
using UnityEngine;

/// <summary>
/// One inventory slot's label, drawn enlarged while its slot is selected.
/// </summary>
public class SlotUIView : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI nameText;
    [SerializeField] private float onShowScaleFactor = 1.1f;

    /// <summary>
    /// The Vector2 keeps only X and Y, so assigning it back sets Z scale to 0.
    /// </summary>
    private Vector2 _defaultScale;
    
    private void Awake()
    {
        _defaultScale = transform.localScale;
    }
    
    public void SetToolName(string toolName)
    {
        nameText.text = toolName;
    }

    public void OnShowTool()
    {
        // With the default factor of 1.1, the selected slot is drawn at 110 percent.
        transform.localScale = _defaultScale * onShowScaleFactor;
    }

    public void OnHideTool()
    {
        transform.localScale = _defaultScale;
    }
}
