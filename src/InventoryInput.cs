/*
 * Maps keys to the inventory presenter: the Drop button drops the tool in hand, and number keys 1
 * to 4 select slots 0 to 3.
 */
using UnityEngine;

public class InventoryInput : MonoBehaviour
{
    [SerializeField] private InventoryPresenter presenter;

    private void Update()
    {
        if (Input.GetButtonDown("Drop"))
        {
            presenter.DropTool();
        }
        
        // All checks run every frame, so several keys pressed in the same frame each act, in this
        // order.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            presenter.TakeInHands(0);
        }        
        
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            presenter.TakeInHands(1);
        }        
        
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            presenter.TakeInHands(2);
        }        
        
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            presenter.TakeInHands(3);
        }
    }
}
