using UnityEngine;
using DG.Tweening;

public class Gem : MonoBehaviour {

    Transform _Gem;

    Vector3 _GemInit = Vector3.zero;

    // Use this for initialization
    void Awake () {
        // The second child is the visible gem mesh; the first child is not animated.
        _Gem = transform.GetChild(1);
        _GemInit = _Gem.localPosition;
    }
	
	private void OnEnable()
	{
        // The spin length is scaled by Time.timeScale, so at 1.6 one turn lasts 4.8 s in tween
        // time.
        _Gem.DOLocalRotate(new Vector3(45f, 360f, 0f), 3f * Time.timeScale, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
	}

	private void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Player"))
        {
            GameManager.instance.AddGem(1);

            // Kills the idle spin before the pickup tweens start, so they do not fight over the
            // rotation.
            _Gem.DOKill();
            _Gem.DOLocalMoveY(10f, 0.1f).SetEase(Ease.InOutSine).OnComplete(delegate
            {
                GameObject g = ObjectPooling.instance.GetObject("GetGem");
                if (g != null)
                {
                    g.transform.position = _Gem.position;
                    g.transform.eulerAngles = new Vector3(-90f, 0f, 0f);
                    g.SetActive(true);
                }

                gameObject.SetActive(false);
            });
            // The duration is one frame's delta, so this spin is nearly instant for each loop.
            _Gem.DOLocalRotate(new Vector3(45f, _Gem.localRotation.eulerAngles.y + 360f, 0f), 1f * Time.deltaTime, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
            _Gem.DOScale(Vector3.zero, 0.2f);
        }
    }

#if UNITY_EDITOR
    // Space previews the pickup in the editor; it awards nothing, so a build leaves it out.
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            _Gem.DOKill();
            _Gem.DOLocalMoveY(10f, 0.75f).SetEase(Ease.InOutSine).OnComplete(delegate
            {
                GameObject g = ObjectPooling.instance.GetObject("GetGem");
                if (g != null)
                {
                    g.transform.position = _Gem.position;
                    g.transform.eulerAngles = new Vector3(-90f, 0f, 0f);
                    g.SetActive(true);
                }

                gameObject.SetActive(false);
            });
            _Gem.DOLocalRotate(new Vector3(45f, _Gem.localRotation.eulerAngles.y + 360f, 0f), 1f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
            _Gem.DOScale(Vector3.zero, 0.5f).SetDelay(0.45f).OnComplete(delegate
            {
                gameObject.SetActive(false);
            });
        }
    }
#endif

	/// <summary>
	/// Restores the pose pooled gems start from, because the pickup tweens moved, shrank and spun
	/// the mesh.
	/// </summary>
	private void OnDisable()
	{
        _Gem.DOKill();
		_Gem.localPosition = _GemInit;
        _Gem.localRotation = Quaternion.Euler(new Vector3(45f, 0f, 0f));
        _Gem.localScale = new Vector3(0.5f, 1f, 1f);
	}
}
