/*
 * Makes a sprite flicker: a looping yoyo fade toward 0.2 alpha runs alongside a self-rescheduling
 * Invoke that swaps in a random sprite and rescales the object at random intervals.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class SpriteFlicker : MonoBehaviour
{
    [SerializeField]
    private Sprite[] spr = new Sprite[3];

    private void OnEnable()
    {
        // Fade speed is randomised once per enable; the last enable's fade and timer stop first.
        CancelInvoke();
        GetComponent<SpriteRenderer>().DOKill();
        GetComponent<SpriteRenderer>().DOFade(0.2f, UnityEngine.Random.Range(0.05f, 0.15f)).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutFlash);
        Invoke("Flicker", 0.02f);
    }

    private void Flicker()
    {
        // Integer Range(0, 3) yields 0, 1 or 2, so the sign is -1 only on 0: a one-in-three chance
        // of flipping both axes.
        float sign = UnityEngine.Random.Range(0, 3) < 1 ? -1 : 1;
        GetComponent<SpriteRenderer>().sprite = spr[UnityEngine.Random.Range(0, spr.Length)];
        transform.localScale = new Vector3(0.8833336f * sign, UnityEngine.Random.Range(6f, 9f) * sign, 10);
        Invoke("Flicker", UnityEngine.Random.Range(0.02f, 0.2f));
    }
}
