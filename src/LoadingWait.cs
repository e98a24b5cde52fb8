/*
 * Turns its own object off seven seconds after each enable, using a coroutine started in OnEnable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingWait : MonoBehaviour {

    private void OnEnable()
    {
        StartCoroutine(wait());
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(7);
        gameObject.SetActive(false);
    }
}
