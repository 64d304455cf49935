/*
 * Grows an object from zero scale while sinking it two units over half a second, then swaps it for
 * a follower: _Split 1 uses CreateFollower, and any other value uses CreateFollower2.
 */
using UnityEngine;
using DG.Tweening;

public class TeleporterFollower : MonoBehaviour
{
    [HideInInspector]
    public int _Split = -1;
    private Transform _Transform;

    private void Awake()
    {
        _Transform = transform;
        _Transform.DOScale(Vector3.one, 0.5f);
        _Transform.DOMoveY(_Transform.position.y - 2, 0.5f).OnComplete(() =>
        {
            Change();
        });
    }

    private void OnEnable()
    {
        _Transform.SetParent(null);
        _Transform.localScale = Vector3.zero;
    }

    private void Change()
    {
        if (_Split == 1)
            GameManager.instance.CreateFollower(_Transform.position);
        else
            GameManager.instance.CreateFollower2(_Transform.position);

        Destroy(gameObject);
    }
}
