/*
 * Holds the state of one patch point: its id and number, its kind, its direction, its connection,
 * the connected point and a link into an IOspace2 node. Its only behavior clears its color when
 * the pointer leaves.
 */
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;

/// <summary>
/// Unity adds an XRSimpleInteractable when this component is attached, if the object has none.
/// </summary>
[RequireComponent(typeof(XRSimpleInteractable))]
public class PatchpointLogic : MonoBehaviour
{
    public GameObject patchBayGameObject;
    public Transform ConnectionsGameObject;


    public int ppId;
    public int ppNumber;
    public enum ppType { micLine, channelInput, insertSend, insertReturn, directOutput, tBusOutput, zRackOutput, CueOutput, fxSend, zRackInput, fxReturn,extEffectInput,extEffectOutput};
    public bool inputOrOutput;
    public bool hasConnection;
    public bool isSelected;
    public GameObject cordEnd;
    public GameObject cableParent;
    public GameObject connectedPP;
    public ppType _ppType;
    public bool isASource;
    public bool MouseClickonPP = false;
    Renderer rend;

    public IOspace2.IOnode IOnodePointer;
    public int LRindex;

    // Start is called before the first frame update
    void Start()
    {

        rend = GetComponent<Renderer>();
        
    }

    private void OnMouseOver()
    {

          
        

    }

    private void OnMouseExit()
    {
        

        // rend.material gives this renderer its own material instance, so setting it to
        // Color.clear (all channels zero) leaves the other points' colors unchanged.
        rend.material.color = Color.clear;

    }

    
}
