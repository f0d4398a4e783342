/*
 * Runs the well mini-game. With an unfilled Bucket as the current tool, Interact switches to the
 * mini-game camera, shows the bucket at its recorded pose and subscribes to
 * BucketDraggable.OnSuccess. A success fills the bucket and exits, while Escape exits without
 * filling. Both paths unsubscribe, so the handler listens only during a session.
 */
using System;
using Player;
using UnityEngine;

public class WellMiniGame : MonoBehaviour
{
    [Header("Settings")]
    public GameObject miniGameUI;
    public Camera miniGameCamera;
    public GameObject bucketInGame;
    public GameObject PlayerGO;
    public static event Action OnWaterCollected;
    [Header("Runtime")]
    public Camera mainCamera;
    public bool isGameActive;

    InventoryPresenter inventoryPresenter;

    Vector3 originBucketPosition;
    Quaternion originBucketRotation;

    void Start()
    {
        mainCamera = Camera.main;
        inventoryPresenter = FindObjectOfType<InventoryPresenter>();
        miniGameCamera.gameObject.SetActive(false);
        bucketInGame.SetActive(false);

        originBucketPosition = bucketInGame.transform.position;
        originBucketRotation = bucketInGame.transform.rotation;
    }

    void Update()
    {
        if (isGameActive && Input.GetKeyDown(KeyCode.Escape))
        {
            ExitGame(false);
        }

    }

    public void Interact()
    {
        if (!isGameActive)
        {
            // Nothing happens without an inventory presenter, with a different tool, or with a
            // bucket that is already full.
            if (inventoryPresenter?.CurrentTool is not Bucket bucket || bucket.IsFilled) return;
            StartGame();
        }
    }

    void StartGame()
    {
        isGameActive = true;

        mainCamera.gameObject.SetActive(false);
        miniGameCamera.gameObject.SetActive(true);
        bucketInGame.transform.SetPositionAndRotation(originBucketPosition, originBucketRotation);
        bucketInGame.SetActive(true);
        if (miniGameUI)
        {
            miniGameUI.SetActive(true);
        }

        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        PlayerGO.SetActive(false);
        // This subscription is paired with the removal in ExitGame, and the isGameActive check in
        // Interact keeps a second one from being added during a session.
        BucketDraggable.OnSuccess += HandleSuccess;
    }

    void HandleSuccess()
    {
        
        if (inventoryPresenter != null)
        {
            // The tool is checked again at success time, and only a Bucket is filled.
            if (inventoryPresenter.CurrentTool is Bucket bucket)
                bucket.FillWithOilFromWell();
        }

        OnWaterCollected?.Invoke();
        ExitGame(true);
    }

    void ExitGame(bool success)
    {
        // Unsubscribing first means a later success event cannot reach HandleSuccess after this
        // exit.
        BucketDraggable.OnSuccess -= HandleSuccess;

        isGameActive = false;

        miniGameCamera.gameObject.SetActive(false);
        mainCamera.gameObject.SetActive(true);
        bucketInGame.SetActive(false);
        if (miniGameUI)
        {
            miniGameUI.SetActive(false);
        }


        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        PlayerGO.SetActive(true);
    }
}
