/*
 * Picks a random move point's position from the given SpotterData, or the origin when there are
 * none.
 */
using UnityEngine;

public class NPCRandomMovement
{
    private readonly SpotterData _data;

    public NPCRandomMovement(SpotterData data)
    {
        _data = data;
    }

    public Vector3 GetRandomPoint()
    {
        if (_data.MovePoints.Length == 0)
        {
            Debug.LogWarning("No moves available");
            return Vector3.zero;
        }
        // Integer Random.Range excludes its maximum, so every index stays in range.
        return _data.MovePoints[Random.Range(0, _data.MovePoints.Length)].position;
    }
}
