/*
 * Slides a UI element from its starting anchored position to _MoveTo when enabled, optionally
 * repeating. Disable sends it back to the start and then hides either its parent or itself.
 */
using UnityEngine;
using DG.Tweening;

public class MoveTween : MonoBehaviour
{
    [SerializeField] int _Loop;
    RectTransform _Transform;
    Vector2 _Start = Vector2.zero;
    [SerializeField] Vector2 _MoveTo = Vector2.zero;
    [SerializeField] float _InDur = 0.5f, _OutDur = .5f;
    [SerializeField] Ease _InEase = Ease.Linear, _OutEase = Ease.Linear;
    [SerializeField] bool _HasParent = true;

    void Awake()
    {
        _Transform = GetComponent<RectTransform>();
        _Start = _Transform.anchoredPosition;
    }

    private void OnEnable()
    {
        // _Loop is passed to SetLoops with Yoyo, so each loop reverses direction and -1 repeats
        // forever.
        _Transform.DOAnchorPos(_MoveTo, _InDur).SetEase(_InEase).SetLoops(_Loop, LoopType.Yoyo);
    }

    public void Disable()
    {
        // Stops the in-tween, which may loop endlessly, so it cannot fight the way back.
        _Transform.DOKill();
        // _Start was captured in Awake, so the way back always ends at the layout position.
        _Transform.DOAnchorPos(_Start, _OutDur).SetEase(_OutEase).OnComplete(() =>
        {
            if(_HasParent)
                _Transform.parent.gameObject.SetActive(false);
            else
                gameObject.SetActive(false);
        });
    }
}
