/*
 * Pulses a sprite toward a light red tint and back every 0.1 s while enabled; disabling kills the
 * tween and restores white.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class TintFlicker : MonoBehaviour
{
    private void OnEnable()
    {
        GetComponent<SpriteRenderer>().DOColor(new Color(255f/255f, 210f/255f, 210f/255f,255/255f), 0.1f).SetLoops(-1, LoopType.Yoyo);
    }

    private void OnDisable()
    {
        GetComponent<SpriteRenderer>().DOKill();
        GetComponent<SpriteRenderer>().color = Color.white;
    }
}
