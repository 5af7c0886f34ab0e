// Stand-in for Unity's UnityEngine.EventSystems. Not Unity: there is no raycasting; the host says
// whether the pointer is over UI and on which object a press lands (EngineHost.Host).
namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        /// <summary>Always there, without a scene object.</summary>
        public static EventSystem current { get; } = new EventSystem();

        public bool IsPointerOverGameObject() => EngineHost.Host.PointerOverUI;
        public bool IsPointerOverGameObject(int pointerId) => EngineHost.Host.PointerOverUI;
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class PointerEventData
    {
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
