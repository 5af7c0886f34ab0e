// Stand-in for Unity Analytics (UnityEngine.Analytics). Not Unity, and no analytics service: an
// event is recorded in EngineHost.Host.AnalyticsEvents and answered Ok.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName) => CustomEvent(customEventName, null);

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            EngineHost.Host.AnalyticsEvents.Add((customEventName, eventData));
            return AnalyticsResult.Ok;
        }
    }
}

namespace EngineHost
{
    public static partial class Host
    {
        /// <summary>Every Analytics.CustomEvent call, in order (data is null when none was given).</summary>
        public static readonly List<(string name, IDictionary<string, object> data)> AnalyticsEvents =
            new List<(string name, IDictionary<string, object> data)>();

#pragma warning disable CA2255 // registers with Host.Reset when the stand-in loads
        [System.Runtime.CompilerServices.ModuleInitializer]
#pragma warning restore CA2255
        internal static void ClearAnalyticsOnReset() => OnReset += AnalyticsEvents.Clear;
    }
}
