/*
 * Jumping body reached through the static instance set in Awake, where the last Awake wins. _Jump
 * blocks further jumps until the body hits "Ground".
 */
using UnityEngine;

public class PlayerFollow : MonoBehaviour
{
    public static PlayerFollow instance = null;

    public bool _Jump;

    private void Awake()
    {
        instance = this;
    }

    public void Jump()
    {
        if (!_Jump)
        {
            _Jump = true;
            GetComponent<Rigidbody>().AddForce(Vector3.up * 10, ForceMode.Impulse);
        }
    }

    private void OnCollisionEnter(Collision c)
    {
        if (c.collider.CompareTag("Ground"))
        {
            _Jump = false;
        }
    }

}
