/*
 * Coroutine that waits time seconds of scaled time, then invokes ac.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class Wait : MonoBehaviour
{
    public static IEnumerator W(float time,Action ac)
    {
        yield return new WaitForSeconds(time);
        ac();
    }

}
