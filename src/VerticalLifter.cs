/*
 * Shifts its object vertically: Lift adds an offset to Y, and ResetY returns Y to the height
 * recorded in Start; X and Z are left unchanged.
 */
using UnityEngine;

public class VerticalLifter : MonoBehaviour
{
    [Header("Runtime")]
    public float initialY;
    
    void Start()
    {
        initialY = transform.position.y;
    }

    public void ResetY()
    {
        Debug.Log("Reset Y to initial: " + initialY);
        transform.position = new Vector3(transform.position.x, initialY, transform.position.z);
    }

    public void Lift(float liftAmount)
    {
        transform.position += Vector3.up * liftAmount;
    }

}
