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
        this.target = new GameObject("horse_target");
        HorsePrefab horseModel = HorseManager.GetCurrentHorseModel();
        this.prefabInstance = (HorsePrefab) Object.Instantiate((Object) horseModel);
        GameObject gameObject = this.prefabInstance.gameObject;
        gameObject.transform.parent = this.transform;
        gameObject.transform.localPosition = Vector3.zero;
        Object.Destroy((Object) this.prefabInstance.horseStable.gameObject);
        this.SetRiderEnabled(false);
        this.anim = gameObject.GetComponentInChildren<Animation>();
        GameObject gameObject1 = (GameObject) Object.Instantiate((Object) this.pimpItemsPrefab);
        gameObject1.transform.parent = this.transform;
        SaddleHouse.UpdateItems(gameObject1.transform, true, this.anim);
        this.pimpAnim = gameObject1.animation;
        this.gearSlider.maxValue = this.runModes.Length - 1;
        this.gearSlider.startValue = 1;
        this.SetRunMode(1);
        this.steeringControl = (IInputAxis) this.gameObject.AddComponent(typeof(AccelerometerAxis));
    }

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
        if (this.currentRunIndex == _index || this.isJumping)
            return;
        Debug.Log((object) ("runMode: " + (object) this.currentRunIndex + " -> " + (object) _index));
        this.currentRunIndex = _index;
        this.currentRunMode = this.runModes[_index];
        SinusShake[] componentsInChildren = this.GetComponentsInChildren<SinusShake>();
        for (int index1 = 0; index1 < componentsInChildren.Length; ++index1)
            componentsInChildren[index1].shakeInfo = this.currentRunMode.shakeInfo;
        this.anim.CrossFade(this.currentRunMode.animCenter, 0.3f);
        this.anim.Blend(this.currentRunMode.animLeft, 0.0f);
        this.anim.Blend(this.currentRunMode.animRight, 0.0f);
        this.pimpAnim.CrossFade(this.currentRunMode.animCenter, 0.3f);
        this.pimpAnim.Blend(this.currentRunMode.animLeft, 0.0f);
        this.pimpAnim.Blend(this.currentRunMode.animRight, 0.0f);
        this.audioSrc.clip = this.currentRunMode.sound;
        this.audioSrc.Play();
        this.gearIndicator.texture = (Texture) this.currentRunMode.texture;
    }

    private void ChangeGear(int _delta)
    {
        int _index = this.currentRunIndex + _delta;
        int num = Mathf.Max(0, _index);
        int _index1 = Mathf.Min(num, this.runModes.Length - 1);
        this.SetRunMode(_index1);
    }

    public void Stop()
    {
        this.SetRunMode(1);
    }

    private void UpdateInput()
    {
        Vector2 delta = this.steeringControl.GetDelta();
        float num1 = delta.x * Time.deltaTime * 100f;
        float num2 = this.maxDelta * Time.deltaTime;
        float a = num1 - this.oldOffset;
        a = Mathf.Clamp(a, -num2, num2);
        this.totalRotation += a * this.steeringSensitivity;
        float y1 = this.target.transform.eulerAngles.y;
        Quaternion quaternion1 = Quaternion.identity;
        quaternion1.eulerAngles = new Vector3(0.0f, y1, 0.0f);
        Quaternion quaternion2 = Quaternion.identity;
        quaternion2.eulerAngles = new Vector3(0.0f, this.totalRotation, 0.0f);
        this.target.transform.rotation = Quaternion.Lerp(quaternion2, quaternion1, this.steerSmooth);
        float num4 = Mathf.Clamp01(a / num2);
        float num5 = Mathf.Clamp01(-a / num2);
        float weight1 = this.anim[this.currentRunMode.animLeft].weight;
        float weight2 = this.anim[this.currentRunMode.animRight].weight;
        float num6 = 0.9f;
        float num7 = weight1 * num6 + (1f - num6) * num5;
        float num8 = weight2 * num6 + (1f - num6) * num4;
        float num9 = Mathf.Floor(num7 * 1000f) / 1000f;
        float num10 = Mathf.Floor(num8 * 1000f) / 1000f;
        this.anim[this.currentRunMode.animLeft].weight = num9;
        this.anim[this.currentRunMode.animRight].weight = num10;
        this.pimpAnim[this.currentRunMode.animLeft].weight = num9;
        this.pimpAnim[this.currentRunMode.animRight].weight = num10;
    }

    private void MoveTargetAhead()
    {
        float num = 1f + this.runModes[this.runModes.Length - 1].slowdownDistance;
        this.target.transform.position = this.transform.position + this.target.transform.forward * num;
        Vector3 position = this.target.transform.position;
        if (!this.walkArea.bounds.Contains(position))
        {
            Vector3 vector3 = this.walkArea.ClosestPointOnBounds(position);
            this.target.transform.position = vector3;
        }
    }

    private void FollowTarget()
    {
        this.transform.LookAt(this.target.gameObject.transform);
        Vector3 eulerAngles = this.transform.eulerAngles;
        eulerAngles.x = 0.0f;
        eulerAngles.z = 0.0f;
        this.transform.eulerAngles = eulerAngles;
        if (!this.IsAtTarget())
        {
            Vector3 p1 = this.target.gameObject.transform.position;
            p1.y = this.transform.position.y;
            float num1 = this.currentRunMode.speed * Time.deltaTime;
            Vector3 p2 = Vector3.MoveTowards(this.transform.position, p1, num1);
            p2.y = this.transform.position.y;
            Vector3 vector3 = p2 - this.transform.position;
            vector3.y = -0.02f;
            this.controller.Move(vector3);
            this.travelledDistance += vector3.magnitude;
        }
    }

    private bool IsAtTarget()
    {
        return (double) this.GetTargetDistance() <= (double) this.stopDistance;
    }

    private float GetTargetDistance()
    {
        Vector3 position = this.target.gameObject.transform.position;
        position.y = this.controller.transform.position.y;
        return Vector3.Distance(position, this.controller.transform.position);
    }

    public void OnJump(EventInfo _info)
    {
        if (this.isJumping)
        {
            Debug.LogWarning((object) "input disabled (already jumping?)");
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
        this.currentRunIndex = -1;
        this.SetRunMode(index);
        Gate currentGate = ((RidingHall) Object.FindObjectOfType(typeof (RidingHall))).GetChallange().GetCurrentGate();
        if (!(currentGate is JumpGate))
            return;
        ((JumpGate) currentGate).EndJump();
    }

    public bool IsJumping()
    {
        return this.isJumping;
    }

    public void SetRiderEnabled(bool _enabled)
    {
        for (int index = 0; index < this.prefabInstance.hideObjects.Length; ++index)
            this.prefabInstance.hideObjects[index].gameObject.SetActive(_enabled);
    }
}
