/*
 * Runs the desk camera: it moves between named viewpoints and lets the user work parameter
 * controls with mouse or touch. OnGUI reduces the scroll wheel, double click or double tap, and
 * pinch to one scrollAmount value; positive means go in and negative means back out. Each frame,
 * Update raycasts from the pointer. On a hit it calls UpdatePosition, which picks targetObj and
 * starts the CameraTransition coroutine. It then calls Camera2Input, which handles tooltips,
 * highlights and dragging of IInputController objects. targetObj is shared by the shortcut methods
 * and the coroutine, and inControl and clickedPos carry a press through the later drag frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR;
using UnityEngine.XR.Interaction.Toolkit;
using UnityEngine.EventSystems;
using HighlightPlus;

public class CameraController : MonoBehaviour
{

    /// <summary>
    /// Destination of the pending transition; CameraTransition sets it back to null once the camera
    /// arrives.
    /// </summary>
    public GameObject targetObj;
    public Vector3 targetPos;
    public Quaternion targetRot;
    /// <summary>
    /// Last viewpoint the camera reached; Update compares it with the patchbay viewpoint, and
    /// backing out uses its name.
    /// </summary>
    public GameObject currentTarget =null;

    private GameObject patchbayPosObj;

    /// <summary>
    /// Lerp factors per second. 0.3 is the resting value, and NewCameraTarget and CamTarget raise
    /// both to 9 until arrival restores them.
    /// </summary>
    public float camTranPosSpeed = 0.3f;
    public float camTranRotSpeed = 0.3f;

    public bool isPatchbayActive;
    public bool inTransition;


    /// <summary>
    /// Empty viewpoint object built on the fly over a clicked pPlane; the previous one is destroyed
    /// before a new one is made.
    /// </summary>
    public GameObject newTarget =null;
    public bool HighlightCursor=false;
    public GameObject cursorFXobj;

    public GameObject ParamPanel;


    private float scrollAmount;
    private float holdTime = 0.2f; // duration in seconds you want to wait for

    private bool hasClicked; // ensure this is started as false

    private bool isPinching;

    /// <summary>
    /// Control grabbed by the current press; it stays set until the mouse button is released.
    /// </summary>
    public GameObject inControl;
    private GameObject prevObj;


    public HighlightProfile hp;
    private float clickedPos;

    private HighlightEffect highObj;

    private float buttonTimer;

    public Material buttonPressed;
    public Material buttonOff;
    public Material soloMuteOff;
    public Material soloMutePressed;

    public Material MonitorSelectOff;
    public Material MonitorSelectPressed;
    private Material[] materialList= new Material[2];

    /// <summary>
    /// Set in Awake, so the last CameraController to wake is the one other scripts reach.
    /// </summary>
    public static CameraController Instance;
    private void Awake()
    {
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Application Temp Path " + Application.temporaryCachePath);
        // Looked up once here; Update compares currentTarget against it every frame to set
        // isPatchbayActive.
        patchbayPosObj = GameObject.Find("PatchBayPos");
    }

    public void VRModeToggle(float arg)
    {
        // Any positive argument shows the device view; zero or a negative value hides it.
        XRSettings.showDeviceView = arg > 0;

    }
    /// <summary>
    /// iContComp belongs to the held control (inControl), while iComp belongs to whatever the ray
    /// is hovering this frame.
    /// </summary>
    IInputController iContComp;
    IInputController iComp;

    bool hitTag;
    bool ConTag;
    /// <summary>
    /// Unity can call OnGUI several times a frame, once per event, and each call overwrites
    /// scrollAmount. UpdatePosition reads whatever the last call left.
    /// </summary>
    void OnGUI()
    {
        if (Input.touchCount == 2) //Multitouch
        {
            Touch touchZero = Input.GetTouch(0); // find the position in the previous frame of that touch
            Touch touchOne = Input.GetTouch(1); // find the position in the previous frame of that touch
            Vector2 oldTouchPositionZero = touchZero.position - touchZero.deltaPosition; // find the position in the previous frame of that touch
            Vector2 oldTouchPositionOne = touchOne.position - touchOne.deltaPosition; // find the magnitude of the vector (the distance) between the touches in each frame
            float oldTouchDistance = (oldTouchPositionZero - oldTouchPositionOne).magnitude; // find the distance in the current frame float
            float currentTouchDistance = (touchZero.position - touchOne.position).magnitude; // find the difference in the distances between each frame
            // Positive when the fingers close together. For example, 200 px apart last frame and
            // 170 px now gives 30, which is over 20, so the pinch counts as backing out with -10.
            float deltaDistance = oldTouchDistance - currentTouchDistance;
            Debug.Log("Pinch Detection : " + deltaDistance);
            if (deltaDistance > 20)
            {
                scrollAmount = -10f;
                isPinching = true;
            }
        }
        else
        {
            isPinching = false;
        }
        if (Input.touchCount > 0)
        {
            // A touch only counts as a double tap on the frame its second tap begins; any other
            // touch state clears the flag.
            if (Input.GetTouch(0).tapCount == 2 && Input.GetTouch(0).phase == TouchPhase.Began)
            {
                hasClicked = true;

            }
            else
            {
                hasClicked = false;
            }
        }
        // A mouse double click also sets the flag. With fingers down, the touch result above
        // stands instead of being cleared.
        if (Event.current.clickCount == 2) //editted to work with old ui
        {
            hasClicked = true;
        }
        else if (Input.touchCount == 0) { hasClicked = false; }
        // Priority order is wheel delta, then double click or tap (+10), then pinch (-10), else 0.
        // Only the sign matters to UpdatePosition.
        if (Event.current.type == EventType.ScrollWheel) //If mouse detected change var
        {
            scrollAmount = Event.current.delta.y;
            // This get the scroll wheel position
        }
        else if (hasClicked == true)
        {
            scrollAmount = 10f;
            Debug.Log("Began");

        }
        else if (isPinching == true)
        {
            scrollAmount = -10f;
        }
        else
            scrollAmount = 0f;
    }
    // Update is called once per frame
    /// <summary>
    /// Uses screen point to ray cast, everything that's clickable uses raycast sources
    /// </summary>
    void Update()
    {
        if (HighlightCursor)
        {
            cursorFXobj.SetActive(true);
        }
        else
        {
            cursorFXobj.SetActive(false);
        }
        if (currentTarget == patchbayPosObj)
        {
            isPatchbayActive = true;
        }
        else
        {
            isPatchbayActive = false;
        }
        RaycastHit hit;
        // Builds a ray through the mouse position each frame; touch input reaches here through
        // Unity's mouse emulation of the first touch.
        Ray ray = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
        Debug.DrawRay(ray.origin, ray.direction * 10, Color.yellow);

        if (Physics.Raycast(ray, out hit))
        {
            // Skipped during two-finger gestures and while the pointer is over UI, so keyboard
            // shortcuts, view changes and control handling only run when the ray hits a collider
            // in the scene.
            if (Input.touchCount < 2 && !EventSystem.current.IsPointerOverGameObject() && !EventSystem.current.IsPointerOverGameObject(0))
            {
                // The first child is moved to the hit point, so it follows the pointer across
                // surfaces.
                transform.GetChild(0).position = hit.point;
                if (isPatchbayActive) GameObject.Find("Patchbay_CamTrigger").GetComponent<Patchbay_Logic>().PatchbaySelected(hit);

                RayCastConsumer consumer = hit.transform.gameObject.GetComponent<RayCastConsumer>();
                // Runs before Camera2Input, so a click on a camera trigger starts the move before
                // any control handling for the same hit.
                UpdatePosition(hit.transform.gameObject);
                Camera2Input(hit);
                if (consumer != null)
                {
                    consumer.OnHit(hit.transform.gameObject);
                }
            }
        }
        // Camera2Input already clears inControl on release when the ray hits, so this block only
        // acts on releases made off any collider, over UI or with two touches. An engaged button
        // is left greyed at half alpha and any other button is set back to white.
        if (Input.GetMouseButtonUp(0) && inControl != null)
        {
            clickedPos = 0;
            if (inControl.GetComponent<ButtonInputController>())
            {
                if (inControl.GetComponent<ButtonInputController>().engaged)
                {
                    inControl.GetComponent<Renderer>().material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                }
                else
                {
                    inControl.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1);
                }
            }
            inControl = null;
        }
    }

    public IEnumerator CameraTransition()
    {
        // Each frame the camera closes speed times deltaTime of the remaining gap. At speed 9 and
        // 60 fps that is 0.15 per frame, so the approach slows as it nears the target.
        float angle = 0f;
        Transform mainCam = transform;
        do
        {
            mainCam.position = Vector3.Lerp(mainCam.position, targetObj.transform.position, camTranPosSpeed * Time.deltaTime);
            mainCam.rotation = Quaternion.Lerp(mainCam.rotation, targetObj.transform.rotation, camTranRotSpeed * Time.deltaTime);
            angle = Quaternion.Angle(mainCam.rotation, targetObj.transform.rotation);
            yield return new WaitForEndOfFrame();
            if (!targetObj) yield break;   // another transition arrived and cleared the target
        }
        while ((Vector3.Distance(mainCam.position, targetObj.transform.position) > 0.0067f || angle >= 1f) && mainCam != targetObj.transform);
        // Arriving at a console view (a name with "Console" but not "Over") or an "Object" view
        // disables the console trigger collider so raycasts pass through to the desk. For example,
        // ConsoleHiPos disables it and ConsoleHiOverPos enables it.
        if ((targetObj.name.Contains("Console") && !targetObj.name.Contains("Over")) || (targetObj.name.Contains("Object")))
            GameObject.Find("Console_CamTrigger").GetComponent<BoxCollider>().enabled = false;
        else GameObject.Find("Console_CamTrigger").GetComponent<BoxCollider>().enabled = true;
        currentTarget = targetObj;
        // On arrival it clears the target and the transition flag and restores both speeds to 0.3,
        // so later transitions from raycast selection run slowly unless sped up again.
        if (Vector3.Distance(mainCam.position, targetObj.transform.position) < 0.0067f && angle< 1f)
        {
            Debug.Log("Transitioned!");
            targetObj = null;
            inTransition = false;
            camTranPosSpeed = 0.3f;
            camTranRotSpeed = 0.3f;
            yield break;
        }
    }

    public void NewCameraTarget(GameObject newTarget)
    {
        camTranPosSpeed = 9;
        camTranRotSpeed = 9;
        targetObj = newTarget;
        // The given object is also passed as objectHit, so its name goes through the click and
        // scroll checks in UpdatePosition, and a key pressed this frame can replace it.
        UpdatePosition(targetObj);
   }
    public void CamTarget(int arg)
    {
        // Arguments 0 to 5 map to fixed viewpoints; any other value leaves targetObj as it was but
        // still raises the speeds.
        if(arg==0)
        targetObj = GameObject.Find("StartPos");
        if (arg == 1)
            targetObj = GameObject.Find("ConsoleHiPos");
        if (arg == 2)
            targetObj = GameObject.Find("PatchBayPos");
        if (arg == 3)
            targetObj = GameObject.Find("TapeMachineMain_Pos");
        if (arg == 4)
            targetObj = GameObject.Find("BandRoomPos");
        if (arg == 5)
            targetObj = GameObject.Find("DollHousePos");

        camTranPosSpeed = 9;
        camTranRotSpeed = 9;
        UpdatePosition(targetObj);
    }

    /// <summary>
    /// Updates the camera target based on the key pressed or the object hit. When a target
    /// is selected, the transition effect happens.
    /// </summary>
    /// <param name="objectHit"></param>
    private void UpdatePosition(GameObject objectHit)
    {
        // Keyboard shortcuts are checked first; the click, scroll and trigger checks below run
        // afterwards and overwrite targetObj if they match.
        if (Input.GetKeyDown("h"))
        {
            targetObj = GameObject.Find("ConsoleHiPos");
        }
        if (Input.GetKeyDown("y"))
        {
            targetObj = GameObject.Find("ConsoleLowPos");
        }
        if (Input.GetKeyDown("u"))
        {
            targetObj = GameObject.Find("ConsoleLowPos_MST");
        }
        if (Input.GetKeyDown("7"))
        {
            targetObj = GameObject.Find("BandRoomPos");
        }
        if (Input.GetKeyDown("f"))
        {
            targetObj = GameObject.Find("ConsoleHiOverPos");
        }
        if (Input.GetKeyDown("n"))
        {
            targetObj = GameObject.Find("StartPos");
        }
        if (Input.GetKeyDown("g"))
        {
            targetObj = GameObject.Find("DeskUpperLeft_Pos");
        }
        if (Input.GetKeyDown("b"))
        {
            targetObj = GameObject.Find("DeskLowerLeft_Pos");
        }
        if (Input.GetKeyDown("m"))
        {
            targetObj = GameObject.Find("DeskLowerRight_Pos");
        }
        if (Input.GetKeyDown(","))
        {
            targetObj = GameObject.Find("TapeMachineMain_Pos");
        }
        if (Input.GetKeyDown("k"))
        {
            targetObj = GameObject.Find("TapeMachineSide_Pos");
        }
        if (Input.GetKeyDown("l"))
        {
            targetObj = GameObject.Find("TapeMachineMTR_Pos");
        }
        if (Input.GetKeyDown("j"))
        {
            targetObj = GameObject.Find("PatchBayPos");
        }
        // Ctrl-click or a positive scroll on a pPlane builds a viewpoint 0.3 up and 0.06 along z
        // from its collider centre, rotated 96 degrees about x and 180 about z.
        if ((Input.GetMouseButtonDown(0) && Input.GetKey(KeyCode.LeftControl)) || scrollAmount > 0)
        {
            if (objectHit.name.Contains("pPlane"))
            {
                Destroy(newTarget);
                newTarget = new GameObject();
                newTarget.transform.position = objectHit.GetComponent<Collider>().bounds.center;
                newTarget.transform.position += new Vector3(0, 0.3f, 0.06f);
                newTarget.transform.Rotate(96f, 0f, 180f);
                targetObj = newTarget;
            }
        }

        // A negative scroll backs out one level: from an "Object" view to ConsoleHiPos, from
        // anywhere else to StartPos.
        if (scrollAmount < 0)
        {
            if(currentTarget && currentTarget.name.Contains("Object"))
            targetObj = GameObject.Find("ConsoleHiPos");
            else targetObj = GameObject.Find("StartPos");
        }

        if (Input.GetMouseButtonDown(0) || scrollAmount > 0)
        {
            // The checks run in order and a later match wins. "Tape_Machine_CamTrigger" also
            // contains "CamTrigger", so it leads to TapeMachineMTR_Pos.
            if (objectHit.name.Contains("CamTrigger") && Input.touchCount < 2)
            {
                if (objectHit.name.Contains("Console"))
                {
                    targetObj = GameObject.Find("ConsoleHiPos");
                }
                if (objectHit.name.Contains("Patchbay"))
                {
                    targetObj = GameObject.Find("PatchBayPos");
                }
                if (objectHit.name.Contains("Unit_covers_4"))
                {
                    targetObj = GameObject.Find("DeskUpperLeft_Pos");
                }
                if (objectHit.name.Contains("Unit_covers_3"))
                {
                    targetObj = GameObject.Find("DeskLowerLeft_Pos");
                }
                if (objectHit.name.Contains("Unit_covers_2"))
                {
                    targetObj = GameObject.Find("DeskLowerRight_Pos");
                }
                if (objectHit.name.Contains("Tape_Machine_CamTrigger"))
                {
                    targetObj = GameObject.Find("TapeMachineMTR_Pos");
                }
                if (objectHit.name.Contains("Tape_Machine_Side"))
                {
                    targetObj = GameObject.Find("TapeMachineSide_Pos");
                }
            }
        }

        // Any target chosen above, or set by NewCameraTarget or CamTarget and not yet reached,
        // starts the coroutine and marks the camera as in transition.
        if (targetObj)
        {
            StartCoroutine(CameraTransition());
            inTransition = true;

        }
    }

    void Camera2Input(RaycastHit hit)
    {
        GameObject hitObj = hit.transform.gameObject;

        // Counts down per hit frame, not per second. The 0.2 set after a toggle takes about 20
        // such frames to reach the clamped 0 again.
        buttonTimer -= 0.01f;

        if (buttonTimer < 0f) buttonTimer = 0f;
        if (hitObj.tag == "Parameter")
        {
            iComp = hitObj.GetComponent<IInputController>();
            hitTag = true;
        }
        else
        {
            hitTag = false;
            iComp = null;
        }
        // Hovering a parameter with nothing held shows the tooltip from entry 0 and panel text
        // from entries 1 and 2. While a control is held, the panel instead shows that control and
        // follows the mouse.
        if (hitTag && inControl == null)
        {
            ParamPanel.SetActive(true);
            Tooltip.ShowTooltip_Static(iComp.GetTooltipValues()[0]);
            ParamPanel.transform.GetChild(2).GetComponent<Text>().text = iComp.GetTooltipValues()[1] + " " + iComp.GetTooltipValues()[2];
        }
        else if (inControl != null && ConTag)
        {
            ParamPanel.SetActive(true);
            Tooltip.ShowTooltip_Static(iContComp.GetTooltipValues()[0]);
            ParamPanel.transform.GetChild(2).GetComponent<Text>().text = iContComp.GetTooltipValues()[1] + " " + iContComp.GetTooltipValues()[2];
            ParamPanel.transform.position = Input.mousePosition;
        }
        else Tooltip.HideTooltip_Static();

        // Adds a highlight to a newly hovered parameter and destroys the previous one when the
        // object changes. When hovering stops, the highlight is kept only if it belongs to the
        // control being held.
        if (hitTag && inControl == null)
        {
            if (!hitObj.GetComponent<HighlightEffect>())
            {
                if (hitObj != prevObj)
                {
                    Destroy(highObj);
                }
                highObj = hitObj.AddComponent<HighlightEffect>();
                highObj.ProfileLoad(hp);
                highObj.highlighted = true;
            }
            prevObj = hitObj;
        }
        else
        {
            if (inControl != prevObj)
            {
                Destroy(highObj);
            }
        }
        // A press records its reference point: the hit's world z for sliders, or screen y for
        // everything else, matching how the drag below measures movement.
        if (hitTag && Input.GetMouseButtonDown(0) && inControl == null)
        {
            highObj.HitFX();
            if (iComp.mType == IInputController.InputType.Slider)
            {
                clickedPos = hit.point.z;
            }
            else
            {
                clickedPos = Input.mousePosition.y;
            }
            inControl = hitObj;
            iContComp = inControl.GetComponent<IInputController>();
            ConTag = true;
        }
        if (Input.GetMouseButtonUp(0) && inControl != null)
        {
            clickedPos = 0;
            inControl = null;
            iContComp = null;
            ConTag = false;
        }

        // Knobs and sliders take the change since last frame and then reset the reference. For
        // example, the mouse rising from 300 to 320 sends 20, which the knob scales by 0.1 into
        // two 6-degree steps.
        if (inControl && (iContComp.mType != IInputController.InputType.Button && iContComp.mType != IInputController.InputType.Switch))
        {
            float curPos = 0;
            float moveAmount = 0;
            if (iContComp.mType == IInputController.InputType.Slider)
            {
                curPos = inControl.transform.position.z;
                // The slider's own z minus the last hit z; the slider's UpdateParamPC multiplies
                // this by 200 and moves in steps of 2.
                moveAmount = curPos - clickedPos;
                iContComp.UpdateParamPC(gameObject, moveAmount);
                clickedPos = hit.point.z;
            }
            else
            {
                curPos = Input.mousePosition.y;
                moveAmount = curPos - clickedPos;
                iContComp.UpdateParamPC(gameObject, moveAmount);
                clickedPos = curPos;
            }
        }
        else if (inControl && buttonTimer == 0f)
        {
            float clickstate;
            
            if (iContComp.mType == IInputController.InputType.Button)
            {
                clickstate = inControl.GetComponent<ButtonInputController>().engaged ? 1 : 0;
                // Turns the engaged flag into the opposite state: engaged (1) sends 0, and
                // disengaged (0) sends 1.
                clickstate = Mathf.Abs(clickstate - 1f);
                iContComp.UpdateParamPC(gameObject, clickstate);
                buttonTimer = 0.2f;
            }
            else
            {
                clickstate = inControl.GetComponent<SwitchInputController>().engaged ? 1 : 0;
                clickstate = Mathf.Abs(clickstate - 1f);
                iContComp.UpdateParamPC(gameObject, clickstate);
                buttonTimer = 0.2f;
            }



        }
    }
}
