/*
 * The first instance becomes the shared singleton and caches its AudioSource and the initial
 * volume. Any later instance returns early from Awake and never sets its own _Source.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public static MusicController instance = null;
    [HideInInspector] public AudioSource _Source;
    [HideInInspector] public float _Volume;

    void Awake()
    {
        if (instance != null)
            return;

        instance = this;
        _Source = GetComponent<AudioSource>();
        _Volume = _Source.volume;
    }

    public void PlayMusic()
    {
        // Starting only when not already playing means repeated calls never restart the track.
        if(!_Source.isPlaying)
            _Source.Play();
    }
}
