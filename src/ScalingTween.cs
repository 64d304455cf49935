/*
 * Scale tween using TweenParent's settings. Enabling grows _Rect to _Scale1 after _Delay, and
 * Disable shrinks it to _Scale2, then deactivates it. OnDisable zeroes the scale so the next
 * enable starts from nothing.
 */
using UnityEngine;
using DG.Tweening;

public class ScalingTween : TweenParent
{
    [SerializeField]
    private Vector3 _Scale1;
    [SerializeField]
    private Vector3 _Scale2;

    void OnEnable()
    {
        _Rect.DOScale(_Scale1, _InDur).SetEase(_InEase).SetDelay(_Delay);
    }

    public override void Disable()
    {
        _Rect.DOScale(_Scale2, _OutDur).SetEase(_OutEase).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }

    void OnDisable()
    {
        transform.localScale = Vector3.zero;
    }
}
