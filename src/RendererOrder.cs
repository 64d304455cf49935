/*
 * Sets the Renderer's sorting order once in Awake; it is 200 unless set in the inspector.
 */
using UnityEngine;

public class RendererOrder : MonoBehaviour
{
    [SerializeField]
    private int _Order = 200;
    private void Awake()
    {
        GetComponent<Renderer>().sortingOrder = _Order;
    }
}
