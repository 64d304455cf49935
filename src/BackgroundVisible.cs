/*
 * When the renderer is no longer seen by any camera, this waits until the parent's local z is -15
 * or lower, then deactivates the parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundVisible : MonoBehaviour {

 
    Transform _Parent;

	void Awake ()
    {
        _Parent = transform.parent;
    }

    IEnumerator OnBecameInvisible()
    {
        yield return new WaitWhile(() =>
        {
            return _Parent.localPosition.z > -15;
        });

        _Parent.gameObject.SetActive(false);
        yield break;
    }
}
