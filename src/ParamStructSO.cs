using System;
using UnityEngine;

/// <summary>
/// This class is a representation of the param list.
/// when start audio system we will have a main manager class that will call create all
/// the modules and pass the prefix into the param info
/// </summary>
 [CreateAssetMenu(fileName = "ParamInfo", menuName = "NewVR/ParamInfo", order = 0)]
public class ParamInfo : ScriptableObject
{
    //Giving a name to the FX parameter
    public string name = null;

    //Maximum Range of Input Signal. Browse Knob Gain Input, Max range will yield 44
    public float maxRange = 0f;

    //Minimum Range of Input Signal - Browse Knob Gain Input, Min Range will yield -44.
    public float minRange = 0f;

    //Initial Value of Input Signal.
    public float initVal = 0f;

    //Information provided as a tool tip - This is to help the user understand the use of this 
    //Parameter in as little words as possible.
    [TextArea]
    public string helperText = null;

    //Metric the parameter represents
    public ValueMetric metric = ValueMetric.Decibels;

    //Input Type of this object. When a prefab that is a knob is loaded, the user will get a
    //result of Knob as the Enumerated type.
    public ParamType iType;

    //Timestep is for the increase or decrease in a change of a value.
    public float TransformStep= 2;
    //minPosRange is the minumum range of the slider w.r.t. the position(It is in negative not the actual range).
    public float minPosRange=3f;
    //maxPosRange is the maximum range of the slider w.r.t. the position.
    public float maxPosRange=-20f;


    //enumerated type input used to list what switch to use in the switch cases for the Input Handler
    public enum ParamType
    {
        Button,
        Knob,
        Slider,
    }

    //Enumerated type to list types of metrics, for inheritance, more can be added.
    public enum ValueMetric
    {
        Decibels,
        Herz,
        Enabled,
        Pan
    }
}

[CreateAssetMenu(fileName = "ButtonParam", menuName = "NewVR/ButtonParam", order = 0)]
public class ButtonParam : ParamInfo
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
