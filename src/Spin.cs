/*
 * Starts an endless linear spin in Start in a random direction: either a full turn about local z
 * per loop, or a turn about y with a 45° x tilt.
 */
using UnityEngine;
using DG.Tweening;

public class Spin : MonoBehaviour
{
    [SerializeField]
    private float _Time = 3;
    [SerializeField]
    private bool _Z = true;

    void Start()
    {
        float z = Random.Range(-1f, 1f) < 0 ? -1 : 1;
        if (_Z)
        {
            // The duration uses the time scale read at Start: _Time 3 at timeScale 0.5 gives a 1.5
            // s tween.
            transform.DOLocalRotate(new Vector3(0, 0, 360 * z), _Time * Time.timeScale, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
        }
        else
        {
            transform.DOLocalRotate(new Vector3(45, 360 * z, 0), _Time * Time.timeScale, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
        }
    }
}
