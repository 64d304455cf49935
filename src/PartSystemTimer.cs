/*
 * Removes a particle object once its system's main duration has passed, either by destroying it or
 * by deactivating it. The timer restarts on every enable, so a deactivated object can be reused.
 */
using UnityEngine;

public class PartSystemTimer : MonoBehaviour
{
    [SerializeField] bool _Destroy = true;

    private void OnEnable()
    {
        Invoke("Die", GetComponent<ParticleSystem>().main.duration);
    }

    void Die()
    {
        if (_Destroy)
            Destroy(gameObject);
        else gameObject.SetActive(false);
    }
}
