/*
 * Drives one follower character that closes the z gap to a target while on the ground, takes
 * delayed single or double physics jumps with spins, and dies on tagged triggers. Jump(delay)
 * schedules DoJump, which only raises _Jump; FixedUpdate then applies the force, and CalcGrounded
 * clears the jump counters on landing. A death calls GameManager to drop the follower, plays an
 * effect chosen by type, and schedules Deactivate. Burning is a fade countdown that ends in
 * Die(0), started from the GameSettings._Burnt queue on enable or by a BurnDeath trigger. OnEnable
 * and OnDisable reset all per-life state because the same object is enabled again after
 * Deactivate.
 */
using UnityEngine;
using DG.Tweening;
using Random = UnityEngine.Random;

public class MoveTowardsObject : MonoBehaviour
{
    [SerializeField] private GameObject _Shadow;
    [SerializeField] private LayerMask _GroundMask;
    [SerializeField] private GameObject _Teleport;
    [SerializeField] private GameObject _Burn;
    [SerializeField] private MeshRenderer _Renderer;
    [SerializeField] private SpriteRenderer _Burny;
    /// <summary>
    /// Shown with the _Pattern sprite only when GameManager's _CharSel is above zero, hidden
    /// otherwise.
    /// </summary>
    [SerializeField] private SpriteRenderer[] _RendererPattern = new SpriteRenderer[3];
    [HideInInspector] public Transform target;
    [HideInInspector] public bool _Follower2 = false;
    [HideInInspector] public Sprite _Pattern;
    [HideInInspector] public bool _Burning = false;
    /// <summary>
    /// Largest z gap the follower tolerates; a gap above 1.25 units makes CalcTarget close in.
    /// </summary>
    float _Distance = 1.25f;

    bool _Dead, _Grounded;
    /// <summary>
    /// _Double counts jump impulses applied since the last landing, and the impulse taken while it
    /// is 1 adds the flip; _JumpCount counts DoJump calls accepted since landing.
    /// </summary>
    int _Double, _JumpCount;
    bool _InitJump, _Jump;

    /// <summary>
    /// Set when a falling death starts; Update, FixedUpdate and DoJump all stop acting while it is
    /// true.
    /// </summary>
    bool _Fall;

    GameObject _C1, _C2;
    Transform _Transform;
    Transform _Child;
    Rigidbody _Rigidbody;

    Sequence _BurnSequence;

    private void Awake()
    {
        _Transform = transform;
        // GetChild throws unless the object has a first child, and that child has at least two
        // children of its own.
        _Child = _Transform.GetChild(0);
        _Rigidbody = GetComponent<Rigidbody>();

        _C1 = _Child.GetChild(0).gameObject;
        _C2 = _Child.GetChild(1).gameObject;
    }

    private void OnEnable()
    {
        if (GameSettings._IsTeleporting)
        {
            GameObject g = Instantiate(_Teleport, _Transform.position, Quaternion.identity);
            g.transform.localScale = Vector3.one;
        }

        // Every entry of _RendererPattern must be assigned, since each one is touched in both
        // branches.
        if (GameManager.instance._CharSel > 0)
        {
            for (int i = 0; i < _RendererPattern.Length; i++)
            {
                _RendererPattern[i].sprite = _Pattern;
                _RendererPattern[i].gameObject.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < _RendererPattern.Length; i++)
            {
                _RendererPattern[i].gameObject.SetActive(false);
            }
        }
        
        _C1.SetActive(true);
        _C2.SetActive(true);

        // Clears every flag left from the previous life so a reused follower starts
        // grounded-unknown and able to jump.
        _Dead = false;
        _Jump = false;
        _InitJump = false;
        _JumpCount = 0;
        _Double = 0;
        _Grounded = false;
        _Fall = false;

        _Transform.DOKill();
        // OnDisable leaves the scale at zero, so this grows the follower back in over 0.15 s.
        _Transform.DOScale(Vector3.one, 0.15f);

        // GameSettings._Burnt is consumed front first, one entry per enabled follower; a true
        // entry restarts the burn countdown.
        if (GameSettings._Burnt.Count > 0)
        {
            _Burning = GameSettings._Burnt[0];
            GameSettings._Burnt.RemoveAt(0);

            if (_Burning)
            {
                _Burny.gameObject.SetActive(true);
                _BurnSequence = DOTween.Sequence();
                _BurnSequence.Append(_Burny.DOFade(1f, 0.5f));
                _BurnSequence.Append(_Burny.DOFade(0.2f, 0.5f));
                _BurnSequence.Append(_Burny.DOFade(1f, 0.5f));
                _BurnSequence.Append(_Burny.DOFade(0.2f, 0.2f));
                _BurnSequence.Append(_Burny.DOFade(1f, 0.2f));
                _BurnSequence.Append(_Burny.DOFade(0.2f, 0.2f));
                // The fades add up to 3 × 0.5 s + 4 × 0.2 s = 2.3 s before the follower dies with
                // the explosion effect.
                _BurnSequence.Append(_Burny.DOFade(1f, 0.2f)).OnComplete(() =>
                {
                    Die(0);
                });   
                _BurnSequence.Play();
            }
        }
        
    }
    
