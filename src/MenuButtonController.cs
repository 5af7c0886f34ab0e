/*
 * Turns this object's material yellow while a trigger collider is inside it, and back to white
 * when it leaves.
 */
using UnityEngine;
using UnityEngine.UI;
public class MenuButtonController : MonoBehaviour 
{
    private void OnTriggerEnter()
    {
        gameObject.GetComponent<MeshRenderer>().material.color = Color.yellow;
    }
    private void OnTriggerExit()
    {
        gameObject.GetComponent<MeshRenderer>().material.color = Color.white;
    }
}
