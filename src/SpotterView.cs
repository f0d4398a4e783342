using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Wraps the watcher's NavMeshAgent and remembers the spawn position used for resets.
/// </summary>
public class SpotterView : MonoBehaviour
{
    [SerializeField] private NavMeshAgent agent;
    [SerializeField] private Transform[] movePoints;

    private Vector3 _startPos;
    
    public Vector3 StartPos => _startPos;

    public Transform[] MovePoints => movePoints;

    private void Start()
    {
        _startPos = transform.position;
    }

    public void ResetSpotter()
    {
        // Warps the agent, which owns the transform's position, so it walks from this new spot to the
        // destination set after it.
        agent.Warp(_startPos);
    }
    
    public void SetDestination(Vector3 point)
    {
        agent.destination = point;
    }

    public void SetAgentSpeed(float speed)
    {
        agent.speed = speed;
    }
    
    public Vector3 GetDestination()
    {
        return agent.destination;
    }
    
    public bool IsStopped()
    {
        // A near-zero velocity counts as stopped, which includes standing still while spotting.
        return Mathf.Approximately(agent.velocity.sqrMagnitude, 0);
    }
}
