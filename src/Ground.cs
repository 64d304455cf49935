/*
 * Change tweens the shared material's _MainColor to a random opaque colour over one second, for
 * every renderer sharing it.
 */
using UnityEngine;
using DG.Tweening;

public class Ground : MonoBehaviour {
 // Use this for initialization
    void Awake () {}
	
    void Change()
    {
        Material mat = GetComponent<Renderer>().sharedMaterial;
        mat.DOColor(new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), 1f), "_MainColor", 1f);
    }
}
