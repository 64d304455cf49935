/*
 * Keeps or disables the object at even odds, decided once in Awake.
 */
using UnityEngine;

public class Smokers : MonoBehaviour
{
    private void Awake()
    {
        gameObject.SetActive(Random.Range(0, 2) != 0);
    }
}
