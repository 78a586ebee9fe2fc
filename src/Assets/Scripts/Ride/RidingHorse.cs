/*
 * Moves the player's horse in the riding hall. A separate target object is kept ahead of the horse
 * along its heading, steering input turns that target, and the horse turns toward it and moves
 * there through its CharacterController at the current run mode's speed, with the target held
 * inside walkArea. The gear slider picks the run mode, which swaps animations, shake settings,
 * sound and gear icon for both the horse model and the decoration items. A jump freezes gear and
 * steering until the jump animation ends, then reapplies the run mode and notifies the current
 * jump gate. walkArea must be assigned before the first Update; RidingHall.CreateHorse does this.
 */
using UnityEngine;

public class RidingHorse : MonoBehaviour
{
    public bool isJumping;
    [HideInInspector]
    public BoxCollider walkArea;
    public RunMode[] runModes;
    public Transform triggerPoint;
    public UIButton jumpButton;
    public UIButtonSlider gearSlider;
    public GUITexture gearIndicator;
    public UITextField gateMessage;
    public UITextField timeText;
    public UITextField penaltyText;
    public GameObject horseUi;
    public AudioSource audioSrc;
    public float travelledDistance;
    public GameObject pimpItemsPrefab;
    /// <summary>
    /// -1 matches no valid index, so the first SetRunMode(1) in Start is never skipped as
    /// unchanged.
    /// </summary>
    private int currentRunIndex = -1;
    private string jumpAnimName = "jump";
    private Animation anim;
    private Animation pimpAnim;
    private GameObject target;
    private float totalRotation;
    private float oldOffset;
    private float steeringSensitivity = 9f;
    private float steerSmooth = 0.4f;
    private float maxDelta = 8f;
    private float stopDistance = 1f;
    private RunMode currentRunMode;
    private CharacterController controller;
    private HorsePrefab prefabInstance;
    private IInputAxis steeringControl;

    public RunMode runMode
    {
        get
        {
            return this.currentRunMode;
        }
    }

    protected void Start()
    {
        this.controller = this.GetComponent<CharacterController>();
        // Created unparented; SetRotation moves it under the horse's parent.
        this.target = new GameObject("horse_target");
        this.prefabInstance = (HorsePrefab) Object.Instantiate(HorseManager.GetCurrentHorseModel());
        GameObject horseObject = this.prefabInstance.gameObject;
        horseObject.transform.parent = this.transform;
        horseObject.transform.localPosition = Vector3.zero;
        // Removes the model's stable part, which is not used while riding.
        Object.Destroy(this.prefabInstance.horseStable.gameObject);
        this.SetRiderEnabled(false);
        this.anim = horseObject.GetComponentInChildren<Animation>();
        GameObject pimpItems = (GameObject) Object.Instantiate(this.pimpItemsPrefab);
        pimpItems.transform.parent = this.transform;
        // The horse's Animation is handed to the item setup, and SaddleHouse.SyncAnis in Update
        // keeps the items in step with it.
        SaddleHouse.UpdateItems(pimpItems.transform, true, this.anim);
        this.pimpAnim = pimpItems.animation;
        // Slider values run from 0 to runModes.Length-1 and start at index 1, so at least two run
        // modes are needed.
        this.gearSlider.maxValue = this.runModes.Length - 1;
        this.gearSlider.startValue = 1;
        this.SetRunMode(1);
        // Steering reads its delta from an accelerometer axis added at runtime.
        this.steeringControl = (IInputAxis) this.gameObject.AddComponent(typeof(AccelerometerAxis));
    }

    /// <summary>
    /// Aligns horse and target on the same yaw and stores it in totalRotation, so the next steering
    /// step continues from this heading.
    /// </summary>
    public void SetRotation(Quaternion _rotation)
    {
        this.target.transform.parent = this.transform.parent;
        this.controller.transform.rotation = _rotation;
        this.target.transform.position = this.controller.transform.position;
        this.target.transform.rotation = _rotation;
        this.totalRotation = _rotation.eulerAngles.y;
    }

    public Vector3 GetControllerPos()
    {
        return this.triggerPoint.position;
    }

    public void SetUiVislble(bool _visible)
    {
        Utils.SetActiveRecursively(this.horseUi, _visible);
    }

