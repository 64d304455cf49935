/*
 * Holds tween durations, delay and eases and caches the RectTransform for subclasses; the virtual
 * Disable is empty here.
 */
using UnityEngine;
using DG.Tweening;

public class TweenParent : MonoBehaviour
{
    public float _InDur = 0, _OutDur = 0, _Delay = 0;
    public Ease _InEase = Ease.Unset, _OutEase = Ease.Unset;
    protected RectTransform _Rect;

    private void Awake()
    {
        _Rect = GetComponent<RectTransform>();
    }

    public virtual void Disable()
    {

    }
}
