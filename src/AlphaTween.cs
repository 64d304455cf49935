/*
 * Fades the alpha of one graphic in when the object is enabled, and out when Disable is called,
 * then deactivates objects. Awake caches a single target, so OnEnable and Disable always work on
 * the same component. Durations, eases and the delay come from TweenParent. SetUpdate(true) runs
 * the tweens on unscaled time, so they still play while timeScale is 0.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AlphaTween : TweenParent 
{
    [SerializeField]
    private float _Fade1;
    [SerializeField]
    private float _Fade2;

    [SerializeField]
    private bool _ParentDisable;
    [SerializeField]
    private bool _DisableSelf;

    private Image _Image;
    private TMPro.TextMeshProUGUI _Text;
    private CanvasGroup _Group;
    private SpriteRenderer _Renderer;

    /// <summary>
    /// The checks run in priority order, and only the first match is kept. If none of the four
    /// components is present, every field stays null and both fades do nothing.
    /// </summary>
    private void Awake()
    {
        if(GetComponent<Image>() != null)
        {
            _Image = GetComponent<Image>();
        }
        else if(GetComponent<TMPro.TextMeshProUGUI>() != null)
        {
            _Text = GetComponent<TMPro.TextMeshProUGUI>();
        }
        else if(GetComponent<CanvasGroup>() != null)
        {
            _Group = GetComponent<CanvasGroup>();
        }
        else if(GetComponent<SpriteRenderer>() != null)
        {
            _Renderer = GetComponent<SpriteRenderer>();
        }
    }

    private void OnEnable()
    {
        if(_Image != null)
        {
            // The fade goes from the current alpha to _Fade1. Only the fade-in uses _Delay.
            _Image.DOFade(_Fade1, _InDur).SetEase(_InEase).SetUpdate(true).SetDelay(_Delay);
        }
        else if(_Text != null)
        {
            _Text.DOFade(_Fade1, _InDur).SetEase(_InEase).SetUpdate(true).SetDelay(_Delay);
        }
        else if(_Group != null)
        {
            _Group.DOFade(_Fade1, _InDur).SetEase(_InEase).SetUpdate(true).SetDelay(_Delay);
        }
        else if(_Renderer != null)
        {
            _Renderer.DOFade(_Fade1, _InDur).SetEase(_InEase).SetUpdate(true).SetDelay(_Delay);
        }
    }

    /// <summary>
    /// The fade goes to _Fade2 over _OutDur, and deactivation waits for OnComplete so the fade is
    /// visible first.
    /// </summary>
    public override void Disable()
    {
        if(_Image != null)
        {
            _Image.DOFade(_Fade2, _OutDur).SetEase(_OutEase).SetUpdate(true).OnComplete(() =>
            {
                // When _ParentDisable is set, the parent is hidden. This object itself is also
                // deactivated only if _DisableSelf is set. Otherwise it stays active and fades in
                // again when the parent is re-enabled.
                if(_ParentDisable)
                {
                    transform.parent.gameObject.SetActive(false);
                    if(_DisableSelf)
                        gameObject.SetActive(false);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            });
        }
        else if(_Text != null)
        {
            // The same deactivation rules repeat for each component type.
            _Text.DOFade(_Fade2, _OutDur).SetEase(_OutEase).SetUpdate(true).OnComplete(() =>
            {
                if (_ParentDisable)
                {
                    transform.parent.gameObject.SetActive(false);
                    if (_DisableSelf)
                        gameObject.SetActive(false);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            });
        }
        else if(_Group != null)
        {
            _Group.DOFade(_Fade2, _OutDur).SetEase(_OutEase).SetUpdate(true).OnComplete(() =>
            {
                if (_ParentDisable)
                {
                    transform.parent.gameObject.SetActive(false);
                    if (_DisableSelf)
                        gameObject.SetActive(false);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            });
        }
        else if(_Renderer != null)
        {
            _Renderer.DOFade(_Fade2, _OutDur).SetEase(_OutEase).SetUpdate(true).OnComplete(() =>
            {
                if (_ParentDisable)
                {
                    transform.parent.gameObject.SetActive(false);
                    if (_DisableSelf)
                        gameObject.SetActive(false);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            });
        }
    }
}
