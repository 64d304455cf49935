/*
 * Slides the inherited _Rect to _Pos1 after _Delay when enabled. Disable slides it to _Pos2 and
 * deactivates the object once it arrives.
 */
using UnityEngine;
using DG.Tweening;

public class MovingTween : TweenParent
{
    [SerializeField] Vector2 _Pos1;
    [SerializeField] Vector2 _Pos2;
    private void OnEnable()
    {
        _Rect.DOAnchorPos(_Pos1, _InDur).SetEase(_InEase).SetDelay(_Delay);
    }

    override public void Disable()
    {
        _Rect.DOAnchorPos(_Pos2, _OutDur).SetEase(_InEase).OnComplete(()=> 
        {
            gameObject.SetActive(false);
        });
    }
}
