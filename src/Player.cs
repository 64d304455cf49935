/*
 * Moves the player forward at GameSettings._MainSpeed and keeps an unparented shadow on the ground
 * below it. Both are destroyed on touching a "Death" trigger. Jump works once per landing: a
 * "Ground" collision sets _Grounded and Jump clears it.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    [SerializeField]
    private Transform shadow;
    [SerializeField]
    private GameObject _PartDie;
    [SerializeField]
    private LayerMask _Ground;
    [SerializeField]
    private GameObject _Trail;
    private GameObject trail;
    private bool _Grounded;

    private Transform _ShadowInstance;

    private void Awake()
    {
        _ShadowInstance = Instantiate(shadow, transform.position, Quaternion.identity);
    }

    private void FixedUpdate()
    {
        // Each physics step sets x to 0 and z to the shared speed, keeping only y so gravity and
        // jump impulses still act.
        GetComponent<Rigidbody>().velocity = new Vector3(0, GetComponent<Rigidbody>().velocity.y, GameSettings._MainSpeed);
    }

    private void Update()
    {
        RaycastHit hit;
        // The ray reaches 100 units down. With no hit, hit.collider stays null and the shadow
        // keeps its last position.
        Physics.Raycast(transform.position, Vector3.down, out hit, 100, _Ground);

        if (hit.collider != null)
        {
            _ShadowInstance.position = hit.point;
        }
    }

    private void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Death"))
        {
            Die();
        }
    }

    /// <summary>
    /// The death effect spawns before the player object and its shadow are destroyed.
    /// </summary>
    private void Die()
    {
        Instantiate(_PartDie, transform.position, Quaternion.identity);
        Destroy(_ShadowInstance.gameObject);
        Destroy(gameObject);
    }

    private void OnCollisionEnter(Collision c)
    {
        if (c.collider.CompareTag("Ground"))
        {
            _Grounded = true;
        }
    }

    public void Jump()
    {
        if (_Grounded)
        {
            _Grounded = false;
            GetComponent<Rigidbody>().AddForce(Vector3.up * 10, ForceMode.Impulse);
            GetComponent<Rigidbody>().AddTorque(Vector3.right * 2, ForceMode.VelocityChange);
        }
    }
}
