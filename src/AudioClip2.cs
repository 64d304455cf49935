/*
 * Plays its clip once on every enable, unless listener volume is under 0.1. After the clip's
 * length it clears the clip and deactivates the object.
 */
using UnityEngine;

public class AudioClip2 : MonoBehaviour {

    AudioSource source;

    public AudioClip _Clip;
    public float volume;

    private void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        if (AudioListener.volume < 0.1f)
            return;

        source.volume = volume;
        source.clip = _Clip;
        source.Play();

        Invoke("Stop", _Clip.length);
    }

    void Stop()
    {
        source.clip = null;
        this.gameObject.SetActive(false);
    }
}
