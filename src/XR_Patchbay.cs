/*
 * Routes a controller's hover and select events on patch points to a shared Patchbay_Logic object
 * found by name. Hovering a patch point sends a haptic pulse and adds a highlight, and selecting
 * one records it and sets TriggerPressed. Each frame, Update passes the sphere, the current point
 * and the trigger state to PatchCableController. Once the trigger is up, Update makes one more
 * call and then clears the point.
 */
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;
using UnityEngine.InputSystem;
using HighlightPlus;

public class XR_Patchbay : MonoBehaviour
{
    GameObject patchbayObj;
    XRBaseInteractor m_Interactor;
    public ActionBasedController device;
   

    public GameObject pinfo1;
    public GameObject pinfo2;
    public GameObject pinfo;
    public GameObject sphere;

    bool TriggerPressed = false;

    HighlightEffect highObj;
    GameObject prevObj;

    // Start is called before the first frame update
    void Start()
    {
        // The scene must contain an object with exactly this name that holds a Patchbay_Logic
        // component, since selection and Update call into it without checks.
        patchbayObj = GameObject.Find("Patchbay_CamTrigger").gameObject;

        m_Interactor = GetComponent<XRBaseInteractor>();

        m_Interactor.selectEntered.AddListener(OnSelectEnter);

        m_Interactor.selectExited.AddListener(OnSelectExit);


        m_Interactor.hoverEntered.AddListener(OnHoverEnter);
        m_Interactor.hoverExited.AddListener(OnHoverExit);

        device.activateAction.action.performed += ButtonClick;
        device.activateAction.action.canceled += ButtonRelease;
    }




    private void ButtonClick(InputAction.CallbackContext obj)
    {
    }


    private void ButtonRelease(InputAction.CallbackContext obj)
    {

    }

    protected void OnSelectEnter(SelectEnterEventArgs args)
    {

        if (args.interactableObject.transform.gameObject.GetComponent<PatchpointLogic>())
        {
            TriggerPressed = true;

            pinfo = args.interactableObject.transform.gameObject;
            patchbayObj.GetComponent<Patchbay_Logic>().PatchCableController(sphere, pinfo, TriggerPressed);

        }
    }

    protected void OnSelectExit(SelectExitEventArgs args)
    {
        TriggerPressed = false;
    }

    protected void OnHoverEnter(HoverEnterEventArgs args)
    {
        if (args.interactableObject.transform.gameObject.GetComponent<PatchpointLogic>())
        {
            pinfo = args.interactableObject.transform.gameObject;
            device.SendHapticImpulse(0.03f, 0.3f);

            if (!pinfo.GetComponent<HighlightEffect>())
            {
                if (pinfo.GetComponent<PatchpointLogic>())
                {

                    // Only one highlight is kept: when hover moves to a different point, the
                    // previous HighlightEffect is destroyed before a fresh one is added.
                    if (pinfo != prevObj)
                    {
                        Destroy(highObj);
                    }
                    highObj = pinfo.AddComponent<HighlightEffect>();
                    highObj.highlighted = true;

                }

            }
            prevObj = pinfo;
        }
    }

    protected void OnHoverExit(HoverExitEventArgs args)
    {
        // The tracked point becomes the sphere, so the next Update calls PatchCableController with
        // the sphere as both arguments.
        pinfo = sphere;
        Destroy(highObj);
    }

    private void Update()
    {
        if(pinfo != null)
        {
            patchbayObj.GetComponent<Patchbay_Logic>().PatchCableController(sphere, pinfo, TriggerPressed);
        }
        // With the trigger up, the point gets a second call carrying false in the same frame and
        // is then dropped. Later frames make no calls until a new hover or select sets pinfo.
        if (TriggerPressed == false)
        {
            if (pinfo != null)
            {
                patchbayObj.GetComponent<Patchbay_Logic>().PatchCableController(sphere, pinfo, TriggerPressed);
                pinfo = null;
            }
        }
    }

}
