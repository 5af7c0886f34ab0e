/*
 * Runs every editor frame to wire up one console strip. The number after the first underscore in
 * this object's name picks the strip. Every control below this object is pointed at one of that
 * strip's nodes according to its name. Then each direct child's position sets its parameter type.
 * Nodes are reached through the scene object named Console, whose first child holds one strip per
 * channel.
 */
using UnityEngine;
using System.Linq;
using IOspace2;

[ExecuteInEditMode]
public class AssignParams_Editor : MonoBehaviour
{
    void Update()
    {
        // The name must contain an underscore followed by an integer, for example Strip_3 gives id
        // 3. Otherwise the Split indexing or ToInt32 throws.
        int id = System.Convert.ToInt32(name.Split('_')[1]);
        IInputController[] controllers = GetComponentsInChildren<IInputController>();
        GameObject con = GameObject.Find("Console");
        GameObject mixCon = con.transform.GetChild(0).gameObject;
        GameObject mixFol = con.transform.GetChild(1).gameObject;

        foreach (var controller in controllers)
        {
            // Checks run in order, so a name containing Mic is taken as the fader even if it also
            // contains Eq.
            if (controller.name.Contains("Mic"))
            {
                controller.ModuleType = IOnodeModuleType.Fader;
                // id is one-based: id 3 selects strip index 2, and child 0 of that strip is used
                // as the fader node.
                controller.IOmodule = mixCon.transform.GetChild(id - 1).GetChild(0).GetComponent<IOnode>();
            }
            else if (controller.name.Contains("Eq") || controller.name.Contains("LF") || controller.name.Contains("HF"))
            {
                controller.ModuleType = IOnodeModuleType.EQ;
                controller.IOmodule = mixCon.transform.GetChild(id - 1).GetChild(1).GetComponent<IOnode>();
            }
            else 
            {
                // Any other name falls through to the strip's child 4.
                controller.ModuleType = IOnodeModuleType.FaderPanBus;
                controller.IOmodule = mixCon.transform.GetChild(id - 1).GetChild(4).GetComponent<IOnode>();
            }
        }

        // Only direct children get a type from their position. Indices 16 and above 17 are left
        // unchanged, as are nested controls.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).GetComponent<IInputController>())
            {
                if (i == 0) transform.GetChild(i).GetComponent<IInputController>().ParamType = ModuleParamType.Cue_Toggle;
                if (i == 1) transform.GetChild(i).GetComponent<IInputController>().ParamType = ModuleParamType.Aux_Toggle;
                if (i == 2) transform.GetChild(i).GetComponent<IInputController>().ParamType = ModuleParamType.Aux_Toggle;
                // Index 2 gets sub-ID 1 so it differs from the aux toggle at index 1, whose sub-ID
                // is left as it was.
                if (i == 2) transform.GetChild(i).GetComponent<IInputController>().mSubID = 1;

                if (i == 3) transform.GetChild(i).GetComponent<IInputController>().ParamType = ModuleParamType.Insert_Toggle;
                if (i == 4) transform.GetChild(i).GetComponent<IInputController>().ParamType = ModuleParamType.Insert_PreEQ;
                if (i == 5) transform.GetChild(i).GetComponent<IInputController>().ParamType = ModuleParamType.Mix_Toggle;
                if (i == 6) transform.GetChild(i).GetComponent<IInputController>().ParamType = ModuleParamType.Rec_Toggle;

                if (i == 7) transform.GetChild(i).GetComponent<IInputController>().ParamType = ModuleParamType.Cue_Gain;
                if (i == 8) transform.GetChild(i).GetComponent<IInputController>().ParamType = ModuleParamType.Aux_Gain;
                if (i == 9) transform.GetChild(i).GetComponent<IInputController>().ParamType = ModuleParamType.Aux_Gain;
                if (i == 9) transform.GetChild(i).GetComponent<IInputController>().mSubID = 1;
                if (i == 10) transform.GetChild(i).GetComponent<IInputController>().ParamType = ModuleParamType.EQ_Freq;
                if (i == 11) transform.GetChild(i).GetComponent<IInputController>().ParamType = ModuleParamType.EQ_Gain;
                if (i == 12) transform.GetChild(i).GetComponent<IInputController>().ParamType = ModuleParamType.EQ_Freq;
                if (i == 12) transform.GetChild(i).GetComponent<IInputController>().mSubID = 1;
                if (i == 13) transform.GetChild(i).GetComponent<IInputController>().ParamType = ModuleParamType.EQ_Gain;
                if (i == 13) transform.GetChild(i).GetComponent<IInputController>().mSubID = 1;
                if (i == 14) transform.GetChild(i).GetComponent<IInputController>().ParamType = ModuleParamType.Pan;
                if (i == 15) transform.GetChild(i).GetComponent<IInputController>().ParamType = ModuleParamType.Input_Gain;
                if (i == 17) transform.GetChild(i).GetComponent<IInputController>().ParamType = ModuleParamType.EQ_Toggle;
            }
        }

    }
}
