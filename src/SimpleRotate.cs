using UnityEngine;
using DG.Tweening;

public class SimpleRotate : MonoBehaviour
{
    private void OnEnable()
    {
        // Starts at plus or minus 10 degrees and swings to the other side, 20 degrees in all.
        float z = Random.Range(0, 2) == 1 ? -10 : 10;
        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, z));
        if (z == 350)
        {
            z = -10;
        }
        GetComponent<RectTransform>().DOLocalRotate(new Vector3(0, 0, -z),1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
    }

    /// <summary>
    /// Kills the looping tween so it does not stack on the next enable.
    /// </summary>
    private void OnDisable()
    {
        transform.DOKill();
    }
}
