/*
 * Each Player follower entering the trigger is recorded as burning or not in GameSettings, removed
 * with Die(-1), and rebuilt later at an exit by a delayed Teleport. Teleport alternates exits,
 * using CreateFollower at exit 0 and CreateFollower2 at exit 1, unless _End pins all to exit 0.
 * The first entry sets the teleporting flag, plus splitting on a non-end gate, and Done clears
 * them once teleports match entries.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class Teleporter : MonoBehaviour
{
    [SerializeField]
    private Transform[] _TeleportTo = new Transform[2];
    [SerializeField]
    private float _Delay = 1;
    [SerializeField]
    private bool _End;

    private int _FollowerCount = -1;
    private float _ExtraDelay = 0.05f;
    private bool _SecondExit, _Started;
    private bool _Played;
    private float _AddedDelay;
    private int _TeleportedCount;

    private void OnEnable()
    {
        _FollowerCount = 0;
        _TeleportedCount = 0;
        _AddedDelay = 0;
        _Started = false;
        _SecondExit = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (_TeleportTo.Length == 0)
            return;

        if (other.CompareTag("Player"))
        {
            if (!_Played)
            {
                GameManager.instance.PlayClip(0);
                _Played = true;
            }

            // Overwritten on each entry with the combined size of both follower lists at that
            // moment.
            GameSettings._Multipler = GameManager.instance._Followers.Count + GameManager.instance._Followers2.Count;
            MoveTowardsObject follower = other.GetComponent<MoveTowardsObject>();

            if (follower._Burning)
                GameSettings._Burnt.Add(true);
            else
                GameSettings._Burnt.Add(false);

            follower.Die(-1);
            _FollowerCount++;
            Invoke("Teleport", _Delay + _AddedDelay);

            // On an end gate each arrival is staggered 0.05 s after the previous one: 1.0, 1.05,
            // 1.10 s with the default delay.
            if (_End)
                _AddedDelay += _ExtraDelay;

            if (!_Started)
            {
                GameSettings._IsTeleporting = true;
                _Started = true;

                if (!_End)
                    GameSettings._IsSplitting = true;
            }
        }
    }

    private void Teleport()
    {
        Vector3 _Pos = Vector3.zero;
        int _Index = _SecondExit ? 1 : 0;

        if (_End)
            _Index = 0;

        _SecondExit = !_SecondExit;
        _Pos.x = _TeleportTo[_Index].position.x;
        _Pos.y = _TeleportTo[_Index].position.y + 2;
        _Pos.z = _TeleportTo[_Index].position.z;

        if (_Index == 0)
            GameManager.instance.CreateFollower(_Pos);
        else
            GameManager.instance.CreateFollower2(_Pos);

        _TeleportedCount++;

        if (_TeleportedCount == _FollowerCount)
            Done();
    }

    private void Done()
    {
        GameSettings._IsSplitting = false;
        GameSettings._IsTeleporting = false;
        GameSettings._Gap = 1;
        _Played = false;
    }
}
