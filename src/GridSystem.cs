/*
 * Builds a dirt grid of xMax × yMax × zMax prefab instances on Awake, centred in x and z and
 * stacked downward in y. It then picks a random hidden source cell and tells the oil level how
 * deep it may sit. When a cell is dug out, its slot is cleared, and if that cell was the source or
 * touched it, the oil level starts rising.
 */
using UnityEngine;

public class GridSystem : MonoBehaviour
{
    private GridElement[,,] _grid;
    private Vector3Int _source;

    [SerializeField] private OilLevel oilLevel;
    [SerializeField] private int xMax;
    [SerializeField] private int yMax;
    [SerializeField] private int zMax;
    [SerializeField] private GridElement dirtPrefab;
    
    /// <summary>
    /// Integer halves used to centre the grid; for example, xMax 5 gives an offset of 2, so the
    /// columns sit at -2 to 2.
    /// </summary>
    private int XOffset => xMax / 2;
    private int ZOffset => zMax / 2;
    
    private void Awake()
    {
        _grid = new GridElement[xMax, yMax, zMax];
        FillGrid();
        SetRandomSource();
        
        // Cells sit at local y = -coords.y, so this is one row below the source: source y 3 sits
        // at -3 and the lowest level becomes -4. Awake runs before OilLevel's Start, so its first
        // placement already uses this value.
        oilLevel.SetLowestY(-_source.y - 1);
    }

    private void FillGrid()
    {
        for (int x = 0; x < xMax; x++)
        {
            for (int y = 0; y < yMax; y++)
            {
                for (int z = 0; z < zMax; z++)
                {
                    SpawnElement(new Vector3Int(x, y, z));
                }
            }
        }
    }

    private void SpawnElement(Vector3Int coords)
    {
        // Worked example: coords (3,2,0) with xMax 5 and zMax 4 lands at (1,-2,-2).
        var position = new Vector3Int(coords.x - XOffset, -coords.y, coords.z - ZOffset);
        
        var element = Instantiate(dirtPrefab, transform);
        element.name = coords.ToString();

        element.SetCoords(coords, this, position);
        
        _grid[coords.x, coords.y, coords.z] = element;
    }

    public void DestroyElement(Vector3Int coords)
    {
        _grid[coords.x, coords.y, coords.z] = null;
        
        if (CheckForNearSource(coords))
        {
            oilLevel.OnSourceRevealed();
        }
    }

    private bool CheckForNearSource(Vector3Int coords)
    {
        // A distance of at most 1 covers the source itself and its six face neighbours; diagonal
        // cells are √2 away and don't count.
        return Vector3Int.Distance(coords, _source) <= 1;
    }

    private void SetRandomSource()
    {
        var x = Random.Range(0, xMax);
        var y = Random.Range(0, yMax);
        var z = Random.Range(0, zMax);

        _source = new Vector3Int(x, y, z);
        
        print(_source);
    }
}
