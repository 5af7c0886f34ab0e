/*
 * Lets a controller grab console controls that implement IInputController and drive them by
 * rotation and trigger presses. Hovering adds a single highlight. Selecting a control stores it,
 * shows a radial readout beside it and swaps the hand mesh for a fader or knob pose parented to
 * the control. While something is selected, Update hands the control the sphere, ResRot and the
 * press flag, then copies its radial fill and tooltip texts into the readout and turns the readout
 * toward the HMD. After that it resets the press flag and ResRot for the next frame, and releasing
 * undoes all of this.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.XR.Interaction.Toolkit;
using HighlightPlus;
using LevelUP.Dial;

public class XRparam : LevelUP.Dial.Rotator
{
    XRBaseInteractor m_Interactor;
    public ActionBasedController device;

    public GameObject m_SelectedObj;
    public GameObject sphere;

    public GameObject radialController;
    public GameObject radial;
    public GameObject radialTxt;
    public GameObject radialTxtLabel;
    public GameObject radialTxtMetric;

    /// <summary>
    /// Set to 1 by an activate press and to 0 by its release. Update also sets it back to 0 after
    /// passing it on, so a held trigger reaches UpdateXR as a press for one frame only.
    /// </summary>
    int pressed = 0;

    public SkinnedMeshRenderer skn;

    HighlightEffect highObj;
    GameObject prevObj;

    public GameObject FaderPose;
    public GameObject KnobPose;

    public Vector3 rotateTool;

    public GameObject HMD;
    // Start is called before the first frame update
    void Start()
    {
        m_Interactor = GetComponent<XRBaseInteractor>();

        m_Interactor.selectEntered.AddListener(TriggerPulled);
        m_Interactor.selectExited.AddListener(TriggerReleased);


        m_Interactor.hoverEntered.AddListener(HoverEntered);
        m_Interactor.hoverExited.AddListener(HoverExited);

        // Each select event has two listeners, and UnityEvent calls them in the order they were
        // added, so TriggerPulled runs before GrabbedBy and TriggerReleased before GrabEnd.
        m_Interactor.selectEntered.AddListener(GrabbedBy);
        m_Interactor.selectExited.AddListener(GrabEnd);

        device.activateAction.action.performed += ButtonClick;
        device.activateAction.action.canceled += ButtonRelease;
    }



    protected void HoverEntered(HoverEnterEventArgs args)
    {
        GameObject obj =  args.interactableObject.transform.gameObject;
        
        if (!obj.GetComponent<HighlightEffect>())
        {
            if(obj.GetComponent<IInputController>())
            {

                if(obj != prevObj)
                {
                    Destroy(highObj);
                }
                highObj = obj.AddComponent<HighlightEffect>();
                highObj.highlighted = true;

            } 
        
        }
        prevObj = obj;
    }

    protected void HoverExited(HoverExitEventArgs args)
    {

        // Unity objects convert to bool, so this is true only when nothing is selected; a held
        // control keeps its highlight after the pointer drifts off it.
        if (m_SelectedObj == false)
        {
            Destroy(highObj);
        }
    }

    private void ButtonClick(InputAction.CallbackContext obj)
    {
        pressed = 1;
    }


    private void ButtonRelease(InputAction.CallbackContext obj)
    {
        pressed = 0;

    }


    protected void TriggerPulled(SelectEnterEventArgs args)
    {
        if (args.interactableObject.transform.gameObject.GetComponent<IInputController>())
        {
            m_SelectedObj = args.interactableObject.transform.gameObject;

            // Detached from the controller so it stays at the control, with rotateTool added as a
            // world-space offset from the control's position.
            radialController.transform.SetParent(null);
            radialController.transform.position = m_SelectedObj.transform.position;
            radialController.transform.rotation = new Quaternion();
            radialController.transform.Translate(rotateTool, Space.World);

            

            radialController.SetActive(true);

            SetPose(m_SelectedObj);

        }


    }

    protected void TriggerReleased(SelectExitEventArgs args)
    {
        
        m_SelectedObj = null;
        radialController.SetActive(false);
        skn.enabled = true;
        Destroy(highObj);

        FaderPose.SetActive(false);
        KnobPose.SetActive(false);
    }

    void SetPose(GameObject obj)
    {
        if (obj.GetComponent<SliderInputController>())
        {
            skn.enabled = false;

            FaderPose.transform.position = m_SelectedObj.transform.position;
            FaderPose.SetActive(true);
            // SetParent keeps the world position set above, so the pose then moves with the fader.
            FaderPose.transform.SetParent(m_SelectedObj.transform);
        }else  if (obj.GetComponent<KnobInputController>())
        {
            skn.enabled = false;

            KnobPose.transform.rotation = m_SelectedObj.transform.rotation;


            if (obj.GetComponent<KnobInputController>().mInvertRotationDirection)
            {
                // For controls with inverted rotation, the knob pose is turned 180 degrees about
                // its local Y axis and 90 degrees about its local Z axis.
                KnobPose.transform.Rotate(0.0f, 180.0f, 90.0f, Space.Self);
            }

            KnobPose.transform.position = m_SelectedObj.transform.position;
            KnobPose.SetActive(true);
            KnobPose.transform.SetParent(m_SelectedObj.transform);
        }
    }


    private void Update()
    {
        Update2();
        if (m_SelectedObj != null)
        {
            m_SelectedObj.GetComponent<IInputController>().UpdateXR(sphere, ResRot, pressed);

            radial.GetComponent<UnityEngine.UI.Image>().fillAmount = m_SelectedObj.GetComponent<IInputController>().GetRadialVal();



            if (m_SelectedObj.GetComponent<IInputController>().IOmodule != null)
            {
                    // Tooltip values are read as [1] into the value text, [0] into the label and
                    // [2] into the metric text, and only when the control has an IOmodule.
                    radialTxt.GetComponent<UnityEngine.UI.Text>().text = m_SelectedObj.GetComponent<IInputController>().GetTooltipValues()[1].ToString();
                    radialTxtLabel.GetComponent<UnityEngine.UI.Text>().text = m_SelectedObj.GetComponent<IInputController>().GetTooltipValues()[0].ToString();
                    radialTxtMetric.GetComponent<UnityEngine.UI.Text>().text = m_SelectedObj.GetComponent<IInputController>().GetTooltipValues()[2].ToString();
            }

            radialController.transform.position = m_SelectedObj.transform.position;

            radialController.transform.Translate(rotateTool, Space.World);
            radialController.transform.LookAt(HMD.transform);
            pressed = 0;
            ResRot = 0;
        }
    }
}