    /// <summary>
    /// Gear and steering are read only when not jumping, but the target is moved and followed every
    /// frame, so the horse keeps moving during a jump.
    /// </summary>
    protected void Update()
    {
        if (!this.isJumping)
        {
            this.SetRunMode(this.gearSlider.currentSliderValue);
            this.UpdateInput();
        }
        else if (!this.anim.IsPlaying(this.jumpAnimName))
            this.OnJumpLanded();
        this.MoveTargetAhead();
        this.FollowTarget();
        SaddleHouse.SyncAnis(this.pimpAnim.transform, this.anim);
    }

    private void SetRunMode(int _index)
    {
        // Update calls this every frame, so returning on an unchanged index keeps the crossfade
        // and the sound from restarting; changes are also ignored while jumping.
        if (this.currentRunIndex == _index || this.isJumping)
            return;
        Debug.Log("runMode: " + this.currentRunIndex + " -> " + _index);
        this.currentRunIndex = _index;
        this.currentRunMode = this.runModes[_index];
        SinusShake[] shakes = this.GetComponentsInChildren<SinusShake>();
        for (int index = 0; index < shakes.Length; ++index)
            shakes[index].shakeInfo = this.currentRunMode.shakeInfo;
        // The center animation crossfades in while the left and right turn animations are added at
        // weight 0; UpdateInput then sets their weights.
        this.anim.CrossFade(this.currentRunMode.animCenter, 0.3f);
        this.anim.Blend(this.currentRunMode.animLeft, 0.0f);
        this.anim.Blend(this.currentRunMode.animRight, 0.0f);
        this.pimpAnim.CrossFade(this.currentRunMode.animCenter, 0.3f);
        this.pimpAnim.Blend(this.currentRunMode.animLeft, 0.0f);
        this.pimpAnim.Blend(this.currentRunMode.animRight, 0.0f);
        this.audioSrc.clip = this.currentRunMode.sound;
        this.audioSrc.Play();
        this.gearIndicator.texture = this.currentRunMode.texture;
    }

    private void ChangeGear(int _delta)
    {
        // Clamped to the valid range: index 0 with delta -1 stays at 0, and the last index with
        // delta +1 stays last.
        this.SetRunMode(Mathf.Min(Mathf.Max(0, this.currentRunIndex + _delta), this.runModes.Length - 1));
    }

    public void Stop()
    {
        // Returns to index 1, the starting gear; ignored while a jump is running.
        this.SetRunMode(1);
    }

    private void UpdateInput()
    {
        Vector2 delta = this.steeringControl.GetDelta();
        // Scaling by frame time and 100 turns the axis delta into a per-frame offset before
        // clamping.
        float offset = delta.x * Time.deltaTime * 100f;
        float maxStep = this.maxDelta * Time.deltaTime;
        // Example: at deltaTime 0.02, maxStep is 8 * 0.02 = 0.16; a difference of 0.5 is clamped
        // to 0.16, which adds 0.16 * 9 = 1.44 degrees to totalRotation.
        float step = Mathf.Clamp(offset - this.oldOffset, -maxStep, maxStep);
        this.totalRotation += step * this.steeringSensitivity;
        Quaternion currentRotation = Quaternion.identity;
        currentRotation.eulerAngles = new Vector3(0.0f, this.target.transform.eulerAngles.y, 0.0f);
        Quaternion newRotation = Quaternion.identity;
        newRotation.eulerAngles = new Vector3(0.0f, this.totalRotation, 0.0f);
        // With t = 0.4 the result lies 60 % of the way toward the new yaw and 40 % at the current
        // one, smoothing the turn.
        this.target.transform.rotation = Quaternion.Lerp(newRotation, currentRotation, this.steerSmooth);
        // Full-step right gives rightAmount 1 and leftAmount 0; the opposite sign swaps them.
        float rightAmount = Mathf.Clamp01(step / maxStep);
        float leftAmount = Mathf.Clamp01(-step / maxStep);
        float smoothing = 0.9f;
        // Each weight moves 10 % toward its target per frame: from 0 with a target of 1 it goes
        // 0.1, then 0.19, and so on.
        float leftWeight = this.anim[this.currentRunMode.animLeft].weight * smoothing + (1f - smoothing) * leftAmount;
        float rightWeight = this.anim[this.currentRunMode.animRight].weight * smoothing + (1f - smoothing) * rightAmount;
        // Cutting to three decimals lets a decaying weight reach exactly 0, for example 0.0009
        // becomes 0.
        leftWeight = Mathf.Floor(leftWeight * 1000f) / 1000f;
        rightWeight = Mathf.Floor(rightWeight * 1000f) / 1000f;
        this.anim[this.currentRunMode.animLeft].weight = leftWeight;
        this.anim[this.currentRunMode.animRight].weight = rightWeight;
        // The decoration items get the same weights so they turn together with the horse.
        this.pimpAnim[this.currentRunMode.animLeft].weight = leftWeight;
        this.pimpAnim[this.currentRunMode.animRight].weight = rightWeight;
    }

