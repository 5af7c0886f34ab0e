// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour). Not Unity: a small in-process replacement so the studio's scripts run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Object
    {
        public string name { get => throw null; set => throw null; }
        public int GetInstanceID() => throw null;
        public override string ToString() => throw null;

        public static bool operator ==(Object a, Object b) => throw null;
        public static bool operator !=(Object a, Object b) => throw null;
        public static implicit operator bool(Object o) => throw null;

        public static void Destroy(Object obj) => throw null;
        public static void Destroy(Object obj, float delay) => throw null;
        public static void DestroyImmediate(Object obj) => throw null;
        public static void DontDestroyOnLoad(Object obj) => throw null;
        public static T Instantiate<T>(T original) where T : Object => throw null;
        public static T Instantiate<T>(T original, Transform parent) where T : Object => throw null;
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => throw null;
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => throw null;
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => throw null;
        public static Object[] FindObjectsOfType(Type type) => throw null;
        public static T[] FindObjectsOfType<T>() where T : Object => throw null;
        public static Object FindObjectOfType(Type type) => throw null;
        public static T FindObjectOfType<T>() where T : Object => throw null;
    }

    public sealed partial class GameObject : Object
    {
        public GameObject() => throw null;
        public GameObject(string name) => throw null;
        public GameObject(string name, params Type[] components) => throw null;

        public Transform transform => throw null;
        public GameObject gameObject => this;
        public bool activeSelf => throw null;
        public bool activeInHierarchy => throw null;
        public void SetActive(bool value) => throw null;
        public string tag { get => throw null; set => throw null; }
        public bool CompareTag(string tag) => throw null;
        public int layer { get; set; }

        public T GetComponent<T>() => throw null;
        public Component GetComponent(Type type) => throw null;
        public T[] GetComponents<T>() => throw null;
        public T GetComponentInChildren<T>() => throw null;
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => throw null;
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => throw null;
        public T GetComponentInParent<T>() => throw null;
        public T AddComponent<T>() where T : Component => throw null;
        public Component AddComponent(Type type) => throw null;

        public static GameObject Find(string name) => throw null;
        public static GameObject FindGameObjectWithTag(string tag) => throw null;
        public static GameObject FindWithTag(string tag) => throw null;
        public static GameObject[] FindGameObjectsWithTag(string tag) => throw null;
    }

    public partial class Component : Object
    {
        public GameObject gameObject => throw null;
        public Transform transform => throw null;
        public string tag { get => throw null; set => throw null; }
        public bool CompareTag(string tag) => throw null;
        public T GetComponent<T>() => throw null;
        public Component GetComponent(Type type) => throw null;
        public T[] GetComponents<T>() => throw null;
        public T GetComponentInChildren<T>() => throw null;
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => throw null;
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => throw null;
        public T GetComponentInParent<T>() => throw null;
    }

    public partial class Behaviour : Component
    {
        public bool enabled { get => throw null; set => throw null; }
        public bool isActiveAndEnabled => throw null;
    }

    public partial class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => throw null;
        public void StopCoroutine(IEnumerator routine) => throw null;
        public void StopCoroutine(Coroutine routine) => throw null;
        public void StopAllCoroutines() => throw null;
        public void Invoke(string methodName, float time) => throw null;
        public static void print(object message) => throw null;
    }

    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => throw null;
    }
}
