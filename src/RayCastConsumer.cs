using UnityEngine;

/// <summary>
///     Abstract class containing the OnHit method which is called on the object hit by the camera raycast.
/// </summary>
public abstract class RayCastConsumer : MonoBehaviour
{
    public abstract void OnHit(GameObject objectHit);
}
