/*
 * Drags an object with the mouse at a fixed depth from the camera and tracks whether it holds
 * water. Entering a trigger tagged waterTag fills it, shows waterVisual and raises OnWater.
 * Entering one tagged exitTag while full raises the static OnSuccess, empties the bucket and then
 * raises OnExit.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class BucketDraggable : MonoBehaviour
{
    [Header("References")]
    public GameObject waterVisual;
    public Camera myCamera;

    [Header("Events")]
    public UnityEvent OnWater;
    public UnityEvent OnExit;

    public static event Action OnSuccess;

    [Header("Tags")]
    public string waterTag = "WaterSource";
    public string exitTag = "WellExit";

    private bool isFull = false;
    private Vector3 offset;
    private float zCoord;

    void Start()
    {
        if (waterVisual)
            waterVisual.SetActive(false);
    }

    void OnMouseDown()
    {
        // Keeps the screen depth from the press so every drag point projects back onto the same
        // plane; the offset stops the object jumping to center on the cursor.
        zCoord = myCamera.WorldToScreenPoint(gameObject.transform.position).z;
        offset = gameObject.transform.position - GetMouseWorldPos();
    }

    Vector3 GetMouseWorldPos()
    {
        Vector3 mousePoint = Input.mousePosition;
        mousePoint.z = zCoord;
        return myCamera.ScreenToWorldPoint(mousePoint);
    }

    void OnMouseDrag()
    {
        transform.position = GetMouseWorldPos() + offset;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(waterTag))
        {
            isFull = true;
            if (waterVisual)
                waterVisual.SetActive(true);
            OnWater?.Invoke();
        }
        else if (other.CompareTag(exitTag) && isFull)
        {
            // An empty bucket passing the exit does nothing; OnSuccess fires before the reset and
            // OnExit after it.
            OnSuccess?.Invoke();
            ResetBucket();
            OnExit?.Invoke();
        }
    }

    private void ResetBucket()
    {
        isFull = false;
       
        if (waterVisual)
            waterVisual.SetActive(false);
    }
}
