/*
 * Each time it is enabled, it hides every obstacle and then shows one picked at random. The
 * integer Random.Range excludes its upper bound, so the index always falls inside the array.
 */
using UnityEngine;

public class ObstacleManager : MonoBehaviour
{
    [SerializeField] GameObject[] _Obstacles = new GameObject[2];

    void OnEnable()
    {
        for (int i = 0; i < _Obstacles.Length; i++)
        {
            _Obstacles[i].SetActive(false);
        }

        _Obstacles[Random.Range(0, _Obstacles.Length)].SetActive(true);
    }
}
