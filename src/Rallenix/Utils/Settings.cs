/*
 * Holds a static sample rate value shared across the program.
 */
using UnityEngine;

namespace Rallenix.Utils
{
    public static class Settings
    {
        public static float SampleRate;  
    }
}
