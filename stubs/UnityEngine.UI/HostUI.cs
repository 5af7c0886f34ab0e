// The host's side of the UI stand-in: what the start (example/) and the tests use to point at UI,
// press on it and click buttons. Not Unity API; Unity's input module plays this part.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace EngineHost
{
    public static partial class Host
    {
        /// <summary>
        /// The pointer goes down on target (an active object): the first object from target up its
        /// parents that has enabled IPointerDownHandler behaviours gets OnPointerDown on each of
        /// them, with target as the raycast's object. Answers whether any handler ran.
        /// </summary>
        public static bool UIPointerDown(GameObject target)
        {
            if (target == null || !target.activeInHierarchy) return false;
            var data = new PointerEventData { pointerCurrentRaycast = new RaycastResult { gameObject = target } };
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                bool found = false;
                foreach (var b in t.GetComponents<MonoBehaviour>())
                {
                    if (b is IPointerDownHandler h && b.isActiveAndEnabled)
                    {
                        found = true;
                        h.OnPointerDown(data);
                    }
                }
                if (found) return true;
            }
            return false;
        }

        /// <summary>Clicks a button as a user would: invokes onClick if it is active, enabled and interactable. Answers whether it did.</summary>
        public static bool ClickButton(Button button)
        {
            if (button == null || !button.isActiveAndEnabled || !button.interactable) return false;
            button.onClick.Invoke();
            return true;
        }
    }
}
