/*
 * Raises the drilling ground back to the height it had at Awake whenever no mini-game is active.
 * The RaiseGameObjects are visible only while that rise is in progress.
 */
using UnityEngine;

public class PlaneAutoRaiser : MonoBehaviour
{
    public GameObject[] RaiseGameObjects;
    public HandDrillMiniGame miniGame;
    public PompMiniGame pompGame;
    public WellMiniGame wellGame;
    
    [Header("Settings")]
    [Tooltip("Скорость плавного поднятия (юниты/сек, matches lowerSmoothSpeed)")]
    public float raiseSmoothSpeed = 1.2f;

    Transform groundTransform;
    Vector3 initialGroundPos;
    float targetY;


    void Awake()
    {
        // The inspector reference is replaced by the HandDrillMiniGame on this same object;
        // without it, or without its ground, Update does nothing.
        miniGame = GetComponent<HandDrillMiniGame>();
        if (miniGame == null)
        {
            Debug.LogError("PlaneAutoRaiser: HandDrillMiniGame not found on this GameObject!");
            return;
        }

        groundTransform = miniGame.groundTransform;
        if (groundTransform == null)
        {
            Debug.LogError("PlaneAutoRaiser: groundTransform not set in HandDrillMiniGame!");
            return;
        }

        initialGroundPos = groundTransform.position;
        targetY = initialGroundPos.y;
    }

    void Update()
    {
        if (miniGame == null || groundTransform == null || miniGame.isGameActive || pompGame.isGameActive || wellGame.isGameActive)
            return;

        // The 0.01 tolerance ends the raise once the ground is that close to the rest height, and
        // the objects are then switched off.
        if (groundTransform.position.y < targetY - 0.01f)
        {
            // Smooth raise
            Vector3 currentPos = groundTransform.position;
            // Only Y moves, at raiseSmoothSpeed units per second; both defaults are 1.2, so the
            // rise runs at the drill's lowering speed.
            currentPos.y = Mathf.MoveTowards(currentPos.y, targetY, raiseSmoothSpeed * Time.deltaTime);
            groundTransform.position = currentPos;
            
            
            foreach (var go in RaiseGameObjects)
            {
                if (!go.activeSelf)
                    go.SetActive(true);
            }
        }
        else
        {
            // Deactivate
            
            foreach (var go in RaiseGameObjects)
            {
                if (go.activeSelf)
                    go.SetActive(false);
            }
        }
    }
}
