/*
 * Passes a "Player"-tagged trigger entry to the parent SpikeTrap's Init, which fires once per
 * enable.
 */
using UnityEngine;

public class SpikeTrigger : MonoBehaviour
{
    [SerializeField]
    private SpikeTrap _Parent;

    private void OnTriggerEnter(Collider c)
    {
        if(c.CompareTag("Player"))
        {
            _Parent.Init();
        }
    }
}
