/*
 * Builds the run as a chain of pooled level chunks plus scattered background props. Spawn picks a
 * chunk key, places the chunk at the end marker of the previous one (latest), and keeps the new
 * chunk's LevelManager._End for the next call. SpawnContinue clears active chunks and restarts the
 * chain near _Spawner. Difficulty swaps the ordinary key set as the score rises, and GameSettings
 * flags limit the special chunks.
 */
using UnityEngine;

public class SceneSpawner : MonoBehaviour
{
    public static SceneSpawner instance = null;

    [SerializeField]
    private Transform _Creator;
    [SerializeField]
    private Transform _Spawner;

    private string[] _CurrentLevels = { "1", "4", "7", "15", "16", "17" };
    private string[] _MediumLevels = { "1", "3", "4", "11", "8", "13", "14", "15", "16", "19" };
    private string[] _HardLevels = { "3", "11", "8", "12", "9", "14", "18", "19" };
    private string[] _LevelsKill = { "6" };
    private string[] _LevelsOver5 = { "5", "20" };
    /// <summary>
    /// Start position of the first chunk, used while latest is still null.
    /// </summary>
    private float _OldZ = 25.4f;
    /// <summary>
    /// Background pool keys, used in turn by _BackgroundIndex.
    /// </summary>
    private string[] _Backgrounds = { "CD", "FM3", "FM", "FM2", "SM1" };
    private int _BackgroundIndex;
    private Transform latest;
    private bool _RandomZ = true;
    private int _Create = 5;
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // These two BG rounds run while _RandomZ is true, so the opening props are scattered ahead
        // of the player. Later props are placed at _Creator's z.
        BG();
        BG();

        for (int i = 0; i < _Create; i++)
        {
            Spawn();
        }
        _RandomZ = false;
    }

    public void CreateBG()
    {
        // Works as a toggle: one call starts BG immediately and every 10 seconds after, and the
        // next call stops it.
        if (!IsInvoking("BG"))
        {
            InvokeRepeating("BG", 0, 10);
        }
        else
        {
            CancelInvoke("BG");
        }
    }

    private void BG()
    {
        // Two independent rolls, 1 in 2 and 1 in 8, so one round places zero, one or two props.
        if (Random.Range(0, 2) == 0)
        {
            Background();
        }

        if (Random.Range(0, 8) == 0)
        {
            Background();
        }
    }

    private void Background()
    {
        GameObject g = ObjectPooling.instance.GetObject(_Backgrounds[_BackgroundIndex]);
        // An empty pool returns before _BackgroundIndex advances, so the same key is tried again
        // next time.
        if (g == null)
            return;

        float z = _Creator.position.z;

        if (_RandomZ)
        {
            // Opening props with _BackgroundIndex 3 or more are kept to z 50-63.
            if (_BackgroundIndex > 2)
                z = Random.Range(50f, 63f);
            else
                z = Random.Range(10f, 63f);
        }

        _BackgroundIndex++;
        if (_BackgroundIndex == _Backgrounds.Length)
        {
            _BackgroundIndex = 0;
        }
        g.transform.position = new Vector3(0, 0, z);
        g.SetActive(true);
    }

    public void Difficulty()
    {
        int score = ScoreManager.instance._ScoreInt;
        // Only ever moves up a level; nothing here sets the opening or medium set back.
        if (score > 1000)
        {
            _CurrentLevels = _HardLevels;
        }
        else if (score > 500)
        {
            _CurrentLevels = _MediumLevels;
        }
    }

    public void Spawn()
    {
        float _NewZ = latest == null ? _OldZ : latest.position.z;

        string _Level = string.Empty;
        int followers = GameManager.instance._Followers.Count + GameManager.instance._Followers2.Count;
        // The teleport chunk needs more than one follower, a score above 500, a 1 in 3 roll and
        // GameSettings._Teleported unset. Setting the flag stops it repeating until something
        // clears the flag.
        if (!GameSettings._Teleported && followers > 1 && Random.Range(0, 3) == 1 && ScoreManager.instance._ScoreInt > 500)
        {
            _Level = _LevelsOver5[Random.Range(0, _LevelsOver5.Length)];
            GameSettings._Teleported = true;
        }

        if (_Level == string.Empty && ScoreManager.instance._ScoreInt > 400)
        {
            // The laser chunk needs a score above 400. It is certain above 10 followers, otherwise
            // a 1 in 10 roll with more than 2 followers, and only while _TargetLaser is unset.
            if (followers > 10 || (Random.Range(0, 10) == 0 && followers > 2))
            {
                if (!GameSettings._TargetLaser)
                {
                    _Level = _LevelsKill[Random.Range(0, _LevelsKill.Length)];
                    GameSettings._TargetLaser = true;
                }
            }
        }

        if (_Level == string.Empty)
            _Level = _CurrentLevels[Random.Range(0, _CurrentLevels.Length)];

        GameObject g = ObjectPooling.instance.GetObject(_Level);
        if (g == null)
        {
            // Falls back to chunk "1" when the chosen pool returns null.
            g = ObjectPooling.instance.GetObject("1");
        }
        g.transform.position = new Vector3(0, 0, _NewZ);
        g.SetActive(true);
        latest = g.GetComponent<LevelManager>()._End;
    }

    public void SpawnContinue()
    {
        // FindObjectsOfType returns only active objects, so only chunks currently in play are
        // switched off.
        LevelManager[] l = FindObjectsOfType<LevelManager>();
        for(int i = 0; i < l.Length; i++)
        {
            l[i].gameObject.SetActive(false);
        }

        GameObject g = ObjectPooling.instance.GetObject("10");
        // The restart chunk "10" is placed 6 units behind the spawner, and latest becomes its end
        // marker so the next Spawn continues from it.
        g.transform.position = new Vector3(0, 0, _Spawner.position.z - 6);
        g.SetActive(true);
        latest = g.GetComponent<LevelManager>()._End;
    }
}
