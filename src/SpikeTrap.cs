/*
 * Spike row that returns to a fixed retracted local position on each enable. The first Init after
 * that moves it to local z 1.29 in 0.15 s, and further calls do nothing.
 */
using UnityEngine;
using DG.Tweening;

public class SpikeTrap : MonoBehaviour
{
    [SerializeField]
    private Transform _Row;

    private bool _Init;

    private void OnEnable()
    {
        _Row.localPosition = new Vector3(0.01022769f, 0.07660785f, -0.07f);
        _Init = false;
    }

    public void Init()
    {
        if (_Init)
            return;

        _Init = true;
        _Row.DOLocalMoveZ(1.29f, 0.15f, false).SetEase(Ease.InExpo);
    }
}
