/*
 * Runs a drilling mini-game in which the player twists a hand drill to sink it and a ground plane
 * downward. Interact checks that a HandDrill is the current tool and calls StartGame, which
 * records start positions, switches to the mini-game camera and frees the cursor. While the game
 * is active, each frame Update reads the grab click. RunMinigameStep then aims the hand at the
 * cursor, turns positive twist of the rotation source into target depth, and eases both objects
 * down toward it. Reaching the completion depth raises the completion events and calls ExitGame,
 * which Escape also triggers.
 */
using System;
using Player;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public class HandDrillMiniGame : MonoBehaviour
{
    [Header("Settings")]
    public GameObject miniGameUI;
    public GameObject drillPlain;
    public Camera miniGameCamera;

    [Tooltip("Корень бура в сцене миниигры (должен содержать дочерний объект hand, если не задан отдельно).")]
    public Transform handDrillInGame;

    [Tooltip("Объект земли, который опускается вместе с буром.")]
    public Transform groundTransform;

    [Tooltip("Явная ссылка на hand; если пусто — ищется ребёнок с именем hand.")]
    public Transform handOverride;

    public GameObject playerGO;

    [Header("Drilling (rotation)")]
    [Tooltip("Ось сверла в локальных координатах rotationSource (например forward вдоль бита).")]
    public Vector3 localDrillAxis = Vector3.forward;

    [Tooltip("Чьё вращение считается (корень бура или отдельная вращающаяся деталь; не тот же объект, что hand для прицеливания).")]
    public Transform rotationSource;

    [Tooltip("Метры целевой глубины на один градус поворота по часовой (см. invertTwistSign).")]
    public float depthPerDegree = 0.012f;

    [Tooltip("Игнорировать повороты меньше этого угла (градусы), чтобы убрать дрожание.")]
    public float minTwistDegrees = 0.02f;

    [Tooltip("Инвертировать знак «по часовой», если земля опускается при вращении в другую сторону.")]
    public bool invertTwistSign;

    [Header("Drilling")]
    [Tooltip("Максимальная глубина опускания (метры по миру вниз).")]
    public float maxDepth = 2f;

    [Tooltip("Скорость сглаживания движения вниз (юниты/сек).")]
    public float lowerSmoothSpeed = 1.2f;

    [Tooltip("Порог завершения: доля maxDepth (1 = нужна полная глубина).")]
    [Range(0.5f, 1f)]
    public float completionDepthFraction = 0.98f;

    [Header("Aiming")]
    [Tooltip("Скорость поворота hand к точке курсора.")]
    public float aimSlerpSpeed = 12f;

    [Header("Events")]
    public UnityEvent OnStarted;
    public UnityEvent OnExit;
    public UnityEvent OnCompleted;
    /// <summary>
    /// Static, so subscribers hear completion from any instance without holding a reference to one.
    /// </summary>
    public static event Action OnDrillingCompleted;
    [Header("Runtime")]
    public Camera mainCamera;
    public bool isGameActive;
    public InventoryPresenter inventory;

    public Transform hand;
    public Vector3 groundInitial;
    public Vector3 drillInitial;
    public Quaternion handInitialLocalRot;
    /// <summary>
    /// Depth earned by twisting, in metres and capped at maxDepth; currentDepth eases toward it and
    /// is what actually moves the objects.
    /// </summary>
    public float targetDepth;
    public float currentDepth;
    public bool completed;
    private bool isGrabbingHand;

    private Transform currentRotationSource;
    private Quaternion prevRotationSource;
    /// <summary>
    /// Unit vector perpendicular to localDrillAxis in the source's local space. Rotating it by the
    /// previous and current rotations gives two directions, and their angle about the axis is the
    /// twist.
    /// </summary>
    private Vector3 localReferencePerp;

    void Start()
    {
        mainCamera = Camera.main;
        inventory = FindObjectOfType<InventoryPresenter>();

        if (miniGameCamera != null)
            miniGameCamera.gameObject.SetActive(false);
        if (handDrillInGame != null)
            handDrillInGame.gameObject.SetActive(false);
        if (drillPlain != null)
            drillPlain.SetActive(false);
    }

    void Update()
    {
        if (!isGameActive)
            return;

        // Escape exits first; hand is then null, so RunMinigameStep returns at once for the rest
        // of this frame.
        if (Input.GetKeyDown(KeyCode.Escape))
            ExitGame(false);

        HandleInput();
        RunMinigameStep();
    }

    void HandleInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = miniGameCamera.ScreenPointToRay(Input.mousePosition);
            // A grab starts only when the click ray hits a collider on the hand or one of its
            // children. The flag stays set until the button is released, even if the cursor leaves
            // the hand.
            if (Physics.Raycast(ray, out RaycastHit hit))
            {
                if (hit.transform == hand || hit.transform.IsChildOf(hand))
                    isGrabbingHand = true;
            }
        }

        if (Input.GetMouseButtonUp(0))
            isGrabbingHand = false;
    }

    public void Interact()
    {
        if (isGameActive)
            return;
        // The drill root, ground, mini-game camera and inventory presenter must all be present,
        // and the player must hold a HandDrill, or the call does nothing.
        if (inventory == null || handDrillInGame == null || groundTransform == null || miniGameCamera == null)
            return;
        if (inventory.CurrentTool is not HandDrill)
            return;

        StartGame();
    }

    void StartGame()
    {
        hand = handOverride != null ? handOverride : FindChildByName(handDrillInGame, "hand");
        if (hand == null)
        {
            Debug.LogWarning($"{nameof(HandDrillMiniGame)}: не найден дочерний transform 'hand' под {nameof(handDrillInGame)}.");
            return;
        }

        completed = false;
        isGameActive = true;
        isGrabbingHand = false;

        groundInitial = groundTransform.position;
        drillInitial = handDrillInGame.position;
        handInitialLocalRot = hand.localRotation;

        // Depth restarts at zero each session, while groundInitial is the ground's position right
        // now. Any lowering still left from an earlier session therefore becomes the new zero
        // point.
        targetDepth = 0f;
        currentDepth = 0f;
        handDrillInGame.SetPositionAndRotation(drillInitial, handDrillInGame.rotation);
        groundTransform.position = groundInitial;
        hand.localRotation = handInitialLocalRot;

        currentRotationSource = rotationSource != null ? rotationSource : handDrillInGame;

        // Must come after the rotation source is chosen, because it snapshots that transform's
        // current rotation as the starting reference.
        InitRotationTracking();

        OnStarted?.Invoke();

        if (mainCamera != null)
            mainCamera.gameObject.SetActive(false);
        if (miniGameCamera != null)
            miniGameCamera.gameObject.SetActive(true);
        if (handDrillInGame != null)
            handDrillInGame.gameObject.SetActive(true);
        if (miniGameUI != null)
            miniGameUI.SetActive(true);
        if (playerGO != null)
            playerGO.SetActive(false);
        if (drillPlain != null)
            drillPlain.SetActive(true);

        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    void RunMinigameStep()
    {
        if (hand == null || miniGameCamera == null)
            return;

        // Twist counts only while the hand is grabbed and the button is held. Depth smoothing
        // below runs every frame, so the drill keeps settling after release.
        if (isGrabbingHand && Input.GetMouseButton(0))
        {
            AimHandAtCursor();
            ApplyRotationToTargetDepth();
        }

        // Moves at most lowerSmoothSpeed metres per second toward the target: with the default 1.2
        // and a target of 1.08, the descent takes 0.9 seconds.
        currentDepth = Mathf.MoveTowards(currentDepth, targetDepth, lowerSmoothSpeed * Time.deltaTime);
        Vector3 offset = Vector3.down * currentDepth;

        // Both objects are offset from their recorded start positions rather than nudged each
        // frame, so they stay locked together vertically.
        groundTransform.position = groundInitial + offset;
        handDrillInGame.position = drillInitial + offset;

        // With the defaults the threshold is 2 × 0.98 = 1.96 metres; the completed flag makes
        // Complete run once per session.
        if (!completed && currentDepth >= maxDepth * completionDepthFraction)
        {
            completed = true;
            Complete();
        }
    }

    /// <summary>Hand keeps its own pose; its rotation follows the mouse (aim), separate from drill twist tracking.</summary>
    void AimHandAtCursor()
    {
        // The cursor ray is intersected with a plane that passes through the hand and faces the
        // camera, which gives a point at the hand's depth to look at.
        Ray ray = miniGameCamera.ScreenPointToRay(Input.mousePosition);
        Vector3 viewNormal = -miniGameCamera.transform.forward;
        Plane aimPlane = new Plane(viewNormal, hand.position);
        if (!aimPlane.Raycast(ray, out float enter))
            return;

        Vector3 lookDir = ray.GetPoint(enter) - hand.position;
        if (lookDir.sqrMagnitude < 1e-6f)
            return;

        Quaternion target = Quaternion.LookRotation(lookDir.normalized, Vector3.up);
        // Slerp by speed × deltaTime closes part of the remaining angle each frame, so the hand
        // eases toward the cursor instead of snapping.
        hand.rotation = Quaternion.Slerp(hand.rotation, target, aimSlerpSpeed * Time.deltaTime);
    }

    void InitRotationTracking()
    {
        // A zero axis normalizes to zero, which falls back to forward.
        Vector3 worldAxis = localDrillAxis.normalized;
        if (worldAxis.sqrMagnitude < 1e-6f)
            worldAxis = Vector3.forward;

        // Projecting world-up onto the plane normal to the axis gives a perpendicular reference.
        // If the axis is nearly vertical that projection collapses, so right is used instead.
        localReferencePerp = Vector3.ProjectOnPlane(Vector3.up, worldAxis);
        if (localReferencePerp.sqrMagnitude < 1e-4f)
            localReferencePerp = Vector3.ProjectOnPlane(Vector3.right, worldAxis);

        localReferencePerp.Normalize();
        prevRotationSource = currentRotationSource.rotation;
    }

    void ApplyRotationToTargetDepth()
    {
        if (currentRotationSource == null)
            return;

        Vector3 axisWorld = currentRotationSource.TransformDirection(localDrillAxis);
        if (axisWorld.sqrMagnitude < 1e-8f)
            return;
        axisWorld.Normalize();

        Vector3 prevRef = prevRotationSource * localReferencePerp;
        Vector3 currRef = currentRotationSource.rotation * localReferencePerp;

        // SignedAngle returns −180 to 180 degrees about the current axis; invertTwistSign flips
        // which direction counts as positive.
        float twist = Vector3.SignedAngle(prevRef, currRef, axisWorld);
        if (invertTwistSign)
            twist = -twist;

        // The reference advances before the threshold test, so a frame's twist at or below
        // minTwistDegrees, and any reverse twist, is dropped rather than carried into later
        // frames; the target never decreases.
        prevRotationSource = currentRotationSource.rotation;

        if (twist <= minTwistDegrees)
            return;

        twist = Mathf.Clamp(twist, 0f, 360f);
        // Example with the defaults: a 90 degree turn adds 90 × 0.012 = 1.08 metres, and the sum
        // is capped at maxDepth.
        targetDepth = Mathf.Min(targetDepth + twist * depthPerDegree, maxDepth);
    }

    void Complete()
    {
        OnDrillingCompleted?.Invoke();
        OnCompleted?.Invoke();
        ExitGame(true);
    }

    void ExitGame(bool success)
    {
        // Runs for both success and Escape; the success flag is not read, so both paths restore
        // the view the same way.
        isGameActive = false;

        if (miniGameCamera != null)
            miniGameCamera.gameObject.SetActive(false);
        if (mainCamera != null)
            mainCamera.gameObject.SetActive(true);
        if (handDrillInGame != null)
            handDrillInGame.gameObject.SetActive(false);
        if (miniGameUI != null)
            miniGameUI.SetActive(false);
        if (playerGO != null)
            playerGO.SetActive(true);

        // Only the drill root goes back to its start. The ground stays lowered until
        // PlaneAutoRaiser raises it while no mini-game is active.
        handDrillInGame.position = drillInitial;
        OnExit?.Invoke();

        Cursor.lockState = CursorLockMode.Locked;
        // Clearing hand turns RunMinigameStep into a no-op until StartGame resolves it again.
        hand = null;
    }

    static Transform FindChildByName(Transform root, string name)
    {
        if (root == null || string.IsNullOrEmpty(name))
            return null;

        // Includes inactive children and ignores case when matching names; the root itself is
        // skipped, and the first match in the returned order wins.
        foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
        {
            if (t != root && string.Equals(t.name, name, StringComparison.OrdinalIgnoreCase))
                return t;
        }

        return null;
    }
}
