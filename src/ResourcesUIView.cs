/*
 * Writes a given string into its TextMeshPro label.
 */
using TMPro;
using UnityEngine;

public class ResourcesUIView : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;

    public void RefreshText(string amount)
    {
        text.text = amount;
    }
}
