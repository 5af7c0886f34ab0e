// Stand-in for the Linefy asset (GPU lines). Not Linefy: nothing is drawn; lines only hold their
// points and colour.
using UnityEngine;

namespace Linefy
{
    public class Polyline
    {
        public Vector3[] positions;

        public Polyline(int count, bool isClosed, float textureOffset, bool transparent, Color colorMultiplier, float widthMultiplier)
        {
            positions = new Vector3[count];
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        /// <summary>Drawing is the renderer's job; nothing happens here.</summary>
        public void Draw(Matrix4x4 matrix) { }
    }
}

namespace Linefy.Primitives
{
    [System.Serializable]   // a copy of the component gets its own, as in the engine
    public class PolylineProperties
    {
        public Color colorMultiplier = Color.white;
    }

    public class LinefyCircularPolyline : MonoBehaviour
    {
        public PolylineProperties polylineProperties = new PolylineProperties();
    }
}
