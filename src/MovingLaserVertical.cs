/*
 * Each time it is enabled, it snaps back to its stored local start and moves local y back and
 * forth to -3.09 forever. Each leg takes a random 1 to 3 s, chosen once per enable.
 */
using UnityEngine;
using DG.Tweening;

public class MovingLaserVertical : MonoBehaviour
{

    Vector3 _Start = Vector3.zero;

    void Awake()
    {
        _Start = transform.localPosition;
    }

    private void OnEnable()
    {
        transform.localPosition = _Start;
        transform.DOLocalMoveY(-3.09f, Random.Range(1f, 3f)).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
    }

    private void OnDisable()
    {
        transform.DOKill();
    }
}
