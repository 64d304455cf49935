/*
 * Moves the object in world space at GameSettings._MainSpeed times _Extra, either straight along
 * negative z or, with _Up set, along (0, 1, -1), so it rises as fast as it comes back.
 */
using UnityEngine;

public class MoverFollower : MonoBehaviour
{
    public bool _Up;
    Transform _Transform;
    public float _Extra = 1f;

    void Awake()
    {
        _Transform = transform;
    }

    void Update()
    {
        if (!_Up)
            _Transform.Translate(-Vector3.forward * Time.deltaTime * _Extra * GameSettings._MainSpeed, Space.World);
        else _Transform.Translate(-new Vector3(0,-1,1) * Time.deltaTime * _Extra * GameSettings._MainSpeed, Space.World);
    }
}
