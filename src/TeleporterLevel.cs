/*
 * Clears GameSettings._Teleported whenever this object is disabled.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class TeleporterLevel : MonoBehaviour
{
    private void OnDisable()
    {
        GameSettings._Teleported = false;
    }
}
