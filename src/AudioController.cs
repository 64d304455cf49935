/*
 * Keeps the first instance alive across scene loads. Any later copy destroys its own GameObject in
 * Awake.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {

    public static AudioController instance = null;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }
    }
}