    private void MoveTargetAhead()
    {
        // The look-ahead is 1 plus the slowdownDistance of the last run mode in the array.
        float aheadDistance = 1f + this.runModes[this.runModes.Length - 1].slowdownDistance;
        this.target.transform.position = this.transform.position + this.target.transform.forward * aheadDistance;
        Vector3 position = this.target.transform.position;
        // A target outside the walk area is pulled onto its nearest bounds point, so the horse is
        // never led out of the area.
        if (!this.walkArea.bounds.Contains(position))
        {
            this.target.transform.position = this.walkArea.ClosestPointOnBounds(position);
        }
    }

    private void FollowTarget()
    {
        this.transform.LookAt(this.target.gameObject.transform);
        Vector3 eulerAngles = this.transform.eulerAngles;
        // Pitch and roll from LookAt are dropped so the horse stays upright and only turns around
        // its vertical axis.
        eulerAngles.x = 0.0f;
        eulerAngles.z = 0.0f;
        this.transform.eulerAngles = eulerAngles;
        // The target normally lies more than stopDistance ahead, but when the walk-area clamp
        // pulls it within 1 unit the horse stops moving.
        if (!this.IsAtTarget())
        {
            Vector3 targetPosition = this.target.gameObject.transform.position;
            targetPosition.y = this.transform.position.y;
            // Example: at speed 5 and deltaTime 0.02 the horse moves at most 0.1 units toward the
            // target this frame.
            Vector3 newPosition = Vector3.MoveTowards(this.transform.position, targetPosition, this.currentRunMode.speed * Time.deltaTime);
            newPosition.y = this.transform.position.y;
            Vector3 move = newPosition - this.transform.position;
            // A small downward move is added to each step so the controller is pushed against the
            // ground.
            move.y = -0.02f;
            this.controller.Move(move);
            this.travelledDistance += move.magnitude;
        }
    }

    private bool IsAtTarget()
    {
        return this.GetTargetDistance() <= this.stopDistance;
    }

    private float GetTargetDistance()
    {
        Vector3 position = this.target.gameObject.transform.position;
        position.y = this.controller.transform.position.y;
        return Vector3.Distance(position, this.controller.transform.position);
    }

    /// <summary>
    /// Only starts the jump; Update detects its end when the jump animation stops playing and calls
    /// OnJumpLanded.
    /// </summary>
    public void OnJump(EventInfo _info)
    {
        if (this.isJumping)
        {
            Debug.LogWarning("input disabled (already jumping?)");
        }
        else
        {
            this.isJumping = true;
            this.anim.Play(this.jumpAnimName);
            this.pimpAnim.Play(this.jumpAnimName);
            SoundPlayer.Instance.Play(SoundPlayer.ESound.RIDING_JUMPING_HORSE);
        }
    }

    private void OnJumpLanded()
    {
        this.isJumping = false;
        this.anim.Stop(this.jumpAnimName);
        this.pimpAnim.Stop(this.jumpAnimName);
        int index = this.currentRunIndex;
        // Resetting the index defeats the unchanged check in SetRunMode, so the same run mode is
        // reapplied and its animations and sound come back after the jump.
        this.currentRunIndex = -1;
        this.SetRunMode(index);
        // Looks up the riding hall and its running challenge at landing time; only a jump gate is
        // told that the jump ended.
        Gate currentGate = ((RidingHall) Object.FindObjectOfType(typeof (RidingHall))).GetChallange().GetCurrentGate();
        if (!(currentGate is JumpGate))
            return;
        ((JumpGate) currentGate).EndJump();
    }

    public bool IsJumping()
    {
        return this.isJumping;
    }

    /// <summary>
    /// Shows or hides the rider objects listed on the horse prefab; Start hides them.
    /// </summary>
    public void SetRiderEnabled(bool _enabled)
    {
        for (int index = 0; index < this.prefabInstance.hideObjects.Length; ++index)
            this.prefabInstance.hideObjects[index].gameObject.SetActive(_enabled);
    }
}
