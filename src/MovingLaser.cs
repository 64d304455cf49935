/*
 * Each time it is enabled, it snaps back to its stored local start and moves local z back and
 * forth to 19 forever. Each leg takes a random 3 to 6.5 s, chosen once per enable.
 */
using UnityEngine;
using DG.Tweening;

public class MovingLaser : MonoBehaviour {

    Vector3 _Start = Vector3.zero;

    void Awake()
    {
        _Start = transform.localPosition; 
    }

    private void OnEnable()
    {
        transform.localPosition = _Start;
        transform.DOLocalMoveZ(19f, Random.Range(3f, 6.5f)).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Killing the tween stops a reused laser from running two ping-pong tweens at once.
    /// </summary>
    private void OnDisable()
    {
        transform.DOKill();
    }
}
