/*
 * On each enable, waits _Time seconds, fades the Image to transparent over 0.5 s ignoring
 * Time.timeScale, then deactivates the object.
 */
using UnityEngine;
using DG.Tweening;

public class ShortGlow : MonoBehaviour
{
    [SerializeField]
    private float _Time;

    private void OnEnable()
    {
        GetComponent<UnityEngine.UI.Image>().DOFade(0, 0.5f).SetDelay(_Time).SetUpdate(true).OnComplete(() => {
            gameObject.SetActive(false);
        });
    }
}
