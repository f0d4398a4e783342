/*
 * One diggable grid cell. It remembers its coordinates and its grid; when any tool is used on it,
 * it clears its slot in the grid and destroys itself.
 */
using UnityEngine;

public class GridElement : MonoBehaviour, IToolTarget
{
    private GridSystem _gridSystem;
    private Vector3Int _coords;

    public void SetCoords(Vector3Int coords, GridSystem gridSystem, Vector3 position)
    {
        _coords = coords;
        _gridSystem = gridSystem;
        transform.localPosition = position;
    }

    public void OnUse(Tool tool)
    {
        // The grid is told first so that it can check whether this cell neighboured the oil
        // source.
        _gridSystem.DestroyElement(_coords);
        Destroy(gameObject);
    }
}
