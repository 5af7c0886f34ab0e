// Stand-in for Unity's Transform and RectTransform. Not Unity.
using System.Collections;

namespace UnityEngine
{
    public enum Space { World, Self }

    public partial class Transform : Component, IEnumerable
    {
        public Vector3 position { get => throw null; set => throw null; }
        public Vector3 localPosition { get => throw null; set => throw null; }
        public Quaternion rotation { get => throw null; set => throw null; }
        public Quaternion localRotation { get => throw null; set => throw null; }
        public Vector3 eulerAngles { get => throw null; set => throw null; }
        public Vector3 localEulerAngles { get => throw null; set => throw null; }
        public Vector3 localScale { get => throw null; set => throw null; }
        public Vector3 forward => throw null;
        public Vector3 right => throw null;
        public Vector3 up => throw null;
        public Transform parent { get => throw null; set => throw null; }
        public Transform root => throw null;
        public void SetParent(Transform parent) => throw null;
        public void SetParent(Transform parent, bool worldPositionStays) => throw null;
        public int childCount => throw null;
        public Transform GetChild(int index) => throw null;
        public Transform Find(string name) => throw null;
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => throw null;
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => throw null;
        public void Translate(Vector3 translation, Space relativeTo = Space.Self) => throw null;
        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => throw null;
        public Vector3 TransformPoint(Vector3 position) => throw null;
        public Vector3 InverseTransformPoint(Vector3 position) => throw null;
        public void LookAt(Transform target) => throw null;
        public void LookAt(Vector3 worldPosition) => throw null;
        public IEnumerator GetEnumerator() => throw null;
    }

    public partial class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get => throw null; set => throw null; }
        public Vector2 sizeDelta { get => throw null; set => throw null; }
        public Rect rect => throw null;
    }
}
