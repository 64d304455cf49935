/*
 * Fills the energy bar over six seconds, showing 0.5 at t = 3, then loads the scene at build index
 * 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour
{
    [SerializeField]
    private _2dxFX_EnergyBar _Bar;

    IEnumerator Start()
    {
        float t = 0;
        while(t < 6)
        {
            t += Time.deltaTime;
            _Bar.BarProgress = t / 6;
            yield return null;
        }
        Splash();
    }

    void Splash()
    {
        SceneManager.LoadScene(1);
    }
}
