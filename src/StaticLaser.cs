/*
 * Laser group: when _Random is set, each enable turns off one randomly chosen entry of _Lasers.
 * Each disable turns every laser back on, so the next enable starts from a full set.
 */
using UnityEngine;
using DG.Tweening;

public class StaticLaser : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _Lasers = new GameObject[3];
    [SerializeField]
    private Transform[] _Lasers2 = new Transform[3];
    [SerializeField]
    private bool _Random = true;

    private Vector3 scale = Vector3.zero;

    private void OnEnable()
    {
        
        if(_Random)
            _Lasers[Random.Range(0, _Lasers.Length)].SetActive(false);
    }

    private void OnDisable()
    {
        for(int i = 0; i < _Lasers.Length; i++)
        {
            _Lasers[i].SetActive(true);
        }
    }
}
