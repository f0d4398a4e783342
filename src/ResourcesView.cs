/*
 * Holds the oil, gas and money labels that the presenter maps by type.
 */
using UnityEngine;

public class ResourcesView : MonoBehaviour
{
    public ResourcesUIView oilUIView;
    public ResourcesUIView gasUIView;
    public ResourcesUIView moneyUIView;
}