    private void OnDisable()
    {
        _Burny.gameObject.SetActive(false);
        _Rigidbody.velocity = Vector3.zero;

        _BurnSequence.Kill();
        _Burning = false;
        target = null;
        _Fall = false;

        // Cancels pending DoJump, delayed death effects and the delayed Deactivate.
        CancelInvoke();

        // Stops the endless fall spin (and any jump turn) and sets the mesh upright for reuse.
        _Child.DOKill();
        _Child.localEulerAngles = Vector3.zero;
        _Transform.localScale = Vector3.zero;
    }

    private void FixedUpdate()
    {
        // DoJump runs from Invoke outside physics, so it only sets _Jump and the force is applied
        // here in the physics step.
        if (_Jump)
        {
            if (_Fall)
                return;

            if (_Dead)
                return;

            if (_Double == 1)
            {
                // Completing the running spin first means the angle read below is where that spin
                // ends, not a value partway through it.
                _Child.DOKill(true);

                var init = _Child.rotation.eulerAngles.x;
                var end = 180f - init;
                
                _Child.DOLocalRotate(new Vector3(end, 0, 0), .5f, RotateMode.LocalAxisAdd)
                    .SetEase(Ease.Linear).OnComplete(() => 
                    {
                        _Child.localEulerAngles = Vector3.zero;
                    });
            }

            // Zeroing x and y velocity before a 10 unit VelocityChange makes every jump start at
            // the same upward speed, whatever the current fall speed, while z motion is kept.
            _Rigidbody.velocity = new Vector3(0, 0, _Rigidbody.velocity.z);
            _Rigidbody.AddForce(Vector3.up * 10f, ForceMode.VelocityChange);
            _Child.DOLocalRotate(new Vector3(360, 0, 0), .8f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
            _Jump = false;
            _Double++;
        }
    }

    private void Update()
    {
        if (_Dead)
            return;

        if (_Fall)
            return;

        // Grounded state is refreshed first because CalcTarget only moves the follower when it is
        // grounded.
        CalcGrounded();
        CalcTarget();
    }

    void CalcTarget()
    {
        if (target == null)
            return;

        if (!_Grounded)
            return;

        // nDif is the absolute z gap; for follower z = 5 and target z = 3 it is 2, above 1.25, so
        // the follower steps toward z = 3 at 2 units per second with x and y unchanged.
        Vector3 dif = _Transform.position - target.position;
        var nDif = 0f; 

        if (dif.z > 0)
            nDif = dif.z;
        else if (dif.z < 0)
            nDif = -dif.z;

        if (nDif > _Distance)
        {
            var targetPos = _Transform.position;
            targetPos.z = target.position.z;
            _Transform.position = Vector3.MoveTowards(_Transform.position, targetPos, Time.deltaTime * 2f);
        }
    }

    /// <summary>
    /// Each call queues its own DoJump, so several calls within the delay all arrive and are
    /// filtered there.
    /// </summary>
    public void Jump(float delay)
    {
        Invoke("DoJump", delay);
    }

    void DoJump()
    {
        // With the checks on _JumpCount and _Double, at most two jumps are accepted between
        // landings.
        if (_JumpCount > 1)
            return;

        if (_Fall)
            return;

        if (_Dead)
            return;

        if (_Grounded)
            _InitJump = true;

        if (_Double > 1)
            return;

        _JumpCount++;
        _Jump = true;
    }

    /// <summary>
    /// Tags are tested in order and the first match wins. Fall-type deaths are skipped while a
    /// DoJump is still pending, so a scheduled jump can carry the follower over the hazard.
    /// WaterFall and FallDeath also need no accepted jump since landing.
    /// </summary>
    private void OnTriggerEnter(Collider c)
    {
        if (_Dead)
            return;

        if (c.CompareTag("InstantDeath"))
        {
            Die(0);
            return;
        }
        else if (c.CompareTag("LaserDeath"))
        {
            Die(1);
            // The laser effect from Die(1) is followed by the character explosion as well;
            // Deactivate stays at the 0 s delay already scheduled by Die.
            DeathParticle(0);
            return; 
        }
        else if (c.CompareTag("Death") && !IsInvoking("DoJump"))
        {
            _Jump = false;
            Debug.Log("Death | " + name);
            CancelInvoke("DoJump");
            _Fall = true;
            Die(2);
            return;
        }
        else if (c.CompareTag("InstantDeathWater"))
        {
            Die(6);
            return;
        }
        else if (c.CompareTag("WaterFall") && !IsInvoking("DoJump") && _JumpCount == 0)
        {
            _Jump = false;
            Debug.Log("Death | " + name);
            CancelInvoke("DoJump");
            _Fall = true;
            Die(3);
            return;
        }
        else if (c.CompareTag("FallDeath") && !IsInvoking("DoJump") && _JumpCount == 0)
        {
            _Jump = false;
            Debug.Log("Death | " + name);
            CancelInvoke("DoJump");
            _Fall = true;
            Die(4);
            return;
        }
        else if (c.CompareTag("GearDeath") && !IsInvoking("DoJump"))
        {
            _Jump = false;
            Debug.Log("Death | " + name);
            CancelInvoke("DoJump");
            _Fall = true;
            Die(5);
            return;
        }
        else if (c.CompareTag("BurnDeath"))
        {
            // The burn effect spawns on every BurnDeath entry, but the countdown starts only once
            // per life because _Burning is then true.
            GameObject g = Instantiate(_Burn, _Transform.position, Quaternion.identity);
            g.transform.localScale = Vector3.one;

            if (!_Burning)
            {
                _Burny.gameObject.SetActive(true);
                _BurnSequence = DOTween.Sequence();
                _BurnSequence.Append(_Burny.DOFade(1f, 0.5f));
                _BurnSequence.Append(_Burny.DOFade(0.2f, 0.5f));
                _BurnSequence.Append(_Burny.DOFade(1f, 0.5f));
                _BurnSequence.Append(_Burny.DOFade(0.2f, 0.5f));
                _BurnSequence.Append(_Burny.DOFade(1f, 0.5f));
                _BurnSequence.Append(_Burny.DOFade(0.2f, 0.2f));
                _BurnSequence.Append(_Burny.DOFade(1f, 0.2f));
                _BurnSequence.Append(_Burny.DOFade(0.2f, 0.2f));
                // This countdown lasts 5 × 0.5 s + 4 × 0.2 s = 3.3 s, longer than the one started
                // on enable.
                _BurnSequence.Append(_Burny.DOFade(1f, 0.2f)).OnComplete(() =>
                {
                    Die(0);
                });
                _BurnSequence.Play();
                _Burning = true;
            }
        }
    }

    /// <summary>
    /// Removes the follower from the matching list in GameManager, then plays the death effect and
    /// blocks further triggers through _Dead; a pending burn countdown stops, so it cannot die twice.
    /// </summary>
    public void Die(int type)
    {
        _BurnSequence.Kill();
        if (!_Follower2)
            GameManager.instance.RemoveFollower(this);
        else GameManager.instance.RemoveFollower2(this);

        DeathParticle(type);
        _Dead = true;
    }

    /// <summary>
    /// Spawns death particles depending on type of death
    /// </summary>
    void DeathParticle(int type)
    {
        // delay is how long the follower stays visible before Deactivate; for example, type 2
        // starts FallDown at once and deactivates 3 s later.
        float delay = 0f;
        switch (type)
        {
            case -1:
                _Transform.DOScale(Vector3.zero, 0.25f);
                delay = 0.3f;
                GameObject g = Instantiate(_Teleport, _Transform.position, Quaternion.identity);
                g.transform.localScale = Vector3.one;
                break;
            case 0:
                CharacterExplode();
                break;
            case 1:
                // add is false, so an exhausted pool shows no effect and is not extended.
                GameObject laser = ObjectPooling.instance.GetObject("LaserDie", false);
                if (laser != null)
                {
                    laser.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    laser.transform.position = _Transform.position;
                    laser.SetActive(true);
                }
                break;
            case 2:
                delay = 3f;
                FallDown();
                break;
            case 3:
                delay = .15f;
                Invoke("WaterExplode", 0.15f);
                break;
            case 4:
                delay = 4f;
                Invoke("FallDown", .25f);
                break;
            case 5:
                delay = .15f;
                Invoke("CharacterExplode", 0.15f);
                break;
            case 6:
                WaterExplode();
                break;
            case 7:
                GameObject targetLaser = ObjectPooling.instance.GetObject("TargetLaserDie", false);
                if (targetLaser != null)
                {
                    targetLaser.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    targetLaser.transform.position = _Transform.position;
                    targetLaser.SetActive(true);
                }
                break;
        }

        // Only the first death schedules Deactivate, so its delay wins over any later call.
        if (!IsInvoking("Deactivate"))
        {
            Invoke("Deactivate", delay);
        }
    }

    void Deactivate()
    {
        gameObject.SetActive(false);
    }

    void FallDown()
    {
        // Spins endlessly while shrinking; the loop ends when Deactivate disables the object and OnDisable
        // runs.
        _Child.DOLocalRotate(new Vector3(-360, 0, 0), .8f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
        _Transform.DOScale(Vector3.one * 0.2f, 1f).SetDelay(.25f);
    }

    void WaterExplode()
    {
        GameObject water = ObjectPooling.instance.GetObject("WaterDie", false);
        if (water != null)
        {
            water.transform.position = _Transform.position;
            water.transform.localRotation = Quaternion.Euler(Vector3.zero);
            water.SetActive(true);
        }
    }

    void CharacterExplode()
    {
        GameObject explode = ObjectPooling.instance.GetObject("CharacterDie", false);

        if (explode != null)
        {
            // The particles take the material's _MainColor, or red while burning, always at full
            // alpha.
            Color col = _Renderer.sharedMaterial.GetColor("_MainColor");

            if (_Burning)
                col = Color.red;

            col.a = 1f;
            var main = explode.GetComponent<ParticleSystem>().main;
            main.startColor = col;

            explode.transform.position = _Transform.position;
            explode.SetActive(true);
        }
    }

    void CalcGrounded()
    {
        RaycastHit hit;
        // Ground is anything on _GroundMask within 0.25 units straight below the object's pivot.
        Physics.Raycast(_Transform.position, Vector3.down, out hit, 0.25f, _GroundMask);

        if (hit.collider != null)
        {
            // Counters and rotation are reset only on the frame of landing, so a spin that begins
            // on the ground is not cut off every frame.
            if (!_Grounded)
            {
                _Grounded = true;
                _Double = 0;
                _InitJump = false;
                _JumpCount = 0;
                _Child.DOKill();
                _Child.localEulerAngles = Vector3.zero;
            }
        }
        else
        {
            if(hit.collider == null)
            {
                _Grounded = false;
            }
        }
    }
}
