// Stand-in for the shaderGlow asset (a glowing outline on a mesh). Not that asset: nothing is
// drawn; the component only holds the settings the scripts give it.
using UnityEngine;

public class shaderGlow : MonoBehaviour
{
    public enum allowedModes { alwaysOn }

    public allowedModes glowMode;
    public bool flashing;
    public Color glowColor;
    public float glowIntensity;
    public float glowOpacity;
    public float flashSpeed;
    public string labelToDisplay;
}
