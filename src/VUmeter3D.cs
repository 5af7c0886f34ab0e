/*
 * Each frame, tilts the needle on X by the sibling compressor's maximum gain reduction while it is
 * powered, and rests it at zero otherwise.
 */
using UnityEngine;
using Rallenix;

public class VUmeter3D : MonoBehaviour
{
    public GameObject VUneedle;
    Rallenix.Compressor compy;

    // Use this for initialization
    void Start()
    {
        compy = GetComponent<Rallenix.Compressor>();
    }

    // Update is called once per frame
    void Update()
    {
        if (compy.isPowered)
        {
            // The value is scaled by -75, so 0.5 gives -37.5 degrees.
            VUneedle.transform.localEulerAngles = new Vector3(compy.MAX_gainReduction* -75, 270, 0);
        }
        else
        {
            VUneedle.transform.localEulerAngles = new Vector3(0, 270, 0);
        }


    }
}
