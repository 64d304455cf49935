/*
 * Shop panel for four upgrades bought with gems: a gem level, a score level, the starting clone
 * count and a one-off Max Cloner flag. Awake loads them from obscured prefs into GameSettings and
 * shows the owned indicators. UpgradeInfo fills in the panel, sets the shared cost and binds Buy
 * to one purchase method. That method spends the gems, raises the level, saves it, refreshes the
 * indicators and closes the panel.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BonusFunctions : MonoBehaviour {

    [SerializeField]
    private GameObject _Max;
    [SerializeField]
    private RectTransform _Info;
    [SerializeField]
    private TextMeshProUGUI _Title;
    [SerializeField]
    private TextMeshProUGUI _Desc;
    [SerializeField]
    private Button _Buy;
    [SerializeField]
    private Sprite _MaxCloner;
    [SerializeField]
    private Image _BuyCenter;
    [SerializeField]
    private GameObject[] _Gems = new GameObject[4];
    [SerializeField]
    private GameObject[] _Scores = new GameObject[4];
    [SerializeField]
    private GameObject[] _Clones = new GameObject[4];
    [SerializeField]
    private Sprite[] _CloneSprs = new Sprite[4];
    [SerializeField]
    private Sprite[] _ScoreSprs = new Sprite[4];
    [SerializeField]
    private Sprite[] _GemSprs = new Sprite[4];

    /// <summary>
    /// The purchase methods read whatever value UpgradeInfo last wrote, so UpgradeInfo must run
    /// before a buy. The 10 applies only before that.
    /// </summary>
    int cost = 10;

    private void Awake()
    {

        // When a key is missing, the defaults apply: gem level 0 with factor 1.0, 1 starting
        // clone, score level 0 with value 1.0, and no Max Cloner.
        GameSettings._GemBought = ObscuredPrefs.GetInt("GemBonus", 0);
        GameSettings._GemIncrease = ObscuredPrefs.GetFloat("GemIncrease", 1.0f);

        GameSettings._StartingClones = ObscuredPrefs.GetInt("StartClone", 1);

        GameSettings._ScoreBought = ObscuredPrefs.GetInt("ScoreBonus", 0);
        GameSettings._ScoreIncrease = ObscuredPrefs.GetFloat("ScoreIncrease", 1.0f);

        GameSettings._MaxDuplicator = ObscuredPrefs.GetBool("MaxDup");

        CheckBonuses();
    }

    public void CoinIncrease()
    {
        // The test `> cost - 1` means at least cost: with cost 20, 20 gems pass and 19 fail.
        if(GameManager.instance._Gems > cost - 1)
        {
            // The gem reward type is set to 1 before AddGem, and GemParticle is given false for a
            // spend.
            GameSettings._GemRewardType = 1;
            GameManager.instance.AddGem(-cost);
            MenuManager.instance.GemParticle(false);

            // The gem level is capped at 4, which matches the four _Gems indicators.
            if (GameSettings._GemBought < 4)
                GameSettings._GemBought++;
            else
                return;

            // The factor falls by 0.1 per level: level 2 gives 1.0 - 0.2 = 0.8.
            GameSettings._GemIncrease = 1.0f - (GameSettings._GemBought * 0.1f);

            ObscuredPrefs.SetInt("GemBonus", GameSettings._GemBought);
            ObscuredPrefs.SetFloat("GemIncrease", GameSettings._GemIncrease);
            ObscuredPrefs.Save();

            CheckBonuses();
            Close(false);
        }
    }

    public void ScoreIncrease()
    {
        if (GameManager.instance._Gems > cost - 1)
        {
            GameSettings._GemRewardType = 1;
            GameManager.instance.AddGem(-cost);
            MenuManager.instance.GemParticle(false);

            if (GameSettings._ScoreBought < 4)
                GameSettings._ScoreBought++;
            else
                return;

            // The value is level × 0.05, so level 3 gives 0.15. This replaces the 1.0 loaded when
            // no key exists.
            GameSettings._ScoreIncrease = GameSettings._ScoreBought * 0.05f;

            ObscuredPrefs.SetInt("ScoreBonus", GameSettings._ScoreBought);
            ObscuredPrefs.SetFloat("ScoreIncrease", GameSettings._ScoreIncrease);
            ObscuredPrefs.Save();

            CheckBonuses();
            Close(false);
        }
    }

    public void StartingIncrease()
    {
        if (GameManager.instance._Gems > cost - 1)
        {
            GameSettings._GemRewardType = 1;
            GameManager.instance.AddGem(-cost);
            MenuManager.instance.GemParticle(false);
            // Clones start at 1 and are capped at 5, which gives four clone indicators.
            if (GameSettings._StartingClones < 5)
                GameSettings._StartingClones++;
            else
                return;

            ObscuredPrefs.SetInt("StartClone", GameSettings._StartingClones);
            ObscuredPrefs.Save();

            CheckBonuses();
            Close(false);
        }
    }

    public void MaxDuplicator()
    {
        if (GameManager.instance._Gems > cost - 1)
        {
            GameSettings._GemRewardType = 1;
            GameManager.instance.AddGem(-cost);
            MenuManager.instance.GemParticle(false);

            GameSettings._MaxDuplicator = true;

            ObscuredPrefs.SetBool("MaxDup", GameSettings._MaxDuplicator);
            ObscuredPrefs.Save();

            CheckBonuses();
            Close(false);
        }
    }

    /// <summary>
    /// Indicators are only switched on here, never off. For clones, the first count − 1 entries are
    /// shown, so 3 clones lights indices 0 and 1.
    /// </summary>
    void CheckBonuses()
    {
        if (GameSettings._GemBought > 0)
        {
            for(int i = 0; i < GameSettings._GemBought; i++)
            {
                _Gems[i].SetActive(true);
            }
        }

        if (GameSettings._ScoreBought > 0)
        {
            for (int i = 0; i < GameSettings._ScoreBought; i++)
            {
                _Scores[i].SetActive(true);
            }
        }

        for (int i = 0; i < GameSettings._StartingClones - 1; i++)
        {
            _Clones[i].SetActive(true);
        }

        if (GameSettings._MaxDuplicator)
        {
            _Max.SetActive(true);
        }
    }

    public void Close(bool open)
    {
        if(!open)
        {
            // Shrinks the panel to zero, then hides it, and the Buy button loses its handler so a
            // closed panel buys nothing. Opening reactivates it first so the grow tween is visible.
            _Buy.onClick.RemoveAllListeners();
            _Info.DOScale(Vector3.zero, 0.5f).OnComplete(() =>
            _Info.gameObject.SetActive(false));
        }
        else
        {
            _Info.gameObject.SetActive(true);
            _Info.DOScale(Vector3.one, 0.5f);
        }
    }

    public void UpgradeInfo(int type)
    {
        // DOKill stops a closing tween, so its OnComplete cannot hide the panel after it reopens.
        // Clearing listeners keeps exactly one purchase bound.
        _Info.DOKill();
        _Buy.onClick.RemoveAllListeners();

        switch(type)
        {
            case 0:
                // The title shows the next level. With 1 level bought, it reads "20% Gem
                // Increase".
                _Title.text = ((GameSettings._GemBought + 1) * 10) + "% Gem Increase";
                _Desc.text = "Increase the amount of Gems by " + ((GameSettings._GemBought + 1) * 10) + "%.";
                // At the cap, the text still updates, but the panel is not opened, Buy has no
                // handler and cost is unchanged.
                if(GameSettings._GemBought < 4)
                {
                    // The price is 20 × (level + 1), so 20 up to 80. The sprite index is the
                    // current level, 0 to 3.
                    cost = 20 * (GameSettings._GemBought + 1);
                    _Buy.GetComponentInChildren<TextMeshProUGUI>().text = "<sprite=0>" + cost + " BUY NOW";
                    Close(true);
                    _Buy.onClick.AddListener(() =>
                    {
                        CoinIncrease();
                    });
                    _BuyCenter.sprite = _GemSprs[GameSettings._GemBought];
                    _BuyCenter.SetNativeSize();
                }
                break;

            case 1:
                _Title.text = ((GameSettings._ScoreBought + 1) * 5) + "% Score Increase";
                _Desc.text = "Increase your total score by " + ((GameSettings._ScoreBought + 1) * 5) + "%.";
                if (GameSettings._ScoreBought < 4)
                {
                    // The price is 15 × (level + 1), so 15 up to 60.
                    cost = 15 * (GameSettings._ScoreBought + 1);
                    _Buy.GetComponentInChildren<TextMeshProUGUI>().text = "<sprite=0>" + cost + " BUY NOW";
                    Close(true);
                    _Buy.onClick.AddListener(() =>
                    {
                        ScoreIncrease();
                    });
                    _BuyCenter.sprite = _ScoreSprs[GameSettings._ScoreBought];
                    _BuyCenter.SetNativeSize();
                }
                break;

            case 2:
                _Title.text = (GameSettings._StartingClones + 1) + " Starting Clones";
                _Desc.text = "Increase your starting clones to " + (GameSettings._StartingClones + 1) + ".";
                if (GameSettings._StartingClones < 5)
                {
                    // The price is 10 × current clones, so 1 clone costs 10. The sprite index is
                    // clones − 1, 0 to 3.
                    cost = 10 * (GameSettings._StartingClones);
                    _Buy.GetComponentInChildren<TextMeshProUGUI>().text = "<sprite=0>" + cost + " BUY NOW";
                    Close(true);
                    _Buy.onClick.AddListener(() =>
                    {
                        StartingIncrease();
                    });
                    _BuyCenter.sprite = _CloneSprs[GameSettings._StartingClones - 1];
                    _BuyCenter.SetNativeSize();
                }
                break;

            case 3:
                _Title.text = "Max Cloner";
                _Desc.text = "Gives a chance to get full waves from a cloning station.";
                if (!GameSettings._MaxDuplicator)
                {
                    // Max Cloner is a flat 200. It is offered only while the flag is unset. A type
                    // outside 0 to 3 only kills the tween and clears Buy.
                    cost = 200;
                    _Buy.GetComponentInChildren<TextMeshProUGUI>().text = "<sprite=0>" + cost + " BUY NOW";
                    Close(true);
                    _Buy.onClick.AddListener(() =>
                    {
                        MaxDuplicator();
                    });
                    _BuyCenter.sprite = _MaxCloner;
                    _BuyCenter.SetNativeSize();
                }
                break;
        }
    }
}
