/*
 * Sends Unity Analytics custom events, with or without a parameter dictionary, and logs each
 * result next to the event name. The MonoBehaviour reaches callers through a static Instance
 * field, while the static class makes the same two calls without needing a scene object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is null until a component has woken, and a later component replaces an
    /// earlier one.
    /// </summary>
    public static AnalyticsManager Instance;
    private void Awake()
    {
        Instance = this;
    }
    public void SendCustomEvent(string name)
    {
        AnalyticsResult ar = Analytics.CustomEvent(name);
        Debug.Log("Event " +ar.ToString() + ": "+name);
    }

    public void SendCustomEvent(string name, IDictionary<string, object> evData)
    {
        AnalyticsResult ar = Analytics.CustomEvent(name, evData);
        Debug.Log("Event " + ar.ToString() + ": " + name );
    }
}

//for other scripts
static class AnalManager
{

    public static void SendCustomEvent(string name)
    {
        AnalyticsResult ar = Analytics.CustomEvent(name);
        Debug.Log("Event " + ar.ToString() + ": " + name);
    }

    public static void SendCustomEvent(string name, IDictionary<string, object> evData)
    {
        AnalyticsResult ar = Analytics.CustomEvent(name, evData);
        Debug.Log("Event " + ar.ToString() + ": " + name);
    }
}
