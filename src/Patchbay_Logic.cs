/*
 * Builds a grid of patchpoint objects for a virtual patchbay, lets the user drag patch cables
 * between them with the mouse or a controller, and writes routing indices into the IO nodes the
 * patchpoints point at. Start lays out numRows by numCols clones one per frame, then starts
 * RefreshIOnodes, which binds each point to a node by row and column after one second, and
 * NormalizeCheck, a loop that runs every three seconds. PatchbaySelected and PatchCableController
 * share one set of drag fields (pinfo, pinfo2, pcable, ChordEnd1, ChordEnd2, isDragging,
 * hadConnection). A press picks up a new or existing cable, later calls redraw it, and a release
 * either links an input to an output or destroys the cable. PatchpointConnect and ClearPatchbay
 * make and remove links directly, OnGUI exposes them as buttons, and connectionList must stay in
 * step with the hasConnection flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HighlightPlus;

public class Patchbay_Logic : RayCastConsumer
{
    /// <summary>
    /// Row flags copied into each clone's inputOrOutput in Start, indexed by row, so numRows may
    /// not exceed the 20 entries.
    /// </summary>
    public bool[] inOutArray = new bool[20];

    /// <summary>
    /// Filled in Start from the PatchpointLogic on the patchbay object itself.
    /// </summary>
    public Component pPointLogic;
    public float pPointScale;
    /// <summary>
    /// Container created in Start; cables from the drag paths are parented under it, and
    /// pPointLiveEdit destroys it together with every cable.
    /// </summary>
    public GameObject connectionParent;
    public GameObject pPointObj;
    /// <summary>
    /// Container for all patchpoint clones; destroying it in pPointLiveEdit removes the whole grid
    /// at once.
    /// </summary>
    public GameObject pPointParent;
    /// <summary>
    /// Grid of patchpoints as [row, col]. RefreshIOnodes and NormalizeCheck index it directly, so
    /// they rely on Start having filled every cell first.
    /// </summary>
    GameObject[,] clone;
    public int numRows;
    public int numCols;
    /// <summary>
    /// Running count during layout; each point's ppId is the count before the increment and its
    /// name uses the count after it.
    /// </summary>
    public int pPointCount;
    /// <summary>
    /// Layout origin in world space for the first patchpoint.
    /// </summary>
    public float initX;
    public float initY;
    public float initZ;
    /// <summary>
    /// Column pitch; columns 12 and up also get panelSpace added, which splits the grid into two
    /// halves.
    /// </summary>
    public float colSpace;
    /// <summary>
    /// Row pitch; rows are placed downward from initY.
    /// </summary>
    public float rowSpace;
    public float panelSpace;
    /// <summary>
    /// Extra Y shift per row, added on top of the row pitch.
    /// </summary>
    public float[] rowOffset;
    /// <summary>
    /// Together with StartEdit, makes Update tear down and rebuild the grid.
    /// </summary>
    public bool editPpoints;
    /// <summary>
    /// Copy of colSpace taken in Start and used for columns 0 to 11.
    /// </summary>
    public float xtest;


    //value for creating live variables
    public float liveDrawX;
    public float liveDrawY;

    /*********** line renderer bezier curve variables ***************/
    public int numPoints = 40;
    public float bzHeight = 0.05f;
    public float Xoff = 0.03f;
    /*******************************************/
    RaycastHit hit;
    /// <summary>
    /// During a drag pinfo is the point the cable stays anchored at; pinfo2 is the point just
    /// unplugged, or the drop target once the button is released. Both are nulled after every
    /// release.
    /// </summary>
    GameObject pinfo, pinfo2;
    /// <summary>
    /// Flag of the anchor point; at release it is compared with the drop target's flag, and equal
    /// flags cancel the cable.
    /// </summary>
    bool inputOrOutput = false;
    bool inputOrOutput2 = false;
    /// <summary>
    /// Read from the picked point only for the log message.
    /// </summary>
    int ppNumber = 0;
    /***** Cable Controller******/
    public bool hadConnection = false;
    /// <summary>
    /// Each new cable takes nextColor, then a new one is rolled: Random.Range(1, 5) with ints
    /// returns 1 to 4, mapped to green, blue, red and yellow.
    /// </summary>
    public int randomColor;
    public Color nextColor = Color.green;
    /// <summary>
    /// One entry per committed link, holding the side whose inputOrOutput flag is true. OnGUI reads
    /// connectedPP of every entry, so entries must be linked points.
    /// </summary>
    public List<GameObject> connectionList = new List<GameObject>();
    /// <summary>
    /// Gates all of OnGUI.
    /// </summary>
    public bool guiOn = false;
    /***********************************/

    //offset & chord variables
    public Vector3 ppZoffset;
    /// <summary>
    /// Added to a point's local position before TransformPoint when setting a cable's first line
    /// point.
    /// </summary>
    public Vector3 chordZoffset;
    /// <summary>
    /// Prefab for a cable; it must carry a LineRenderer, which every cable path reads.
    /// </summary>
    public GameObject PatchCable;
    /// <summary>
    /// Prefab for a cable end; DrawCable reads its children 0 and 1 as curve points, so it needs at
    /// least two children.
    /// </summary>
    public GameObject ChordEnd;
    public float chordEndScale;
    /// <summary>
    /// The cable being dragged and its two ends: ChordEnd1 stays at the anchor, ChordEnd2 follows
    /// the pointer until release.
    /// </summary>
    GameObject pcable;
    GameObject ChordEnd1;
    GameObject ChordEnd2;
    /// <summary>
    /// True between a press on a patchpoint and the following release.
    /// </summary>
    public bool isDragging = false;
    /// <summary>
    /// Set after every release or direct connection; cleared inside OnGUI.
    /// </summary>
    public bool connectionListNeedsUpdate;
    public GameObject labeltext;
    /// <summary>
    /// Vertical offset for the connection list labels in OnGUI.
    /// </summary>
    public int labelspace;
    /// <summary>
    /// Captured only on the first run of Start; didStart keeps rebuilds from capturing it again.
    /// </summary>
    Transform startTransform;
    public bool didStart = false;
    /// <summary>
    /// Gates Update; without it pPointLiveEdit is reached only through PatchbaySelected.
    /// </summary>
    public bool StartEdit;
    bool camTriggered = false;

    private float prevScroll;

    /// <summary>
    /// Highlight state for PatchbaySelected: the last hovered patchpoint and the effect added to
    /// it.
    /// </summary>
    GameObject hoveredObj;
    HighlightEffect highObj;

    /// <summary>
    /// Shows the per-connection labels in OnGUI when guiOn is also set.
    /// </summary>
    public bool showConList;

    //patch connection buttons
    public int pp1, pp2;

    //allow DoStart to load image from web
    public string url = "https://www.gearslutz.com/board/attachments/high-end/116428d1238534909-calling-all-5088-users-img_0178.jpg";

    // Use this for initialization
    IEnumerator Start()
    {
        // Start runs as a coroutine and yields once per clone, so a grid of numRows * numCols
        // points takes that many frames; the two follow-up coroutines start only after the last
        // one.
        if (!didStart)
        {
            startTransform = this.transform;
        }
        didStart = true;
        this.transform.position = startTransform.position;
        this.transform.rotation = startTransform.rotation;
        this.transform.localScale = startTransform.localScale;
        //Patchpoint script
        pPointLogic = GetComponent<PatchpointLogic>();
        // Named "Connections"; PatchpointConnect finds this container by that name through
        // GameObject.Find.
        connectionParent = new GameObject("Connections"); //Line Renderer holder
        connectionParent.transform.parent = transform;
        connectionParent.transform.position = transform.position;
        connectionParent.transform.rotation = new Quaternion(0, 0, 180, 0);
        // The final count is appended to this name after layout, e.g. 10 rows of 24 columns give
        // "Patchpoints : Count = 240".
        pPointParent = new GameObject("Patchpoints : Count = "); //Patchpoint holder
        pPointParent.transform.rotation = new Quaternion(0, 0, 180, 0);
        pPointParent.transform.parent = transform;
        pPointCount = 0;

        //==== Cable Controller =>
        nextColor = Color.green;
        // Keeps rowOffset[row] below in range; a fresh array gives every row an offset of zero.
        if (rowOffset == null || rowOffset.Length < numRows) rowOffset = new float[numRows];
        clone = new GameObject[numRows, numCols];
        xtest = colSpace;
        for (int row = 0; row < numRows; row++)
        {
            for (int col = 0; col < numCols; col++)
            {
                // Example with initX 0, colSpace 0.1 and panelSpace 0.2: column 11 sits at 1.1 and
                // column 12 at 0.2 + 1.2 = 1.4, so the gap between halves is colSpace +
                // panelSpace.
                if (col >= 12)
                    liveDrawX = (panelSpace + initX) + colSpace * col;
                else
                    liveDrawX = initX + xtest * col;
                // Rows step downward: with initY 1 and rowSpace 0.05, row 2 sits at 0.9 plus its
                // rowOffset.
                liveDrawY = rowOffset[row] + initY + (rowSpace * row * -1);
                // Spawned at the patchbay, then parented, flattened to a depth of 0.001 and moved
                // to the computed world position.
                clone[row, col] = Instantiate(pPointObj, transform.position, Quaternion.identity);
                clone[row, col].transform.parent = pPointParent.transform;
                clone[row, col].transform.localScale = new Vector3(pPointScale, pPointScale, 0.001f);
                clone[row, col].transform.position = new Vector3(liveDrawX, liveDrawY, initZ);
                //specific PatchPoint properties
                clone[row, col].GetComponent<PatchpointLogic>().ppId = pPointCount;
                clone[row, col].GetComponent<PatchpointLogic>().inputOrOutput = inOutArray[row];
                clone[row, col].GetComponent<PatchpointLogic>().ConnectionsGameObject = connectionParent.transform;
                clone[row, col].GetComponent<PatchpointLogic>().patchBayGameObject = gameObject;

                //L/R patchpoints for Row 6 col 17 and 19
                if (row == 5 && (col == 17 || col == 19))
                {
                    clone[row, col].GetComponent<PatchpointLogic>().LRindex = 1;
                }
                else
                {
                    clone[row, col].GetComponent<PatchpointLogic>().LRindex = 0;
                }



                //L/R patchpoints for Row 7 col 17, 19, 21, and 23 
                if (row == 6)
                    if (col == 17 || col == 19 || col == 21 || col == 23)
                    {
                        clone[row, col].GetComponent<PatchpointLogic>().LRindex = 1;
                    }


                //L/R patchpoints for row 8, 9 col 21,21,23 
                if (row == 7 || row == 8)
                    if (col == 21 || col == 21 || col == 23)
                    {
                        clone[row, col].GetComponent<PatchpointLogic>().LRindex = 1;
                    }






                // Incremented before naming, so names are 1-based: the clone with ppId 0 is named
                // Patchpoint-1. The GUI buttons find points by these names.
                pPointCount++;

                clone[row, col].name = "Patchpoint-" + (pPointCount).ToString();


                // One clone per frame; StopAllCoroutines in pPointLiveEdit can end layout partway
                // through the grid.
                yield return new WaitForEndOfFrame();
            }
        }

        // After layout the container takes the patchbay's pose so the clones, placed in world
        // space, move with it.
        pPointParent.name = pPointParent.name + pPointCount;
        pPointParent.transform.rotation = transform.rotation;
        pPointParent.transform.position = transform.position;
        // Both coroutines index clone, which is why they start only after every cell is filled.
        StartCoroutine(RefreshIOnodes());
        StartCoroutine(NormalizeCheck());
        // Snaps the panel onto the scene object named Pbay_Cover with a fixed scale and flips it
        // 180 degrees about X; the same four steps run at the start of PatchbaySelected.
        transform.position = GameObject.Find("Pbay_Cover").transform.position;
        transform.rotation = GameObject.Find("Pbay_Cover").transform.rotation;
        transform.localScale = new Vector3(0.4865771f, 0.3571184f, 0.0008083651f);
        transform.Rotate(180, 0, 0);
    }

    /// <summary>
    /// Overrides the base hook with no action; hits are handled through PatchbaySelected and
    /// PatchCableController.
    /// </summary>
    public override void OnHit(GameObject objectHit)
    {
    }

    // Update is called once per frame
    public void Update()
    {
        // Nothing per frame unless StartEdit is set.
        if(StartEdit)
          pPointLiveEdit();
    }

    /// <summary>
    /// When editPpoints is set, destroys every patchpoint and cable and restarts Start. Called from
    /// Update while both flags are set, so the rebuild restarts every frame and layout can finish
    /// only once editPpoints is cleared.
    /// </summary>
    void pPointLiveEdit()
    {
        if (editPpoints == true)
        {
            Destroy(connectionParent);
            Destroy(pPointParent);
            // This also ends RefreshIOnodes and NormalizeCheck, which the new Start run launches
            // again after layout.
            StopAllCoroutines();
            StartCoroutine(Start());
        }
    }

    /// <summary>
    /// Downloads the image at url, waits for the request to finish, then sets it as the main
    /// texture of this object's material.
    /// </summary>
    IEnumerator DoStart()
    {


        WWW www = new WWW(url);
        yield return www;
        GetComponent<Renderer>().material.mainTexture = www.texture;
    }

    /// <summary>
    /// Waits one second, then binds IOnodePointer of every cell to a node in
    /// IOspace2.IOnodeData.IOnodeDict using a key built from row and column. Each rule ends with
    /// continue, so the first matching rule wins, and cells matching none keep their current
    /// pointer. A missing key makes the dictionary indexer throw, which ends the coroutine partway
    /// through.
    /// </summary>
    IEnumerator RefreshIOnodes()
    {
        // Start begins this only after layout, so the wait comes after every clone exists.
        yield return new WaitForSeconds(1);

        for (int row = 0; row < numRows; row++)
        {
            for (int col = 0; col < numCols; col++)
            {
                //Row0 basic audiosource/input connector
                if (row == 0)
                {
                    // Every column of row 0 is bound: column 0 uses "AudioSource-1 0" and column
                    // 11 "AudioSource-12 0", so the dictionary needs one entry per column.
                    clone[row, col].GetComponent<PatchpointLogic>().IOnodePointer = IOspace2.IOnodeData.IOnodeDict["AudioSource-" + (col + 1).ToString() + " 0"];
                    continue;
                }

                //Row1 Input Gains col 0-11
                if (row == 1)
                    if (col < 12)
                    {
                        // Rows 1 to 3 are bound only in columns 0 to 11, each key numbered col +
                        // 1.
                        clone[row, col].GetComponent<PatchpointLogic>().IOnodePointer = IOspace2.IOnodeData.IOnodeDict["InputGain " + (col + 1).ToString()];
                        continue;
                    }


                //Row 2 Insert More Effects Sends
                if (row == 2)
                    if (col < 12)
                    {
                        clone[row, col].GetComponent<PatchpointLogic>().IOnodePointer = IOspace2.IOnodeData.IOnodeDict["InsSnd " + (col + 1).ToString()];
                        continue;
                    }

                //Row 3 More Effects Returns
                if (row == 3)
                    if (col < 12)
                    {
                        clone[row, col].GetComponent<PatchpointLogic>().IOnodePointer = IOspace2.IOnodeData.IOnodeDict["InsRtn " + (col + 1).ToString()];
                        continue;
                    }

                //Row 5 masters - order needs to be changed in IOspace. bus masters are coming after basic audiosources     
                if (row == 5)
                    if (col < 4)
                    {
                        // Row 5 columns 0 to 3 get bus masters; column 2 gives "BusMaster-3 3".
                        clone[row, col].GetComponent<PatchpointLogic>().IOnodePointer = IOspace2.IOnodeData.IOnodeDict["BusMaster-" + (col + 1).ToString() + " " + (col + 1).ToString()];
                        continue;
                    }

                if (row == 5)
                    if (col == 16 || col == 17)
                    {
                        // Paired columns share one node. The second column of each pair has
                        // LRindex 1, so the two points of the pair write the left and the right
                        // fields of that same node.
                        clone[row, col].GetComponent<PatchpointLogic>().IOnodePointer = IOspace2.IOnodeData.IOnodeDict["CueMaster-1 1"];
                        continue;
                    }

                if (row == 5)
                    if (col == 18 || col == 19)
                    {
                        clone[row, col].GetComponent<PatchpointLogic>().IOnodePointer = IOspace2.IOnodeData.IOnodeDict["CueMaster-2 2"];
                        continue;
                    }

                if (row == 5)
                    if (col >= 20)
                    {
                        // Column 20 gives "AuxMaster-1 1" and column 23 "AuxMaster-4 4".
                        clone[row, col].GetComponent<PatchpointLogic>().IOnodePointer = IOspace2.IOnodeData.IOnodeDict["AuxMaster-" + (col - 19).ToString() + " " + (col - 19).ToString()];
                        continue;
                    }

                //Row6 are basic StRtn's

                if (row == 6)
                    if (col == 16 || col == 17)
                    {
                        // Row 6 pairs columns 16/17, 18/19, 20/21 and 22/23 with four return
                        // nodes.
                        clone[row, col].GetComponent<PatchpointLogic>().IOnodePointer = IOspace2.IOnodeData.IOnodeDict["StRtn-1 1"];
                        continue;
                    }
                if (row == 6)
                    if (col == 18 || col == 19)
                    {
                        clone[row, col].GetComponent<PatchpointLogic>().IOnodePointer = IOspace2.IOnodeData.IOnodeDict["StRtn-2 2"];
                        continue;
                    }
                if (row == 6)
                    if (col == 20 || col == 21)
                    {
                        clone[row, col].GetComponent<PatchpointLogic>().IOnodePointer = IOspace2.IOnodeData.IOnodeDict["StRtn-3 3"];
                        continue;
                    }
                if (row == 6)
                    if (col == 22 || col == 23)
                    {
                        clone[row, col].GetComponent<PatchpointLogic>().IOnodePointer = IOspace2.IOnodeData.IOnodeDict["StRtn-4 4"];
                        continue;
                    }

                //Device Inputs & Outputs

                if (row == 7 || row == 8)
                    if (col == 0)
                    {
                        // Rows 7 and 8 share one device node per column, so the upper and lower
                        // points of a column route through the same node; which of them is the
                        // input depends on inOutArray.
                        clone[row, col].GetComponent<PatchpointLogic>().IOnodePointer = IOspace2.IOnodeData.IOnodeDict["Device LA2A_1 0"];
                        continue;
                    }

                if (row == 7 || row == 8)
                    if (col == 1)
                    {
                        clone[row, col].GetComponent<PatchpointLogic>().IOnodePointer = IOspace2.IOnodeData.IOnodeDict["Device LA2A_2 0"];
                        continue;
                    }


                if (row == 7 || row == 8)
                    if (col == 2)
                    {
                        clone[row, col].GetComponent<PatchpointLogic>().IOnodePointer = IOspace2.IOnodeData.IOnodeDict["Device LA3A_1 0"];
                        continue;
                    }


                if (row == 7 || row == 8)
                    if (col == 3)
                    {
                        clone[row, col].GetComponent<PatchpointLogic>().IOnodePointer = IOspace2.IOnodeData.IOnodeDict["Device LA3A_2 0"];
                        continue;
                    }




                if (row == 7 || row == 8)
                    if (col == 6)
                    {
                        clone[row, col].GetComponent<PatchpointLogic>().IOnodePointer = IOspace2.IOnodeData.IOnodeDict["Device TubeTech_1 0"];
                        continue;
                    }

                if (row == 7 || row == 8)
                    if (col == 7)
                    {
                        clone[row, col].GetComponent<PatchpointLogic>().IOnodePointer = IOspace2.IOnodeData.IOnodeDict["Device TubeTech_2 0"];
                        continue;
                    }







                // Besides binding the node, the second column of these pairs is marked right-hand
                // here. Connection code reads LRindex, so links made before this coroutine runs
                // see the value set by Start.
                if (row == 7 || row == 8)
                    if (col == 14 || col == 15)
                    {
                        if (col == 15)
                        {
                            clone[row, col].GetComponent<PatchpointLogic>().LRindex = 1;
                        }
                        clone[row, col].GetComponent<PatchpointLogic>().IOnodePointer = IOspace2.IOnodeData.IOnodeDict["Device SDelay-1 0"];
                        continue;
                    }


                if (row == 7 || row == 8)
                    if (col == 16 || col == 17)
                    {
                        if (col == 17)
                        {
                            clone[row, col].GetComponent<PatchpointLogic>().LRindex = 1;
                        }
                        clone[row, col].GetComponent<PatchpointLogic>().IOnodePointer = IOspace2.IOnodeData.IOnodeDict["Device SDelay-2 0"];
                        continue;
                    }






                if (row == 7 || row == 8)
                    if (col == 18 || col == 19)
                    {
                        if (col == 19)
                        {
                            clone[row, col].GetComponent<PatchpointLogic>().LRindex = 1;
                        }
                        clone[row, col].GetComponent<PatchpointLogic>().IOnodePointer = IOspace2.IOnodeData.IOnodeDict["Device Reverb_2 0"];
                        continue;
                    }


                if (row == 7 || row == 8)
                    if (col == 20 || col == 21)
                    {
                        if (col == 21)
                        {
                            clone[row, col].GetComponent<PatchpointLogic>().LRindex = 1;
                        }
                        clone[row, col].GetComponent<PatchpointLogic>().IOnodePointer = IOspace2.IOnodeData.IOnodeDict["Device Reverb_1 0"];
                        continue;
                    }

                if (row == 7 || row == 8)
                    if (col == 22 || col == 23)
                    {
                        if (col == 23)
                        {
                            clone[row, col].GetComponent<PatchpointLogic>().LRindex = 1;
                        }
                        clone[row, col].GetComponent<PatchpointLogic>().IOnodePointer = IOspace2.IOnodeData.IOnodeDict["Device Lmod-1 0"];
                        continue;
                    }






            }
        }
    }

    //move and resize whole panel when activated via pressing x
    public void PatchbaySelected(RaycastHit hit)
    {
        // Mouse path, called with the current raycast hit. Each call also snaps the panel onto
        // Pbay_Cover and calls pPointLiveEdit, so with editPpoints set every call rebuilds the
        // grid. The rest handles hover highlighting, then the press, drag and release steps of a
        // cable.
        transform.position = GameObject.Find("Pbay_Cover").transform.position;
        transform.rotation = GameObject.Find("Pbay_Cover").transform.rotation;
        transform.localScale = new Vector3(0.4865771f, 0.3571184f, 0.0008083651f);
        transform.Rotate(180, 0, 0);
        pPointLiveEdit();
        GameObject objectHit = hit.transform.gameObject;


        // Do something with the object that was hit by the raycast.

        if (hit.transform.gameObject.GetComponent<PatchpointLogic>())
        {
            // Create an enable a HighlightEffect on this gameObject when mouse is hovering it
            if (!objectHit.GetComponent<HighlightEffect>())
            {
                // At most one HighlightEffect is added by this code at a time: moving onto another
                // patchpoint destroys the previous effect before adding a new one, and leaving
                // patchpoints destroys it.
                if (objectHit != hoveredObj)
                {
                     // remove effect from previous gameObject
                    Destroy(highObj);
                }
                highObj = objectHit.AddComponent<HighlightEffect>();
                highObj.highlighted = true;
            }
            // Save new (current) highlighted gameObject
            hoveredObj = objectHit;
        }
        else
        {
            // Remove highlightEffect from previous gameObject
            Destroy(highObj);
        }  



        // The steps below run in this order within one call, so a press also draws the cable
        // straight away in the same call.
        if (objectHit != null)
        {
          
            // A left-button press on a tagged Patchpoint starts a drag.
            if (objectHit.tag == "Patchpoint" && Input.GetMouseButtonDown(0))
            {
                pinfo = objectHit;
                inputOrOutput = pinfo.GetComponent<PatchpointLogic>().inputOrOutput;
                ppNumber = pinfo.GetComponent<PatchpointLogic>().ppNumber;
                pinfo.GetComponent<PatchpointLogic>().isSelected = true;
                inputOrOutput2 = inputOrOutput;
                isDragging = true;
                Debug.Log("Patchpoint Number: " + ppNumber + " " + inputOrOutput);
                // Free point: a new cable starts here. The point is marked connected at once so it
                // counts as taken while dragging; the release code clears the mark again if no
                // link forms.
                if (pinfo.GetComponent<PatchpointLogic>().hasConnection == false)
                {
                    hadConnection = false;
                    pinfo.GetComponent<PatchpointLogic>().hasConnection = true;
                    pcable = Instantiate(PatchCable, hit.transform.position, Quaternion.identity);
                    pcable.name = "Patch Cable";
                    //transform P1 as starting point for pcable - line renderer
                    
                    pcable.transform.parent = connectionParent.transform;
                    // DrawCable replaces all line positions later in this same call, since
                    // isDragging is now true.
                    pcable.GetComponent<LineRenderer>().SetPosition(0, hit.transform.TransformPoint(hit.transform.localPosition + chordZoffset));
                    //includes cable controller function
                    pcable.GetComponent<LineRenderer>().startColor = nextColor;
                    pcable.GetComponent<LineRenderer>().endColor = nextColor;
                    randomColor = Random.Range(1, 5);
                    switch (randomColor)
                    {
                        case 1:
                            nextColor = Color.green;
                            break;
                        case 2:
                            nextColor = Color.blue;
                            break;
                        case 3:
                            nextColor = Color.red;
                            break;
                        case 4:
                            nextColor = Color.yellow;
                            break;
                    }
                    // Both ends start on the pressed point plus ppZoffset, turned 90 degrees about
                    // X and parented to the cable, so destroying the cable removes them too.
                    ChordEnd1 = Instantiate(ChordEnd, hit.transform.position + ppZoffset, transform.rotation);
                    ChordEnd1.transform.Rotate(90, 0, 0);
                    ChordEnd1.transform.localScale = new Vector3(chordEndScale, chordEndScale, chordEndScale);
                    ChordEnd1.transform.parent = pcable.transform;
                    ChordEnd1.name = "Chord1 >> " + objectHit.name;
                    ChordEnd2 = Instantiate(ChordEnd, hit.transform.position + ppZoffset, transform.rotation);
                    ChordEnd2.transform.Rotate(90, 0, 0);
                    ChordEnd2.transform.localScale = new Vector3(chordEndScale, chordEndScale, chordEndScale);
                    ChordEnd2.transform.parent = pcable.transform;
                    ChordEnd2.name = "Chord2 >> pending...";
                }
                else
                {
                    //this is for replacing patch cable / reconnecting it back to another ppoint && detaching a connected ppoint
                    hadConnection = true;
                    // Connected point: the existing cable is picked up by this end. The clicked
                    // point becomes pinfo2 and is freed; its partner becomes pinfo and stays as
                    // anchor. This needs connectedPP, cordEnd and cableParent set, which only the
                    // commit paths do.
                    pinfo2 = pinfo;
                    pinfo2.GetComponent<PatchpointLogic>().hasConnection = false;
                    GameObject tempPoint = pinfo.GetComponent<PatchpointLogic>().connectedPP;
                    pinfo = tempPoint;
                    inputOrOutput = pinfo.GetComponent<PatchpointLogic>().inputOrOutput;
                    ChordEnd1 = tempPoint.GetComponent<PatchpointLogic>().cordEnd;
                    // The clicked point's cord end becomes ChordEnd2, so that end follows the
                    // pointer.
                    ChordEnd2 = pinfo2.GetComponent<PatchpointLogic>().cordEnd;
                    pcable = pinfo2.GetComponent<PatchpointLogic>().cableParent;
                    pcable.GetComponent<LineRenderer>().SetPosition(0, tempPoint.transform.TransformPoint(tempPoint.transform.localPosition + chordZoffset));

                    tempPoint = null;
                    pinfo.GetComponent<PatchpointLogic>().connectedPP = null;

                    //reset audiosources index back to 0
                    GameObject tempptr;
                    // Undoes routing on the side whose flag is true, the same side the commit
                    // wrote: the partner when its flag is true, otherwise the clicked point.
                    if (inputOrOutput)
                    {
                        tempptr = pinfo;
                    }
                    else
                    {
                        tempptr = pinfo2;
                    }
                    
                        //reset if statement
                        if (tempptr.GetComponent<PatchpointLogic>().IOnodePointer != null)
                        {
                        //regular patchpoints ***
                        if (tempptr.GetComponent<PatchpointLogic>().LRindex == 0)
                            {
                                // LRindex picks the field pair to clear, mirroring the commit: 0
                                // clears index and IOindexL, 1 clears index2 and IOindexR.
                                tempptr.GetComponent<PatchpointLogic>().IOnodePointer.index = 0;
                                tempptr.GetComponent<PatchpointLogic>().IOnodePointer.IOindexL = 0;
                            }
                               

                        //regular patchpoints / reset L/R index to 0

                        //L/R patchpoints
                        if (tempptr.GetComponent<PatchpointLogic>().LRindex == 1)
                            {
                                tempptr.GetComponent<PatchpointLogic>().IOnodePointer.index2 = 0;
                                tempptr.GetComponent<PatchpointLogic>().IOnodePointer.IOindexR = 0;
                            }
                        }

                    //remove the node
                    connectionList.Remove(tempptr);
                }
            }
            // While dragging, each call redraws the curve from the current end positions, then
            // moves ChordEnd2 to the hit point, so the curve is drawn from the end positions of
            // the previous call.
            if (isDragging && pinfo != null)
            {
                DrawCable(pcable, ChordEnd1.transform, ChordEnd2.transform);
                ChordEnd2.transform.position = hit.point + ppZoffset;
                //input or output variable switched here .and reconnected to logic below
                if (Input.GetMouseButtonUp(0))
                {
                    // A release ends the drag whatever lies under the pointer.
                    isDragging = false;
                    pinfo.GetComponent<PatchpointLogic>().isSelected = false;
                    // After a pickup, the unplugged point's link to its old partner is dropped
                    // before the drop target is checked.
                    if (pinfo2 != null)
                    {
                        pinfo2.GetComponent<PatchpointLogic>().connectedPP = null;
                        pinfo2.GetComponent<PatchpointLogic>().isSelected = false;
                    }

                    // The drop only links when the ray ends on a Patchpoint.
                    if (hit.transform.gameObject.tag == "Patchpoint")
                    {
                        // pinfo2 now means the drop target.
                        pinfo2 = hit.transform.gameObject;
                        inputOrOutput2 = pinfo2.GetComponent<PatchpointLogic>().inputOrOutput;
                        if (pinfo2.GetComponent<PatchpointLogic>().hasConnection == false)
                        {
                            // Both ends have the same flag: the cable is discarded and the anchor
                            // freed. For a picked-up cable this leaves both old points unlinked.
                            if (inputOrOutput == inputOrOutput2)
                            {
                                Destroy(ChordEnd1);
                                Destroy(ChordEnd2);
                                Destroy(pcable);
                                pinfo.GetComponent<PatchpointLogic>().hasConnection = false;   // a new cable marked it too
                                pinfo.GetComponent<PatchpointLogic>().isSelected = false;
                                pinfo2.GetComponent<PatchpointLogic>().isSelected = false;
                                //debug temp because assuming that pPoint1 is input or output not input & output
                            }
                            else
                            {
                                // Commit: both points get their cord end, the shared cable and
                                // each other as connectedPP, and the target is marked connected;
                                // the anchor already was.
                                if (hadConnection)
                                {
                                    Debug.Log("Replaced");
                                }
                                else
                                {
                                    Debug.Log("Connection Made");
                                }
                                pinfo.GetComponent<PatchpointLogic>().cordEnd = ChordEnd1;
                                pinfo2.GetComponent<PatchpointLogic>().cordEnd = ChordEnd2;
                                pinfo.GetComponent<PatchpointLogic>().cableParent = pcable;
                                pinfo2.GetComponent<PatchpointLogic>().cableParent = pcable;
                                pinfo.GetComponent<PatchpointLogic>().connectedPP = pinfo2;
                                pinfo2.GetComponent<PatchpointLogic>().connectedPP = pinfo;
                                pinfo2.GetComponent<PatchpointLogic>().hasConnection = true;
                                //correcting chordEnd variables
                                ChordEnd2.transform.position = pinfo2.transform.position + ppZoffset;
                                ChordEnd2.name = "Chord2 >> " + pinfo2.name;
                                DrawCable(pcable, ChordEnd1.transform, ChordEnd2.transform);
                                pinfo2.GetComponent<PatchpointLogic>().isSelected = false;
                                pinfo.GetComponent<PatchpointLogic>().isSelected = false;


                                // Routing is written on the side whose flag is true (tempPpoint),
                                // fed from the other side's node (currentSource); tempPlogic is
                                // that other side.
                                GameObject tempPpoint = null;
                                PatchpointLogic tempPlogic = null;
                                IOspace2.IOnode currentSource = null;
                                IOspace2.IOnode tempnode = null;
                                //signal routing is only applied for subscribed users
                                bool isSubscribed = true;
                                // Nodes are read only when LicenseManager.Instance.isSubscribed;
                                // otherwise both stay null, no index is written, yet the link
                                // still exists and is listed.
                                if (!LicenseManager.Instance.isSubscribed)
                                {
                                    isSubscribed = false;
                                }
                                //Confirming / setting the pPoint that is the input to pPoint that is the output
                                if (inputOrOutput)
                                {
                                   tempPpoint = pinfo;
                                   tempPlogic = pinfo2.GetComponent<PatchpointLogic>();
                                   if (isSubscribed)
                                   {
                                       currentSource = pinfo2.GetComponent<PatchpointLogic>().IOnodePointer; //For Console Blocks
                                       tempnode = pinfo.GetComponent<PatchpointLogic>().IOnodePointer;
                                   }
                                }                                        
                                else
                                {
                                    tempPpoint = pinfo2;
                                   tempPlogic = pinfo.GetComponent<PatchpointLogic>();
                                   if (isSubscribed)
                                   {
                                       currentSource = pinfo.GetComponent<PatchpointLogic>().IOnodePointer; //For Console Blocks
                                       tempnode = pinfo2.GetComponent<PatchpointLogic>().IOnodePointer;
                                   }
                                }
                                   
                                //regular patchpoints - updated or original
                                //because when L/R patchpoints and ppoint in column 15 /19 - should be connected by dragging from out to In-  (which is a behavior change)                      
                        
                                if (currentSource != null && tempnode != null)
                                {
                                    //if the patchpoint is basic
                                    if (tempPpoint.GetComponent<PatchpointLogic>().LRindex == 0)
                                    {
                                        // LRindex 0 on the written side: its node's index takes
                                        // the index GetIOindex gives for the source, and IOindexL
                                        // records the source point's LRindex as 0 or 1.
                                        tempPpoint.GetComponent<PatchpointLogic>().IOnodePointer.index = IOspace2.IOnodeData.GetIOindex(currentSource);
                                        //if the input patchpoint is left type                                         
                                        if (tempPlogic.LRindex == 0)
                                            {
                                                tempPpoint.GetComponent<PatchpointLogic>().IOnodePointer.IOindexL = 0;
                                            }
                                        else //if the input patchpoint is right type
                                            {
                                                tempPpoint.GetComponent<PatchpointLogic>().IOnodePointer.IOindexL = 1;
                                            }
                                        
                                    }

                                    //if the patchpoint is L/R type
                                    if (tempPpoint.GetComponent<PatchpointLogic>().LRindex == 1)
                                    {
                                        // LRindex 1 on the written side: the same values go into
                                        // index2 and IOindexR instead.
                                        tempPpoint.GetComponent<PatchpointLogic>().IOnodePointer.index2 = IOspace2.IOnodeData.GetIOindex(currentSource);
                                        if (tempPlogic.LRindex == 0)
                                        {
                                            tempPpoint.GetComponent<PatchpointLogic>().IOnodePointer.IOindexR = 0;
                                        }
                                        else //if the input patchpoint is right type
                                        {
                                            tempPpoint.GetComponent<PatchpointLogic>().IOnodePointer.IOindexR = 1;
                                        }
                                    }
                                }                                    


                                // Added even when no node was written, so the list holds one entry
                                // per visible cable.
                                connectionList.Add(tempPpoint);


                            }
                        }
                        else
                        {
                            //delete the middle cable piece & unselect objects
                            Destroy(ChordEnd1);
                            // Target already in use: the cable is discarded and the anchor freed.
                            // Dropping a new cable back on its own start point ends here, because
                            // that point was marked connected at the press.
                            Destroy(ChordEnd2);
                            Destroy(pcable);
                            pinfo.GetComponent<PatchpointLogic>().isSelected = false;
                            pinfo.GetComponent<PatchpointLogic>().hasConnection = false;
                            pinfo.GetComponent<PatchpointLogic>().connectedPP = null;
                            pinfo2.GetComponent<PatchpointLogic>().isSelected = false;
                        }
                    }
                    else
                    {
                        //delete the middle cable piece & unselect object
                        Destroy(ChordEnd1);
                        // Released off any patchpoint: the cable is removed; after a pickup this
                        // unplugs both old ends.
                        Destroy(ChordEnd2);
                        Destroy(pcable);
                        pinfo.GetComponent<PatchpointLogic>().isSelected = false;
                        pinfo.GetComponent<PatchpointLogic>().hasConnection = false;
                        pinfo.GetComponent<PatchpointLogic>().connectedPP = null;
                    }
                    //temp preventive step
                    pinfo.GetComponent<PatchpointLogic>().isSelected = false;
                    //nullify refs to prevent controller actions post-dragging
                    pinfo = null;
                    pinfo2 = null;
                    // hadConnection only affects the log message above, so it is reset here for
                    // the next drag.
                    hadConnection = false; //only reset if replacePatchCable workflow
                    connectionListNeedsUpdate = true;
                }
            }
        }
    }



        //draw the cable as a beizer curve between the 2 handle selections - assign to a gameobject and from a pcable prefab 
    void DrawCable(GameObject cableParent, Transform p1, Transform p2)
    {
        // Draws the cable as one cubic Bezier curve through the two ends. Child 0 of each end is
        // an endpoint and child 1 a handle, giving control points p1.child0, p1.child1, p2.child1,
        // p2.child0. With numPoints 40, i = 20 gives t = 0.5, the curve's middle.
        Vector3[] positions = new Vector3[numPoints + 1];

        // The point count matches the array so SetPositions fills the whole line.
        cableParent.GetComponent<LineRenderer>().positionCount = (numPoints + 1);
        for (int i = 0; i <= numPoints; i++)
        {
            float t = (float)i / numPoints;
            positions[i] = CaculateCubicBezierPoint(t, p1.GetChild(0).position, p1.GetChild(1).position, p2.GetChild(1).position, p2.GetChild(0).position);

        }
        cableParent.GetComponent<LineRenderer>().SetPositions(positions);
    }

    /// <summary>
    /// Cubic Bezier in Bernstein form: (1-t)^3 p0 + 3(1-t)^2 t p1 + 3(1-t) t^2 p2 + t^3 p3. At t =
    /// 0 it returns p0, at t = 1 p3; at t = 0.5 the weights are 0.125, 0.375, 0.375, 0.125.
    /// </summary>
    Vector3 CaculateCubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        float u = 1 - t;
        float t2 = t * t;
        float u2 = u * u;
        float u3 = u2 * u;
        float t3 = t2 * t;


        Vector3 result = (u3) * p0 + (3 * u2 * t) * p1;
        result += (3 * u * t2) * p2;
        result += (t3) * p3;


        return result;
    }

    /// <summary>
    /// Every three seconds while playing, compares row 0 and row 1 in columns 0 to 11. If neither
    /// is linked and row 1 has a node, row 0's node index follows row 1's node; if only row 1 is
    /// linked, row 0's index goes to 0. A linked row 0 is left alone. This needs at least 2 rows
    /// and 12 columns.
    /// </summary>
    IEnumerator NormalizeCheck()
    {
        while (Application.isPlaying)
        {
            yield return new WaitForSeconds(3.0f);
            
            for (int i = 0; i < 12; i++)
            {
                PatchpointLogic logic1 = clone[0, i].GetComponent<PatchpointLogic>();
                PatchpointLogic logic2 = clone[1, i].GetComponent<PatchpointLogic>();
                if (logic1.hasConnection == false && logic2.hasConnection == false && logic2.IOnodePointer != null)
                {
                    // Row 0's node is used without a check, so row 0 must already be bound;
                    // RefreshIOnodes does that after one second, before the first three-second
                    // check.
                    logic1.IOnodePointer.index = IOspace2.IOnodeData.GetIOindex(logic2.IOnodePointer);
                }
                else if (logic1.hasConnection == false && logic2.hasConnection == true && logic2.IOnodePointer != null)
                {
                    logic1.IOnodePointer.index = 0;
                }
            }          
         }
     }


    /// <summary>
    /// Controller counterpart of the mouse path, called each frame with the object under the
    /// controller and the current trigger state. A press counts only while not dragging, so holding
    /// the trigger does not restart the drag; the free end follows controllerObj, and a call with
    /// TriggerPressed false is the release. Unlike the mouse path, it has no subscription check and
    /// removes a list entry only when the unplugged side has a node.
    /// </summary>
    public void PatchCableController(GameObject controllerObj, GameObject hit, bool TriggerPressed)
    {
        // hit is read before anything else, so it must be non-null on every call.
        if (hit.tag == "Patchpoint" & TriggerPressed == true && isDragging == false)
        {
            pinfo = hit;
            inputOrOutput = pinfo.GetComponent<PatchpointLogic>().inputOrOutput;
            ppNumber = pinfo.GetComponent<PatchpointLogic>().ppNumber;  //should be same as pPointLogic or pinfo scripts 
            pinfo.GetComponent<PatchpointLogic>().isSelected = true;
            inputOrOutput2 = inputOrOutput;
            isDragging = true;
            Debug.Log("Patchpoint Number: " + ppNumber + " " + inputOrOutput);
            // Free point: new cable with the colour rolled last time, and two ends parented under
            // it, as in the mouse path.
            if (pinfo.GetComponent<PatchpointLogic>().hasConnection == false)
            {
                hadConnection = false;
                pinfo.GetComponent<PatchpointLogic>().hasConnection = true;
                pcable = Instantiate(PatchCable, hit.transform.position, Quaternion.identity);
                pcable.name = "Patch Cable";
                //transform P1 as starting point for pcable - line renderer
                pcable.transform.parent = connectionParent.transform;
                pcable.GetComponent<LineRenderer>().SetPosition(0, hit.transform.TransformPoint(hit.transform.localPosition + chordZoffset));
                //includes cable controller function
                pcable.GetComponent<LineRenderer>().SetColors(nextColor, nextColor);
                randomColor = Random.Range(1, 5);
                switch (randomColor)
                {
                    case 1:
                        nextColor = Color.green;
                        break;
                    case 2:
                        nextColor = Color.blue;
                        break;
                    case 3:
                        nextColor = Color.red;
                        break;
                    case 4:
                        nextColor = Color.yellow;
                        break;
                }
                ChordEnd1 = Instantiate(ChordEnd, hit.transform.position + ppZoffset, transform.rotation);
                ChordEnd1.transform.Rotate(90, 0, 0);
                ChordEnd1.transform.localScale = new Vector3(chordEndScale, chordEndScale, chordEndScale);
                ChordEnd1.transform.parent = pcable.transform;
                ChordEnd1.name = "Chord1 >> " + pinfo.name;
                ChordEnd2 = Instantiate(ChordEnd, hit.transform.position + ppZoffset, transform.rotation);
                ChordEnd2.transform.Rotate(90, 0, 0);
                ChordEnd2.transform.localScale = new Vector3(chordEndScale, chordEndScale, chordEndScale);
                ChordEnd2.transform.parent = pcable.transform;
                ChordEnd2.name = "Chord2 >> pending...";
            }
            else
            {
                //this is for replacing patch cable / reconnecting it back to another ppoint && detaching a connected ppoint
                hadConnection = true;
                // Connected point: the clicked end is unplugged and follows the controller while
                // its partner stays as anchor.
                pinfo2 = pinfo;
                pinfo2.GetComponent<PatchpointLogic>().hasConnection = false;
                GameObject tempPoint = pinfo.GetComponent<PatchpointLogic>().connectedPP;
                pinfo = tempPoint;
                inputOrOutput = pinfo.GetComponent<PatchpointLogic>().inputOrOutput;
                ChordEnd1 = tempPoint.GetComponent<PatchpointLogic>().cordEnd;
                ChordEnd2 = pinfo2.GetComponent<PatchpointLogic>().cordEnd;
                pcable = pinfo2.GetComponent<PatchpointLogic>().cableParent;
                pcable.GetComponent<LineRenderer>().SetPosition(0, tempPoint.transform.TransformPoint(tempPoint.transform.localPosition + chordZoffset));

                tempPoint = null;
                pinfo.GetComponent<PatchpointLogic>().connectedPP = null;

                //reset audiosources index back to 0
                GameObject tempptr;
                // The side whose flag is true had its node written at commit; that side's fields
                // are cleared here.
                if (inputOrOutput)
                {
                    tempptr = pinfo;
                }
                else
                {
                    tempptr = pinfo2;
                }

                //reset if statement
                if (tempptr != null && tempptr.GetComponent<PatchpointLogic>().IOnodePointer != null)
                {
                    //regular patchpoints ***
                    if (tempptr.GetComponent<PatchpointLogic>().LRindex == 0)
                    {
                        tempptr.GetComponent<PatchpointLogic>().IOnodePointer.index = 0;
                        tempptr.GetComponent<PatchpointLogic>().IOnodePointer.IOindexL = 0;
                    }


                    //regular patchpoints / reset L/R index to 0

                    //L/R patchpoints
                    if (tempptr.GetComponent<PatchpointLogic>().LRindex == 1)
                    {
                        tempptr.GetComponent<PatchpointLogic>().IOnodePointer.index2 = 0;
                        tempptr.GetComponent<PatchpointLogic>().IOnodePointer.IOindexR = 0;
                    }

                    //remove the node
                    connectionList.Remove(tempptr);
                }
            }
        }

        // Redraws from the current ends, then moves the free end to the controller plus ppZoffset.
        if (isDragging && pinfo != null)
        {
            DrawCable(pcable, ChordEnd1.transform, ChordEnd2.transform);
            ChordEnd2.transform.position = controllerObj.transform.position + ppZoffset;
            //input or output variable switched here .and reconnected to logic below
            if (TriggerPressed == false)
            {
                isDragging = false;
                pinfo.GetComponent<PatchpointLogic>().isSelected = false;
                if (pinfo2 != null)
                {
                    pinfo2.GetComponent<PatchpointLogic>().connectedPP = null;
                    pinfo2.GetComponent<PatchpointLogic>().isSelected = false;
                }

                if (hit.tag == "Patchpoint")
                {
                    pinfo2 = hit;
                    inputOrOutput2 = pinfo2.GetComponent<PatchpointLogic>().inputOrOutput;
                    if (pinfo2.GetComponent<PatchpointLogic>().hasConnection == false)
                    {
                        // Equal flags on both ends: cable discarded and anchor freed.
                        if (inputOrOutput == inputOrOutput2)
                        {
                            Destroy(ChordEnd1);
                            Destroy(ChordEnd2);
                            Destroy(pcable);
                            pinfo.GetComponent<PatchpointLogic>().hasConnection = false;   // a new cable marked it too
                            pinfo.GetComponent<PatchpointLogic>().isSelected = false;
                            pinfo2.GetComponent<PatchpointLogic>().isSelected = false;
                            //debug temp because assuming that pPoint1 is input or output not input & output
                        }
                        else
                        {
                            if (hadConnection)
                            {
                                Debug.Log("Replaced");
                            }
                            else
                            {
                                Debug.Log("Connection Made");
                            }
                            // Commit: both points are linked through the shared cable and their
                            // cord ends.
                            pinfo.GetComponent<PatchpointLogic>().cordEnd = ChordEnd1;
                            pinfo2.GetComponent<PatchpointLogic>().cordEnd = ChordEnd2;
                            pinfo.GetComponent<PatchpointLogic>().cableParent = pcable;
                            pinfo2.GetComponent<PatchpointLogic>().cableParent = pcable;
                            pinfo.GetComponent<PatchpointLogic>().connectedPP = pinfo2;
                            pinfo2.GetComponent<PatchpointLogic>().connectedPP = pinfo;
                            pinfo2.GetComponent<PatchpointLogic>().hasConnection = true;
                            //correcting chordEnd variables
                            ChordEnd2.transform.position = pinfo2.transform.position + ppZoffset;
                            ChordEnd2.name = "Chord2 >> " + pinfo2.name;
                            DrawCable(pcable, ChordEnd1.transform, ChordEnd2.transform);
                            pinfo2.GetComponent<PatchpointLogic>().isSelected = false;
                            pinfo.GetComponent<PatchpointLogic>().isSelected = false;


                            //Confirming / setting the pPoint that is the input to pPoint that is the output
                            GameObject tempPpoint;
                            PatchpointLogic tempPlogic;
                            IOspace2.IOnode currentSource;
                            // Routing target is the flagged side; currentSource is the other
                            // side's node.
                            if (inputOrOutput)
                            {
                                tempPpoint = pinfo;
                                tempPlogic = pinfo2.GetComponent<PatchpointLogic>();
                                currentSource = pinfo2.GetComponent<PatchpointLogic>().IOnodePointer; //For Console Blocks
                            }
                            else
                            {
                                tempPpoint = pinfo2;
                                tempPlogic = pinfo.GetComponent<PatchpointLogic>();
                                currentSource = pinfo.GetComponent<PatchpointLogic>().IOnodePointer; //For Console Blocks
                            }

                            //if the patchpoint is basic ***
                            if (currentSource != null && tempPlogic != null && tempPpoint.GetComponent<PatchpointLogic>().IOnodePointer != null)
                            {
                                if (tempPpoint.GetComponent<PatchpointLogic>().LRindex == 0)
                                {
                                    tempPpoint.GetComponent<PatchpointLogic>().IOnodePointer.index = IOspace2.IOnodeData.GetIOindex(currentSource);
                                    //because when L/R patchpoints and ppoint in column 15 /19 - should be connected by dragging from out to In-  (which is a behavior change)                      
                                    if (tempPlogic.LRindex == 0)
                                        tempPpoint.GetComponent<PatchpointLogic>().IOnodePointer.IOindexL = 0;
                                    else
                                        tempPpoint.GetComponent<PatchpointLogic>().IOnodePointer.IOindexL = 1;
                                }

                                //if the patchpoint is L/R type
                                if (tempPpoint.GetComponent<PatchpointLogic>().LRindex == 1)
                                {
                                    tempPpoint.GetComponent<PatchpointLogic>().IOnodePointer.index2 = IOspace2.IOnodeData.GetIOindex(currentSource);
                                    //because when L/R patchpoints and ppoint in column 15 /19 - should be connected by dragging from out to In-  (which is a behavior change)                      
                                    if (tempPlogic.LRindex == 0)
                                        tempPpoint.GetComponent<PatchpointLogic>().IOnodePointer.IOindexR = 0;
                                    else
                                        tempPpoint.GetComponent<PatchpointLogic>().IOnodePointer.IOindexR = 1;
                                }
                            }                                
                            

                            // The flagged side is listed, matching the mouse path.
                            connectionList.Add(tempPpoint);


                        }
                    }
                    else
                    {
                        //delete the middle cable piece & unselect objects
                        Destroy(ChordEnd1);
                        // Target already in use: cable discarded and anchor freed.
                        Destroy(ChordEnd2);
                        Destroy(pcable);
                        pinfo.GetComponent<PatchpointLogic>().isSelected = false;
                        pinfo.GetComponent<PatchpointLogic>().hasConnection = false;
                        pinfo.GetComponent<PatchpointLogic>().connectedPP = null;
                        pinfo2.GetComponent<PatchpointLogic>().isSelected = false;
                    }
                }
                else
                {
                    //delete the middle cable piece & unselect object
                    Destroy(ChordEnd1);
                    // Released off any patchpoint: cable removed and anchor freed.
                    Destroy(ChordEnd2);
                    Destroy(pcable);
                    pinfo.GetComponent<PatchpointLogic>().isSelected = false;
                    pinfo.GetComponent<PatchpointLogic>().hasConnection = false;
                    pinfo.GetComponent<PatchpointLogic>().connectedPP = null;
                }
                //temp preventive step
                pinfo.GetComponent<PatchpointLogic>().isSelected = false;
                //nullify refs to prevent controller actions post-dragging
                pinfo = null;
                // Clearing the drag fields stops later calls from acting on this cable.
                pinfo2 = null;
                hadConnection = false; //only reset if replacePatchCable workflow
                connectionListNeedsUpdate = true;
            }
        }
    }

    /// <summary>
    /// Links two points without dragging, only when neither is already connected. The cable is
    /// built and both points are linked as in a drag commit, but the line gets just positions 0 and
    /// 1 set directly rather than a DrawCable curve.
    /// </summary>
    public void PatchpointConnect(GameObject pPoint1, GameObject pPoint2)
    {
        if ((!pPoint1.GetComponent<PatchpointLogic>().hasConnection) && (!pPoint2.GetComponent<PatchpointLogic>().hasConnection) )
        {
            pcable = Instantiate(PatchCable, pPoint1.transform.position, transform.rotation);
            pcable.name = "Patch Cable";

            // Parented under the object found by the name "Connections", the container that Start
            // creates.
            pcable.transform.parent = GameObject.Find("Connections").transform;
            //Handle pPoint1 as starting point for pcable - line renderer
            pcable.GetComponent<LineRenderer>().SetPosition(0, pPoint1.transform.TransformPoint(pPoint1.transform.localPosition + chordZoffset));
            //Handle pPoint2 as final point for pcable - line renderer
            pcable.GetComponent<LineRenderer>().SetPosition(1, pPoint2.transform.TransformPoint(pPoint2.transform.localPosition + chordZoffset));

            //includes cable controller function
            pcable.GetComponent<LineRenderer>().SetColors(nextColor, nextColor);
            // Same colour rotation as the drag paths.
            randomColor = Random.Range(1, 5);
            switch (randomColor)
            {
                case 1:
                    nextColor = Color.green;
                    break;
                case 2:
                    nextColor = Color.blue;
                    break;
                case 3:
                    nextColor = Color.red;
                    break;
                case 4:
                    nextColor = Color.yellow;
                    break;
            }
            ChordEnd1 = Instantiate(ChordEnd, pPoint1.transform.position + ppZoffset, transform.rotation);
            ChordEnd1.transform.Rotate(90, 0, 0);
            ChordEnd1.transform.localScale = new Vector3(chordEndScale, chordEndScale, chordEndScale);
            ChordEnd1.name = "Chord1 >> " + pPoint1.name;
            ChordEnd1.transform.parent = pcable.transform;
            ChordEnd2 = Instantiate(ChordEnd, pPoint2.transform.position + ppZoffset, transform.rotation);
            ChordEnd2.transform.localScale = new Vector3(chordEndScale, chordEndScale, chordEndScale);
            ChordEnd2.transform.Rotate(90, 0, 0);
            ChordEnd2.name = "Chord2 >> " + pPoint2.name;
            ChordEnd2.transform.parent = pcable.transform;


            //Confirm both pPoints are actually connected
            pPoint1.gameObject.GetComponent<PatchpointLogic>().cordEnd = ChordEnd1;
            pPoint2.gameObject.GetComponent<PatchpointLogic>().cordEnd = ChordEnd2;
            pPoint1.gameObject.GetComponent<PatchpointLogic>().cableParent = pcable;
            pPoint2.gameObject.GetComponent<PatchpointLogic>().cableParent = pcable;
            pPoint1.gameObject.GetComponent<PatchpointLogic>().connectedPP = pPoint2.gameObject;
            pPoint2.gameObject.GetComponent<PatchpointLogic>().connectedPP = pPoint1.gameObject;
            pPoint1.gameObject.GetComponent<PatchpointLogic>().hasConnection = true;
            pPoint2.gameObject.GetComponent<PatchpointLogic>().hasConnection = true;


            //------- check connection backend

            //Hacky way to bypass pPoint1 being the input and pPoint2 being the output
            GameObject tempPpoint;
            PatchpointLogic tempPlogic;
            IOspace2.IOnode currentInput;
            IOspace2.IOnode currentOutput;
            //Confirming / setting the pPoint that is the input to pPoint that is the output
            if (pPoint1.GetComponent<PatchpointLogic>().inputOrOutput)
            {
                tempPpoint = pPoint1;
                tempPlogic = pPoint2.GetComponent<PatchpointLogic>();
               currentInput = pPoint2.GetComponent<PatchpointLogic>().IOnodePointer; //For Console Blocks
                currentOutput = pPoint1.GetComponent<PatchpointLogic>().IOnodePointer;
            }
            else
            {
                tempPpoint = pPoint2;
                tempPlogic = pPoint1.GetComponent<PatchpointLogic>();
                currentInput = pPoint1.GetComponent<PatchpointLogic>().IOnodePointer; //For Console Blocks
                currentOutput = pPoint2.GetComponent<PatchpointLogic>().IOnodePointer;
            }
            
            //if the patchpoint is basic ***
            if (currentInput != null && currentOutput != null)
            {
                // Field pair chosen by the written side's LRindex, with the source side's LRindex
                // stored as 0 or 1, as in the drag commit.
                if (tempPpoint.GetComponent<PatchpointLogic>().LRindex == 0)
                {
                    tempPpoint.GetComponent<PatchpointLogic>().IOnodePointer.index = IOspace2.IOnodeData.GetIOindex(currentInput);
                    //if the input patchpoint is left type
                    if (tempPlogic.LRindex == 0)
                    {
                        tempPpoint.GetComponent<PatchpointLogic>().IOnodePointer.IOindexL = 0;
                    }
                    else //if the input patchpoint is right type
                    {
                        tempPpoint.GetComponent<PatchpointLogic>().IOnodePointer.IOindexL = 1;
                    }

                }

                //if the patchpoint is L/R type
                if (tempPpoint.GetComponent<PatchpointLogic>().LRindex == 1)
                {
                    tempPpoint.GetComponent<PatchpointLogic>().IOnodePointer.index2 = IOspace2.IOnodeData.GetIOindex(currentInput);
                    if (tempPlogic.LRindex == 0) //if the input patchpoint is left type
                    {
                        tempPpoint.GetComponent<PatchpointLogic>().IOnodePointer.IOindexR = 0;
                    }
                    else //if the input patchpoint is right type
                    {
                        tempPpoint.GetComponent<PatchpointLogic>().IOnodePointer.IOindexR = 1;
                    }
                }
                
            }
           

            connectionListNeedsUpdate = true;
            // Lists the same side that was written, so a later unplug or ClearPatchbay undoes the
            // matching entry.
            if (pPoint1.gameObject.GetComponent<PatchpointLogic>().inputOrOutput)
            {
                connectionList.Add(pPoint1.gameObject); //unsure why connection list is being assigned the Input always, but this works
            }
            else
            {
            connectionList.Add(pPoint2.gameObject);
            }
        }
    }

    /// <summary>
    /// Removes every link: empties connectionList, destroys each point's cable and cord end, clears
    /// its link fields, and resets routing only on points whose flag is true, the side every
    /// connect path writes.
    /// </summary>
    public void ClearPatchbay()
    {
        connectionList.Clear();
        Component[] pPointHolders = gameObject.GetComponentsInChildren(typeof(PatchpointLogic));
        foreach (PatchpointLogic pPointLog in pPointHolders)
        {
            // A cable is referenced by both of its points, so each cable is reached twice in this
            // loop.
            Destroy(pPointLog.cableParent);
            Destroy(pPointLog.cordEnd);
            pPointLog.cordEnd = null;
            pPointLog.cableParent = null;
            pPointLog.connectedPP = null;
            pPointLog.hasConnection = false;
            //reset audiosources index back to 0
            if (pPointLog.IOnodePointer != null && pPointLog.inputOrOutput)
            {
                //if regular patchpoints ***
                if (pPointLog.LRindex == 0)
                {                        
                    pPointLog.IOnodePointer.index = 0; //RESET                       
                    pPointLog.IOnodePointer.IOindexL = 0;
                }

                //L/R patchpoints
                if (pPointLog.LRindex == 1)
                {
                    pPointLog.IOnodePointer.index2 = 0;
                    pPointLog.IOnodePointer.IOindexR = 0;
                }
            }
        }
    }

    /// <summary>
    /// Debug overlay shown only when guiOn is set: a connection count, an optional list of links,
    /// and buttons for a chosen link, a random link and clearing all links.
    /// </summary>
    void OnGUI()
    {
        if (guiOn == true)
        {
            Rect labelingGrid = new Rect(Screen.width - 600, Screen.height - 26, 200, 20);
            GUI.Label(labelingGrid, "Connection Count: " + connectionList.Count);


            // The list needs showConList as well as at least one entry.
            if (connectionList.Count > 0 && showConList)
            {
                for (int i = 0; i < connectionList.Count; i++)
                {
                    if (connectionListNeedsUpdate)
                    {
                        if (i <= connectionList.Count)
                        {
                            connectionListNeedsUpdate = false;
                        }
                    }
                    GameObject tempObj = connectionList[i];
                    // Labels step down 20 pixels per entry from Screen.height + labelspace; with a
                    // height of 1080 and labelspace -300, entry 0 sits at 780 and entry 1 at 800.
                    Rect labelGrid2 = new Rect(10, Screen.height + labelspace - i * -20, 600, 20);
                    // Reads connectedPP of each entry, so every listed point must still be linked.
                    GUI.Label(labelGrid2, tempObj.name + " Type: " + tempObj.gameObject.GetComponent<PatchpointLogic>()._ppType + " >>> " + tempObj.gameObject.GetComponent<PatchpointLogic>().connectedPP.name + " Type: " + tempObj.gameObject.GetComponent<PatchpointLogic>().connectedPP.gameObject.GetComponent<PatchpointLogic>()._ppType);

                }
            }
            //Button for connecting
            if (GUI.Button(new Rect(Screen.width - 800, Screen.height - 26, 150, 20), "VB Connection"))
            {
                // Finds points by their 1-based names, e.g. pp1 = 1 finds the first clone, whose
                // ppId is 0.
                GameObject pPoint1 = GameObject.Find("Patchpoint-" + pp1);
                GameObject pPoint2 = GameObject.Find("Patchpoint-" + pp2);
                PatchpointConnect(pPoint1, pPoint2);


            }

            //Button for connecting each other
            if (GUI.Button(new Rect(Screen.width - 400, Screen.height - 26, 150, 20), "Random Connection"))
            {
                GameObject pPoint1 = GameObject.Find("Patchpoint-11");
                GameObject pPoint2 = GameObject.Find("Patchpoint-32");
                List<GameObject> pPointArray1 = new List<GameObject>();
                List<GameObject> pPointArray2 = new List<GameObject>();
                // Find all input patchpoints & save their game objects to an array
                // Find all output patchpoints & save their game objects to a different array
                // Generate 2 random numbers to select from each of the above 2 arrays
                Component[] pPointHolders = gameObject.GetComponentsInChildren(typeof(PatchpointLogic));
                foreach (PatchpointLogic pPointLog in pPointHolders)
                {
                    if (pPointLog.gameObject.GetComponent<PatchpointLogic>().inputOrOutput && !pPointLog.gameObject.GetComponent<PatchpointLogic>().hasConnection)
                    {
                        pPointArray1.Add(pPointLog.gameObject);
                     }

                    if (!pPointLog.gameObject.GetComponent<PatchpointLogic>().inputOrOutput && !pPointLog.gameObject.GetComponent<PatchpointLogic>().hasConnection)
                    {
                        pPointArray2.Add(pPointLog.gameObject);
                    }
                }

                // Random.Range with ints excludes the upper bound, so indices stay inside each
                // list; each list needs at least one free point.
                int randomPoint = Random.Range(0, pPointArray1.Count);
                Debug.Log(pPointArray1[randomPoint].name);
                int randomPoint2 = Random.Range(0, pPointArray2.Count);
                Debug.Log(pPointArray2[randomPoint2].name);
                pPoint1 = pPointArray1[randomPoint];
                pPoint2 = pPointArray2[randomPoint2];
                // One flagged point is linked to one unflagged point, so the routing write in
                // PatchpointConnect always lands on the flagged one.
                PatchpointConnect(pPoint1, pPoint2);
            }

            //Button for clearing all connections
            if (GUI.Button(new Rect(Screen.width - 200, Screen.height - 26, 150, 20), "Clear Connections"))
            {
                // Clears links but keeps the patchpoint grid.
                ClearPatchbay();
            }
        }
    }
}
