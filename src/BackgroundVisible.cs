using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundVisible : MonoBehaviour {

 
    Transform t;

	void Awake ()
    {
        t = transform.parent;
    }

    IEnumerator OnBecameInvisible()
    {
        // Even once off-screen, the parent stays active until its local z drops to -15 or below.
        yield return new WaitWhile(() =>
        {
            return t.localPosition.z > -15;
        });

        t.gameObject.SetActive(false);
        yield break;
    }
}
