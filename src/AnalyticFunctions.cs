/*
 * Logs a Flurry "Shop" event whose single "Location" parameter is the string passed in.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using KHD;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AnalyticFunctions : MonoBehaviour {

    public void Shop(string location)
    {
        FlurryAnalytics.Instance.LogEventWithParameters("Shop", new Dictionary<string, string>() { { "Location", location} });
    }
}
