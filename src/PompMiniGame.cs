/*
 * Runs a lever-pumping mini-game. With a LeverKey as the current tool, Interact switches to the
 * mini-game camera and shows the lever. Clicking the lever starts a drag, and vertical mouse
 * movement swings it between minAngle and maxAngle. Each time the angle crosses zero counts as one
 * pull, and OnStep is raised on every second crossing. Reaching requiredPulls raises the
 * completion events and exits; Escape exits early, and the pull count restarts on the next start.
 */
using System;
using Player;
using UnityEngine;
using UnityEngine.Events;

public class PompMiniGame : MonoBehaviour
{
    [Header("Settings")]
    public GameObject[] miniGameUI;
    public Camera miniGameCamera;
    public GameObject leverInGame;

    public GameObject PlayerGO;

    [Header("Lever Settings")]
    public Vector3 rotationAxis = Vector3.right;
    public float sensitivity = 1f;
    public float minAngle = -60f;
    public float maxAngle = 60f;

    [Header("Bucket Fill Settings")]
    public int requiredPulls = 5;
    public UnityEvent OnStarted;
    public UnityEvent OnStep;
    public UnityEvent OnCompleted;
    public static event Action OnLeverPullComplete;
    [Header("Runtime")]
    public Camera mainCamera;
    public bool isGameActive;   
    public float currentAngle;
    public bool isDragging;
    private int pullCount;
    private float previousAngle;
    InventoryPresenter inventoryPresenter;

    Vector3 originLeverPosition;
    Quaternion originLeverRotation;

    void Start()
    {
        mainCamera = Camera.main;
        inventoryPresenter = FindObjectOfType<InventoryPresenter>();
        miniGameCamera.gameObject.SetActive(false);
        leverInGame.SetActive(false);

        originLeverPosition = leverInGame.transform.position;
        originLeverRotation = leverInGame.transform.rotation;

        Vector3 euler = leverInGame.transform.localEulerAngles;
        // Reads the Euler component of the first positive axis component, checking x, then y, and
        // otherwise z. It maps that value from 0..360 to −180..180, so 300 becomes −60.
        float axisAngle = rotationAxis.x > 0 ? euler.x : (rotationAxis.y > 0 ? euler.y : euler.z);
        currentAngle = axisAngle > 180f ? axisAngle - 360f : axisAngle;
        previousAngle = currentAngle;
    }

    void Update()
    {
        if (isGameActive && Input.GetKeyDown(KeyCode.Escape))
        {
            ExitGame(false);
        }
        
        if (isGameActive && isDragging)
        {
            if (Input.GetMouseButtonUp(0))
            {
                StopDragging();
                return;
            }

            // The cursor is locked while dragging, so Mouse Y keeps reporting movement without the
            // pointer leaving the screen.
            float mouseY = Input.GetAxis("Mouse Y");
            currentAngle += mouseY * sensitivity;
            currentAngle = Mathf.Clamp(currentAngle, minAngle, maxAngle);

            // The rotation is rebuilt from the tracked angle alone, which replaces whatever local
            // rotation the lever had.
            leverInGame.transform.localRotation = Quaternion.AngleAxis(currentAngle, rotationAxis);

            // Check for zero crossing
            if ((previousAngle < 0 && currentAngle >= 0) || 
                (previousAngle > 0 && currentAngle <= 0))
            {
                // A previous angle of exactly zero never counts, because the test needs it to be
                // strictly non-zero. With requiredPulls at 5, OnStep fires on crossings 2 and 4,
                // and success comes on the fifth.
                pullCount++;
                if (pullCount % 2 == 0) {
                    OnStep.Invoke();
                }
                Debug.Log($"Lever pulls: {pullCount}/{requiredPulls}");
                
                if (pullCount >= requiredPulls)
                {
                    HandleSuccess();
                }
            }
            previousAngle = currentAngle;
        }
    }

    /// <summary>
    /// Unity calls this on a click over this object's collider; it starts a drag only while the
    /// game is active.
    /// </summary>
    void OnMouseDown()
    {
        if (!isGameActive) return;
        
        isDragging = true;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    public void Interact()
    {
        if (!isGameActive)
        {
            // A missing inventory presenter makes this test false, so nothing starts.
            if (inventoryPresenter?.CurrentTool is LeverKey)
            {
                StartGame();
            }
        }
    }

    void StartGame()
    {
        isGameActive = true;
        pullCount = 0;
        mainCamera.gameObject.SetActive(false);
        miniGameCamera.gameObject.SetActive(true);
        // The lever goes back to the pose captured in Start, and the angle is read again from it
        // so that crossing detection begins at the rest position.
        leverInGame.transform.SetPositionAndRotation(originLeverPosition, originLeverRotation);
        leverInGame.SetActive(true);

        Vector3 euler = leverInGame.transform.localEulerAngles;
        float axisAngle = rotationAxis.x > 0 ? euler.x : (rotationAxis.y > 0 ? euler.y : euler.z);
        currentAngle = axisAngle > 180f ? axisAngle - 360f : axisAngle;
        previousAngle = currentAngle;

        ShowUIObjects(true);
        Debug.Log("PompMiniGame started");
        OnStarted.Invoke();
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        PlayerGO.SetActive(false);
    }

    void ShowUIObjects(bool show)
    {
        if (miniGameUI == null || miniGameUI.Length == 0) return;
        foreach (var ui in miniGameUI)
        {
            if (ui) ui.SetActive(show);
        }
    }

    void HandleSuccess()
    {
        OnCompleted.Invoke();
        OnLeverPullComplete?.Invoke();
        ExitGame(true);
    }

    /// <summary>
    /// Unlike StartGame and StopDragging, exit locks and hides the cursor for the restored player
    /// view.
    /// </summary>
    void ExitGame(bool success)
    {
        isGameActive = false;
        isDragging = false;

        miniGameCamera.gameObject.SetActive(false);
        mainCamera.gameObject.SetActive(true);
        leverInGame.SetActive(false);
        ShowUIObjects(false);

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        PlayerGO.SetActive(true);
    }

    /// <summary>
    /// Releasing the lever frees the cursor so the player can click it again for the next drag.
    /// </summary>
    void StopDragging()
    {
        isDragging = false;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    /// <summary>
    /// Ends any drag and frees the cursor when the window loses focus.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus && isDragging) StopDragging();
    }
}
