// Stand-in for Unity's physics: colliders hold their state, and a raycast hits only the object the
// host says is under the pointer. No simulation. Not Unity.
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation { get; set; }
    }

    public class Collision { }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>Hits EngineHost.Host.PointerTarget (if set and active) at its position plus the host's offset.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            var target = EngineHost.Host.PointerTarget;
            hitInfo = default;
            if (!Object.Alive(target) || !target.activeInHierarchy) return false;
            var point = target.transform.position + EngineHost.Host.PointerOffset;
            hitInfo = new RaycastHit { point = point, transform = target.transform };
            return true;
        }
    }
}
