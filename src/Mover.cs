/*
 * Moves the object along negative z at GameSettings._MainSpeed units per second, and stands still
 * while that speed is below 0.05.
 */
using UnityEngine;
using DG.Tweening;

public class Mover : MonoBehaviour {

    Transform _Transform;

    void Awake () {
        _Transform = transform;
    }
	
	void Update () {

        if (GameSettings._MainSpeed < 0.05f)
            return;

        _Transform.Translate(-Vector3.forward * Time.deltaTime * GameSettings._MainSpeed);
    }
}
