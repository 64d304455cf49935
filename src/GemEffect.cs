/*
 * On enable, shows the current gem total at full opacity and stops emitting after 0.5 s. It then
 * waits one particle lifetime, fades out over 0.5 s and disables itself.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class GemEffect : MonoBehaviour {

    [SerializeField]
    private CanvasGroup _Group;

    [SerializeField]
    private ParticleSystem _Sys;

    [SerializeField]
    private TextMeshProUGUI _Curr;

	private void OnEnable()
	{
        if (_Curr != null)
        {
            _Curr.text = GameManager.instance._Gems.ToString();
        }

        if(_Group != null)
        {
            _Group.alpha = 1f;
        }

        Invoke("Stop", 0.5f);
	}

    void Stop()
    {
        _Sys.Stop(false, ParticleSystemStopBehavior.StopEmitting);
        // Waits for the longest start lifetime so that particles already emitted can finish.
        Invoke("Done", _Sys.main.startLifetime.constantMax);
    }

    void Done()
    {
        if (_Group != null)
        {
            _Group.DOFade(0f, 0.5f).OnComplete(delegate
            {
                gameObject.SetActive(false);
            });
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
