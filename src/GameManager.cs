/*
 * Drives one round of play. On load it fades in the screen and restores gems, mute state, unlocked
 * characters and the selected character from ObscuredPrefs. StartGame then uses up any stored
 * boosters and spawns the first followers. Followers sit in two chains where each member targets
 * the one ahead and the head targets _Target, and AddFollower and RemoveFollower keep those links
 * intact as members join or leave. In the InGame state, each click makes every follower jump in a
 * staggered wave, and the round ends once both chains are empty outside a teleport.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
public class GameManager : MonoBehaviour
{
    [Header("Audio")]
    [SerializeField]
    private AudioClip _GemClip, _ScoreClip, _BoostAddClip, _TeleporterClip, _CloneClip, _LaserClip;

    [Header("Gameplay")]
    [SerializeField]
    private GameObject _Player;
    [SerializeField]
    private Transform _Spawner;

    [Header("UI")]
    [SerializeField]
    private TextMeshProUGUI _GemText;
    [SerializeField]
    private TextMeshProUGUI _GemText2;
    [SerializeField]
    private Material _FollowerMat;
    [SerializeField]
    private RectTransform _CharContent;
    [SerializeField]
    private Image[] _MuteImage = new Image[2];
    [SerializeField]
    private Sprite[] _MuteSprs = new Sprite[4];
    [SerializeField]
    private RectTransform[] _UIElements;

    [Header("Patterns")]
    [SerializeField]
    private Sprite[] _Patterns = new Sprite[8];
    [SerializeField]
    private Color[] _PatternsC = new Color[2];
    /// <summary>
    /// The three sprites that followers cycle through; character 0 keeps the entries assigned here.
    /// </summary>
    [SerializeField]
    private Sprite[] _Txts = new Sprite[3];

    [SerializeField]
    private float _Offset = 2f;

    public Sprite[] _Icons = new Sprite[2];
    public GameObject[] _RewardButtons = new GameObject[2];
    public GameObject[] _IAPNoAds = new GameObject[2];
    public GameObject[] _IAPRestore = new GameObject[2];
    public Button[] _IAPGems = new Button[3];

    [SerializeField]
    private GameObject[] _UIBoosters = new GameObject[3];

    /// <summary>
    /// Jump stagger in seconds between consecutive followers; SetDelay sets it to zero.
    /// </summary>
    private float _TimeAdd = 0.1f;
    /// <summary>
    /// Set by StartGame from a stored booster and cleared by the CreateStartFollower call that uses
    /// it.
    /// </summary>
    private bool _MaxClones;

    [HideInInspector]
    public bool _TwoTimesScore, _DoubleCloneBooster;

    /// <summary>
    /// _TextureCount indexes _Txts and cycles 0, 1, 2; _Mute is 0 for sound on and 1 for off, and
    /// it is persisted under "Mute".
    /// </summary>
    private int _TextureCount, _Mute;

    [HideInInspector]
    public static GameManager instance = null;

    [HideInInspector]
    public int _Gems, _CharSel;

    [HideInInspector]
    public List<MoveTowardsObject> _Followers = new List<MoveTowardsObject>(),
    _Followers2 = new List<MoveTowardsObject>();

    [HideInInspector]
    public Transform _Target;

    [HideInInspector]
    public Image _Fade;

    [SerializeField]
    private BoosterFunctionsPopup _BoosterPopup;

    private void Awake()
    {
        instance = this;

        GameSettings._Gap = 1f;
        GameSettings._MainSpeed = 0f;
        // Game time runs at 1.6 times normal speed; the fade below uses SetUpdate(true), so its
        // timing ignores this scale.
        Time.timeScale = 1.6f;

        _Fade.color = Color.white;
        // Starts opaque white, waits 0.5 s, fades out over 1 s, then disables the image.
        _Fade.DOFade(0f, 1f).SetUpdate(true).SetDelay(0.5f).OnComplete(delegate
        {
            _Fade.gameObject.SetActive(false);
        });

        _Gems = ObscuredPrefs.GetInt("GEM", 0);
        _Mute = ObscuredPrefs.GetInt("Mute", 0);

        GameSettings._CharsUnlocked.Clear();
        // Adds one unlock flag per child of _CharContent, read from keys CU0, CU1 and so on; the
        // static list is cleared first so a scene reload does not append duplicates.
        for (int i = 0; i < _CharContent.childCount; i++)
        {
            GameSettings._CharsUnlocked.Add(ObscuredPrefs.GetInt("CU" + i, 0));
        }

        _CharSel = ObscuredPrefs.GetInt("CS", 0);

        // A zero amount only refreshes the gem label and saves, with no gem sound.
        AddGem(0);

        CheckNoAds();
        // Passing false applies the stored mute state without toggling it, and also starts the
        // music.
        Mute(false);
    }

    public void CheckNoAds()
    {
        // When no-ads has been purchased, hides every no-ads and restore button; otherwise it
        // leaves them unchanged.
        if (Priretro.Ads.AdsController.instance.purchasedNoAds)
        {
            for (int i = 0; i < _IAPNoAds.Length; i++)
            {
                _IAPNoAds[i].SetActive(false);
            }

            for (int i = 0; i < _IAPRestore.Length; i++)
            {
                _IAPRestore[i].SetActive(false);
            }
        }
    }

    public void StartGame()
    {
        GameSettings._RoundPlays++;
        ObscuredPrefs.SetInt("RDS", GameSettings._RoundPlays);
        ObscuredPrefs.Save();

        _BoosterPopup.Done();

        // Tints the follower material with the selected character's colour, so _PatternsC needs an
        // entry for every selectable character.
        _FollowerMat.SetColor("_MainColor", _PatternsC[_CharSel]);
        // Character 0 keeps the default _Txts. For _CharSel 2, id is 3, so _Txts receives
        // _Patterns[3], [4] and [5].
        if (_CharSel > 0)
        {
            int id = (_CharSel - 1) * 3;

            _Txts[0] = _Patterns[id];
            _Txts[1] = _Patterns[id + 1];
            _Txts[2] = _Patterns[id + 2];
        }
        _Patterns = null;

        // Update does nothing until the state below is InGame; the speed is raised at the same
        // moment.
        GameSettings._MainSpeed = 10f;
        MenuManager.instance._CurrentState = GameState.InGame;
        AddGem(0);

        ScoreManager.instance.UpdateScore();

        // Each stored booster is used up once per round: its flag and UI icon turn on and its
        // stored count drops by one, and the new counts are saved below.
        if(GameSettings._DoubleCloneBooster > 0)
        {
            _DoubleCloneBooster = true;

            _UIBoosters[2].SetActive(true);

            GameSettings._DoubleCloneBooster--;
        }

        if (GameSettings._StartMaxClonesBooster > 0)
        {
            _MaxClones = true;

            _UIBoosters[1].SetActive(true);

            GameSettings._StartMaxClonesBooster--;
        }

        if (GameSettings._TwoTimesScoreBooster > 0)
        {
            _TwoTimesScore = true;

            _UIBoosters[0].SetActive(true);

            GameSettings._TwoTimesScoreBooster--;
        }

        // Must come after the booster checks, because CreateStartFollower reads _MaxClones.
        CreateStartFollower();

        ObscuredPrefs.SetInt("DoubleBooster", GameSettings._DoubleCloneBooster);
        ObscuredPrefs.SetInt("MaxClones", GameSettings._StartMaxClonesBooster);
        ObscuredPrefs.SetInt("TwoTimes", GameSettings._TwoTimesScoreBooster);

        ObscuredPrefs.Save();
    }

    public void PlayClip(int i)
    {
        // Plays a clip through a pooled "AudioStuff" object; if the pool returns null, nothing
        // plays. Index 0 is the teleporter clip at volume 0.8, and 1 to 5 are clone, laser, gem,
        // score and boost-add at full volume. Any other index activates the object with whatever
        // clip and volume it already had.
        GameObject g = ObjectPooling.instance.GetObject("AudioStuff");
        if (g != null)
        {
            Debug.Log("AUDIO");
            AudioClip2 c = g.GetComponent<AudioClip2>();
                switch (i)
                {
                    case 0:
                        c.volume = 0.8f;
                        c._Clip = _TeleporterClip;
                        break;

                    case 1:
                        c.volume = 1f;
                        c._Clip = _CloneClip;
                        break;

                    case 2:
                        c.volume = 1f;
                        c._Clip = _LaserClip;
                        break;

                    case 3:
                        c.volume = 1f;
                        c._Clip = _GemClip;
                        break;

                    case 4:
                        c.volume = 1f;
                        c._Clip = _ScoreClip;
                        break;

                    case 5:
                        c.volume = 1f;
                        c._Clip = _BoostAddClip;
                        break;
                }

            g.SetActive(true);
        }
        
    }

    void Ready()
    {

    }

    /// <summary>
    /// If MenuManager's _CanContinue is true, spawns 10 followers when the max-clones booster is
    /// armed (and disarms it), otherwise GameSettings._StartingClones followers. If _CanContinue is
    /// false, it spawns exactly one follower.
    /// </summary>
    public void CreateStartFollower()
    {
        if (MenuManager.instance._CanContinue)
        {
            if (_MaxClones)
            {
                _MaxClones = false;

                for (int i = 0; i < 10; i++)
                {
                    CreateFollower(_Spawner.position);
                }
            }
            else
            {
                for (int i = 0; i < GameSettings._StartingClones; i++)
                {
                    CreateFollower(_Spawner.position);
                }
            }
        }
        else
        {
            CreateFollower(_Spawner.position);
        }
    }

    /// <summary>
    /// Adds amt (which may be zero) to the total, saves it under "GEM" immediately and updates the
    /// label; only positive amounts play the gem clip.
    /// </summary>
    public void AddGem(int amt)
    {
        _Gems += amt;

        ObscuredPrefs.SetInt("GEM", _Gems);
        ObscuredPrefs.Save();

        _GemText.text = _Gems.ToString();

        if(amt > 0)
        {
            PlayClip(3);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (MenuManager.instance._CurrentState != GameState.InGame)
        {
            return;
        }

        // Counts _GemTime down while it is positive, so on the last frame it can end slightly
        // below zero.
        if(GameSettings._GemTime > 0)
        {
            GameSettings._GemTime -= Time.deltaTime;
        }

        if (Input.GetMouseButtonDown(0))
        {
            Jump();
        }

        // The round ends when both chains are empty, except while a teleport is in progress.
        if(_Followers.Count == 0 && _Followers2.Count == 0 && !GameSettings._IsTeleporting)
        {
            MenuManager.instance.GameOver();
        }

    }

    /// <summary>
    /// Textures cycle through _Txts, so the first, fourth and seventh followers get _Txts[0]. A
    /// follower joining a non-empty chain targets the current tail. Unless the game is splitting,
    /// it is also placed at the tail's z minus _Offset * _Gap, which with the defaults 2 and 1 puts
    /// it 2 units behind. The first follower targets _Target and is not activated here.
    /// </summary>
    public void AddFollower(MoveTowardsObject follower)
    {
        follower._Pattern = _Txts[_TextureCount];

        _TextureCount++;

        if (_TextureCount > 2)
        {
            _TextureCount = 0;
        }

        if (_Followers.Count > 0)
        {
            follower.target = _Followers.Last().transform;

            Vector3 t = follower.transform.position;
            if (!GameSettings._IsSplitting)
            {
                t.z = follower.target.position.z;
                t.z -= _Offset * GameSettings._Gap;
            }
            follower.transform.position = t;
            follower.gameObject.SetActive(true);

            follower.name = "Follower: " + _Followers.Count;
        }
        else
        {
            follower.target = _Target;
        }

        _Followers.Add(follower);
    }

    public void RemoveFollower(MoveTowardsObject follower)
    {
        // Finds the follower that targets the removed one and points it at the removed one's
        // target, closing the gap. Removing the tail finds no such follower.
        MoveTowardsObject next = _Followers.Find(f => f.target == follower.transform);

        if (next != null && follower != null)
        {
            next.target = follower.target;
        }

        _Followers.Remove(follower);

        if (_Followers.Count == 0)
        {
            return;
        }

        if (_Followers[0].GetInstanceID() == follower.GetInstanceID() && _Followers.Count > 0)
        {
            _Followers[0].target = _Target;
        }
    }

    /// <summary>
    /// Only p.z is kept: x is forced to 0 and y to 1.8, or to 1.5 while teleporting. A pooled
    /// "Follower" is then linked into the main chain before it is activated.
    /// </summary>
    public void CreateFollower(Vector3 p)
    {
        p.x = 0f;
        if (!GameSettings._IsTeleporting)
        {
            p.y = 1.8f;
        }
        else
        {
            p.y = 1.5f;
        }

        GameObject g = ObjectPooling.instance.GetObject("Follower");
        g.transform.position = p;

        AddFollower(g.GetComponent<MoveTowardsObject>());
        g.SetActive(true);
    }
    /// <summary>
    /// Links into the second chain the same way as AddFollower, but it reads _Txts[_TextureCount]
    /// without advancing the index. Each new member therefore gets the pattern the next main
    /// follower would receive.
    /// </summary>
    public void AddFollower2(MoveTowardsObject follower)
    {
        follower._Pattern = _Txts[_TextureCount];

        if (_Followers2.Count > 0)
        {
            follower.target = _Followers2.Last().transform;

            Vector3 t = follower.transform.position;
            if (!GameSettings._IsSplitting)
            {
                t.z = follower.target.position.z;
                t.z -= _Offset * GameSettings._Gap;
            }
            follower.transform.position = t;
            follower.gameObject.SetActive(true);

            follower.name = "Follower2: " + _Followers2.Count;
        }
        else
        {
            follower.target = _Target;
        }

        _Followers2.Add(follower);
    }

    public void RemoveFollower2(MoveTowardsObject follower)
    {
        MoveTowardsObject next = _Followers2.Find(f => f.target == follower.transform);

        if (next != null && follower != null)
        {
            next.target = follower.target;
        }

        _Followers2.Remove(follower);

        if (_Followers2.Count == 0)
        {
            return;
        }

        if (_Followers2[0].GetInstanceID() == follower.GetInstanceID() && _Followers2.Count > 0)
        {
            _Followers2[0].target = _Target;
        }
    }

    /// <summary>
    /// Unlike CreateFollower, this instantiates a new copy of _Player rather than using the pool,
    /// and it uses y 17.5 while teleporting; _Follower2 is set only after linking.
    /// </summary>
    public void CreateFollower2(Vector3 p)
    {
        p.x = 0f;
        if (!GameSettings._IsTeleporting)
        {
            p.y = 1.8f;
        }
        else
        {
            p.y = 17.5f;
        }

        GameObject g = Instantiate(_Player, p, Quaternion.identity);
        
        AddFollower2(g.GetComponent<MoveTowardsObject>());

        g.GetComponent<MoveTowardsObject>()._Follower2 = true;

        g.SetActive(true);
    }

    /// <summary>
    /// Clicks over the listed UI rects are ignored. Each chain jumps in order with delays 0,
    /// _TimeAdd, 2*_TimeAdd and so on, so with 0.1 the third follower jumps after 0.2 s. Null
    /// entries are skipped and do not use up a delay step.
    /// </summary>
    public void Jump()
    {
        if(isMouseOverUI())
        {
            return;
        }

        float delay = 0f;

        for (int i = 0; i < _Followers.Count; i++)
        {
            if (_Followers[i] == null)
            {
                continue;
            }

            _Followers[i].Jump(delay);

            delay += _TimeAdd;
        }

        delay = 0f;

        for (int i = 0; i < _Followers2.Count; i++)
        {
            if (_Followers2[i] == null)
            {
                continue;
            }

            _Followers2[i].Jump(delay);

            delay += _TimeAdd;
        }
    }

    /// <summary>
    /// Fades the overlay in over 0.5 s and then loads scene index 1; GameSettings statics keep
    /// their values across the reload.
    /// </summary>
    public void Restart()
    {  
        _Fade.gameObject.SetActive(true);
        _Fade.DOFade(1f, 0.5f).OnComplete(delegate
        {
            SceneManager.LoadScene(1);
        });
    }

    /// <summary>
    /// After this call, every follower in a chain jumps at the same moment.
    /// </summary>
    public void SetDelay()
    {
        _TimeAdd = 0f;
    }

    /// <summary>
    /// Empties both lists but leaves the followers' objects untouched.
    /// </summary>
    public void Clear()
    {
        _Followers.Clear();
        _Followers2.Clear();
    }

    /// <summary>
    /// With user true, _Mute flips; with false, it keeps its value and the music starts. The state
    /// is then applied and saved. Sound on restores the listener volume and the music source
    /// volume; sound off sets the listener volume to 0 and clears _Music and _SFX.
    /// </summary>
    public void Mute(bool user)
    {
        if (user)
        {
            if (_Mute == 0)
            {
                _Mute = 1;
            }
            else
            {
                _Mute = 0;
            }
        }
        else
        {
            MusicController.instance.PlayMusic();
        }

        switch(_Mute)
        {
            case 0:
                _MuteImage[0].sprite = _MuteSprs[0];
                AudioListener.volume = 1f;
                GameSettings._Music = true;
                MusicController.instance._Source.volume = MusicController.instance._Volume;
                GameSettings._SFX = true;
                break;
            case 1:
                _MuteImage[0].sprite = _MuteSprs[3];
                AudioListener.volume = 0f;
                GameSettings._Music = false;
                GameSettings._SFX = false;
                break;
        }

        _MuteImage[1].sprite = _MuteImage[0].sprite;

        ObscuredPrefs.SetInt("Mute", _Mute);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Tests the mouse position against each active rect using corner 0 (bottom-left) and corner 2
    /// (top-right), with lower bounds inclusive and upper bounds exclusive. Screen pixels and world
    /// corners agree for rects on a screen space overlay canvas.
    /// </summary>
    public bool isMouseOverUI()
    {
        Vector2 mPos = Input.mousePosition;

        foreach (RectTransform r in _UIElements)
        {
            // activeSelf ignores the parents' state, so a rect under an inactive parent is still
            // tested.
            if (!r.gameObject.activeSelf)
            {
                continue;
            }

            Vector3[] corners = new Vector3[4];
            r.GetWorldCorners(corners);

            if (mPos.x >= corners[0].x && mPos.x < corners[2].x && mPos.y >= corners[0].y && mPos.y < corners[2].y)
            {
                //Mouse is over the Object
                return true;
            }
        }

        return false;
    }

    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }
}
