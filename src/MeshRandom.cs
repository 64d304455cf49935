/*
 * Picks one of the assigned meshes at random each time it's enabled.
 */
using UnityEngine;

public class MeshRandom : MonoBehaviour
{
    [SerializeField] private Mesh[] _Mesh = new Mesh[2];

    void OnEnable()
    {
        GetComponent<MeshFilter>().mesh = _Mesh[UnityEngine.Random.Range(0, _Mesh.Length)];
    }

}
