/*
 * Shows a menu object for four seconds and then hides it; a repeat trigger stops the pending
 * timer, so the four seconds start over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CamPositionManager : MonoBehaviour
{
    public GameObject menuObj;
    public void TriggerRackPosMenu()
    {
        StopAllCoroutines();
        menuObj.SetActive(true);
        StartCoroutine(TimeFade());
    }

    IEnumerator TimeFade()
    {
        yield return new WaitForSeconds(4);
        menuObj.SetActive(false);
    }
}
