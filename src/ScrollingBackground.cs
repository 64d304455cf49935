/*
 * Empty component: Start and Update contain no code, so it has no behaviour.
 */
using UnityEngine;

public class ScrollingBackground : MonoBehaviour
{
    
    void Start()
    {
        
    }

    void Update()
    {
    }
}
