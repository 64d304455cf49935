/*
 * Drives a laser that, once a Player collider enters its trigger, picks followers from
 * GameManager's list one at a time, aims at each, draws a line to it and kills it after a delay.
 * Update is the loop: with a target it keeps aiming and schedules the kill, and without one it
 * searches when _CanSearch is set. KillTarget counts each kill and re-arms the search, and once
 * _Count reaches _Limit the laser hides its line and stops.
 */
using System;
using UnityEngine;
using DG.Tweening;
using TMPro;

public class TargetLaser : MonoBehaviour
{
    [HideInInspector]
    public bool _CanSearch;

    [SerializeField]
    private Transform _Laser;
    [SerializeField]
    private Type _Type;
    [SerializeField]
    private GameObject _Line, _Part, _Smoke;
    [SerializeField]
    private LineRenderer _LineRen;

    private int _Limit = 1;
    private int _Count;
    private Vector3 _Rotation = Vector3.zero;
    private Transform _Target;
    private bool _Attacking;

    private enum Type
    {
        Random,
        First,
        Last,
    }

    private void Awake()
    {
        _Rotation = _Laser.localEulerAngles;
    }

    private void OnEnable()
    {
        _Limit = 1;
        _Count = 0;
        _Laser.localEulerAngles = _Rotation;
        _Target = null;
        _Attacking = false;
        _Line.SetActive(false);

        // Overrides the serialized _Type on every enable, so targets are always taken from the
        // front of the follower list.
        _Type = Type.First;
    }

    private void Update()
    {
        if(_Count >= _Limit)
        {
            if (_Line.activeInHierarchy)
                _Line.SetActive(false);

            _Attacking = true;
            // Clearing _CanSearch every frame here means later trigger entries can no longer start
            // a search.
            _CanSearch = false;
            return;
        }

        if (_Target != null)
        {
            _Laser.LookAt(_Target.position);
            _Line.SetActive(true);
            _LineRen.SetPosition(0, _Laser.position);
            _LineRen.SetPosition(1, _Target.position);

            Kill();
        }
        else if (_CanSearch)
        {
            ShouldSearch();
            _CanSearch = false;
        }
    }

    /// <summary>
    /// The first follower to reach the laser starts the search, as SpikeTrigger starts the spikes.
    /// </summary>
    private void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Player"))
            _CanSearch = true;
    }

    private void Kill()
    {
        // Update calls Kill every frame, so these guards keep a single pending kill and sound; the
        // sound plays at 0.1 s and the kill at 0.49 s.
        if (!IsInvoking("KillTarget"))
            Invoke("KillTarget", 0.49f);

        if (!IsInvoking("KillSound"))
            Invoke("KillSound", 0.1f);
    }

    private void KillSound()
    {
        GameManager.instance.PlayClip(2);
    }

    private void KillTarget()
    {
        if (_Target.GetComponent<MoveTowardsObject>() != null)
            _Target.GetComponent<MoveTowardsObject>().Die(7);

        _Target = null;
        _Count++;
        _CanSearch = true;
    }

    private void ShouldSearch()
    {
        if (_Count == 0 && !_Attacking)
            _Limit = Mathf.CeilToInt((GameManager.instance._Followers.Count + 1) / 3f);

        if(!_Attacking)
        {
            if (_Limit < 1)
                _Limit = 1;
            else if (_Limit > 3)
                _Limit = 3;

            _Attacking = true;
        }

        switch (_Type)
        {
            case Type.Random:
                _Target = GameManager.instance._Followers[UnityEngine.Random.Range(0, GameManager.instance._Followers.Count)].transform;
                break;
            case Type.First:
                _Target = GameManager.instance._Followers[0].transform;
                break;
            case Type.Last:
                _Target = GameManager.instance._Followers[GameManager.instance._Followers.Count - 1].transform;
                break;
        }


        if (_Target != null)
            _Part.SetActive(true);

        _CanSearch = false;
    }
}
