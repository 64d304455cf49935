/*
 * Runs the menu and game-over flow around each round. It swaps between two canvases and starts
 * play through GameManager and SceneSpawner. At game over it ramps the main speed to zero, counts
 * plays toward an interstitial ad or offers a one-time rewarded continue, then animates the final
 * score with bought and doubled bonuses. State is shared through the static instance,
 * _CurrentState, GameSettings statics and ObscuredPrefs. A continue runs ShowContinue, then
 * ContinueSuccess, then ContinueStart. Restart and Restart2 reload scene 1, and
 * GameSettings._Restart decides whether Awake skips the start menu.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using Priretro.Ads;
using Priretro.Analytics;
using CodeStage.AntiCheat.ObscuredTypes;

public class MenuManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake to the most recent instance; ContinueStart also writes the state through it.
    /// </summary>
    public static MenuManager instance = null;
    public GameState _CurrentState;
    [Header("UI")]
    [SerializeField] private GameObject _Canvas;
    [SerializeField] private GameObject _Canvas1;
    [SerializeField] private GameObject _ScoreMenu;
    [SerializeField] private GameObject _GameOverMenu;
    [SerializeField] private GameObject _CurrencyMenu;
    [SerializeField] private GameObject _PauseMenu;
    [SerializeField] private GameObject _StartMenu;
    [SerializeField] private GameObject _Instructions;
    [SerializeField] private GameObject _Boost;
    [SerializeField] private TweenParent[] _StartTweens = new TweenParent[2];
    [SerializeField] private RectTransform[] _GemParticles = new RectTransform[2];
    [SerializeField] private Button _RestartBtn;
    [SerializeField] private Button[] _CloseBtns = new Button[2];
    [SerializeField] private GameObject _Rate;
    [SerializeField] private GameObject _Info;

    [Header("Text")]
    [SerializeField] private TextMeshProUGUI _ScoreMult;
    [SerializeField] private TextMeshProUGUI _ScoreGM;
    [SerializeField] private TextMeshProUGUI _BestScoreGM;
    [SerializeField] private TextMeshProUGUI _PauseScoreGM;
    [SerializeField] private TextMeshProUGUI _PauseBestScoreGM;

    [SerializeField] private GameObject _ContinueBtn;
    [SerializeField] private GameObject _ContinueStartBtn;
    [SerializeField] private Image _ContinueCircle;
    [SerializeField] private Camera _MainCam;
    /// <summary>
    /// Allows one continue offer per round: ShowContinue clears it, and only StartGame sets it
    /// back.
    /// </summary>
    [HideInInspector] public bool _CanContinue = true;
    /// <summary>
    /// Keeps GameOver from running its setup twice; ContinueSuccess clears it so a later death is
    /// handled again.
    /// </summary>
    private bool _IsGameover;
    /// <summary>
    /// Labels indexed by _GemRewardType in GemParticle; their text must parse as an integer for the
    /// tween to start.
    /// </summary>
    [SerializeField] private TextMeshProUGUI[] _Currencies = new TextMeshProUGUI[2];
    /// <summary>
    /// Target value for the score text tweens in ScoreUpdate and TwoTimesScore.
    /// </summary>
    private int bonus;
    private int timesPlayed;

    void Awake()
    {
        instance = this;
        _CurrentState = GameState.Pregame;

        // After a Restart reload, the start menu is hidden and play begins at once through the
        // boost path.
        if(GameSettings._Restart)
        {
            _StartMenu.SetActive(false);
            StartGameBoost();
        }
    }

    /// <summary>
    /// Gives the start tweens time to close before StartGame runs 0.275 seconds later.
    /// </summary>
    public void StartGame2()
    {
        if (_StartMenu.activeInHierarchy)
        {
            for (int a = 0; a < _StartTweens.Length; a++)
            {
                _StartTweens[a].Disable();
            }
        }
        Invoke("StartGame", 0.275f);
    }

    public void StartGameBoost()
    {
        // From the third round on, the boost panel shows. At exactly 3 the counter is stepped to 4
        // and saved, so the 100-gem reward and its type-2 particle happen once.
        if (GameSettings._RoundPlays > 2)
        {
            _Boost.SetActive(true);

            if (GameSettings._RoundPlays == 3)
            {
                GameSettings._RoundPlays++;
                ObscuredPrefs.SetInt("RDS", GameSettings._RoundPlays);
                ObscuredPrefs.Save();
                GameManager.instance.AddGem(100);
                GameSettings._GemRewardType = 2;
                GemParticle(true);
            }
        }
        else
        {
            // On the first run the instructions open instead of the game, and the saved key makes
            // later runs go straight to StartGame.
            if (!ObscuredPrefs.HasKey("T"))
            {
                AnalyticsController.RegisterEventTutorialStarted();
                _Instructions.SetActive(true);
                ObscuredPrefs.SetInt("T", 1);
                ObscuredPrefs.Save();
            }
            else
            {
                StartGame();
            }
        }
    }

    public void StartGame()
    {
        if (_StartMenu.activeInHierarchy)
        {
            for (int a = 0; a < _StartTweens.Length; a++)
            {
                _StartTweens[a].Disable();
            }
        }
        // Re-arms the continue offer for the new round before swapping canvases and handing off to
        // GameManager.
        _CanContinue = true;
        _Canvas.SetActive(false);
        _Canvas1.SetActive(true);
        _ScoreMenu.SetActive(true);
        _CurrencyMenu.SetActive(true);
        GameManager.instance.StartGame();
        SceneSpawner.instance.CreateBG();
    }

    public void GameOver()
    {
        // Time scale is reset to 1.6 even on repeated calls, before the guard returns.
        Time.timeScale = 1.6f;

        if (_IsGameover)
        {
            return;
        }

        _Canvas.SetActive(true);
        _Canvas1.SetActive(false);

        AdsController.instance.ShowBannerBottom();
        _IsGameover = true;
        _ScoreMult.text = string.Empty;
        SceneSpawner.instance.CreateBG();

        // The state stays GameOver until ContinueStart or Pause changes it, so sound, speed ramp
        // and score screen run once for that state.
        if (_CurrentState == GameState.GameOver)
        {
            return;
        }

        GetComponent<AudioSource>().Play();

        _ScoreMenu.SetActive(false);
        _CurrencyMenu.SetActive(false);

        // The speed is stored so ContinueStart can restore it, then tweened to zero over half a
        // second.
        GameSettings._PrevMainSpeed = GameSettings._MainSpeed;
        DOTween.To(() => GameSettings._MainSpeed, x => GameSettings._MainSpeed = x, 0f, 0.5f);

        _CurrentState = GameState.GameOver;

        FinalGameOver();
    }

    private void FinalGameOver()
    {
        // Without the no-ads purchase, each game over counts a play. Reaching adsRate shows an
        // interstitial after 0.5 s instead of the continue offer.
        if (!AdsController.instance.purchasedNoAds)
        {
            AdsController.instance.IncreaseRealGamePlays();
            timesPlayed = AdsController.instance.getRealGamePlays();

            if (timesPlayed >= AdsController.instance.adsRate)
            {
                Invoke("Ad", 0.5f);
            }
            else
            {
                ShowContinue();
            }
        }
        else//purchased no ads
        {
            ShowContinue();
        }
        _ScoreGM.text = ScoreManager.instance._ScoreInt.ToString();
        bonus = ScoreManager.instance._ScoreInt;
        // Adds the bought bonus, rounded up, then doubles for the x2 booster. For example, score
        // 40 with _ScoreIncrease 0.25 gives 10, then 50, then 100.
        int combinedScore = ScoreManager.instance._ScoreInt;
        if (GameSettings._ScoreBought > 0)
        {
            float boughtBonus = Mathf.Ceil(ScoreManager.instance._ScoreInt * GameSettings._ScoreIncrease);
            bonus += (int)boughtBonus;
            Invoke("ScoreUpdate", 3.0f);

            combinedScore += (int)boughtBonus;
        }
        if (GameManager.instance._TwoTimesScore)
        {
            combinedScore *= 2;
            // When a bonus was bought, ScoreUpdate's completion runs TwoTimesScore, so the direct
            // call is scheduled only otherwise.
            if (GameSettings._ScoreBought < 1)
            {
                Invoke("TwoTimesScore", 1.5f);
            }
        }

        var dic = new Dictionary<string, string> {
            { "Score before boosters", ScoreManager.instance._ScoreInt.ToString() },
            { "Score after boosters", combinedScore.ToString() }
        };
        KHD.FlurryAnalytics.Instance.LogEventWithParameters("Score", dic);

        AnalyticsController.RegisterEventGameOverWithScore(combinedScore);

        _GameOverMenu.SetActive(true);

        // Turns the camera off after 1.75 s unless ContinueSuccess cancels it.
        Invoke("CamHide", 1.75f);
        // The boosted total is compared with the best, so bonuses count toward a new best.
        CalculateScore(combinedScore);
        _BestScoreGM.text = "BEST : " + ScoreManager.instance._BestScore;
        _BestScoreGM.GetComponentInParent<Image>().DOFade(1f, 1f);
    }

    void CamHide()
    {
        _MainCam.enabled = false;
    }

    void ScoreUpdate()
    {
        // Shows five percent per bought unit, so 3 units read +15%.
        _ScoreMult.text = "+" + (GameSettings._ScoreBought*5) + "%";
        _ScoreMult.transform.DOPunchScale( Vector3.one * 1.1f,0.5f, 0, 0.1f).SetEase(Ease.InOutSine);
        // Counts the text up from its current integer to bonus, then applies the x2 step when that
        // booster is active.
        DOTween.To(() => int.Parse(_ScoreGM.text), x => _ScoreGM.text = x.ToString("F0"), bonus, 1.0f).SetEase(Ease.InOutSine).SetDelay(0.75f).OnComplete(() =>
        {
            if (GameManager.instance._TwoTimesScore)
            {
                TwoTimesScore();
            }
        });
    }

    void TwoTimesScore()
    {
        // bonus is doubled here rather than in FinalGameOver, so it holds the doubled total only
        // once this runs.
        bonus *= 2;
        // Stops any punch left from ScoreUpdate and resets the scale so the x2 punch starts from
        // size one.
        _ScoreMult.transform.DOKill();
        _ScoreMult.transform.localScale = Vector3.one;
        _ScoreMult.text = "x2";
        _ScoreMult.transform.DOPunchScale( Vector3.one * 1.1f,0.5f, 0, 0.1f).SetEase(Ease.InOutSine).OnComplete(()=>
        {
            GameManager.instance.PlayClip(4);
        });
        DOTween.To(() => int.Parse(_ScoreGM.text), x => _ScoreGM.text = x.ToString("F0"), bonus, 3.5f).SetEase(Ease.InOutSine).SetDelay(0.5f);
        _ScoreGM.transform.DOPunchScale(Vector3.one * 0.3f, 3.5f, 0, 0.1f).SetDelay(0.5f).OnComplete(() =>
        {
            _ScoreMult.transform.DOScale(Vector3.zero,0.25f);
        });
    }

    void Ad()
    {
        AdsController.instance.showGameOverInterstitial();
    }

    public void ShowContinue()
    {
        // Offered once per round and only when a rewarded video is ready; the button shows with a
        // 9-second countdown.
        if (_CanContinue)
        {
            if (AdsController.instance.RewardedVideoAvailable())
            {
                Time.timeScale = 1.6f;
                _ContinueBtn.SetActive(true);
                _CanContinue = false;
                StartCoroutine(ContinueCount(9));
            }
        }       
    }

    public void ContinueSuccess()
    {
        CancelInvoke("CamHide");
        _IsGameover = false;

        _GameOverMenu.GetComponent<AlphaTween>().Disable();
        // Ends the countdown, then calls SpawnContinue and five Spawn calls while the start button
        // waits for the player.
        StopAllCoroutines();
        SceneSpawner.instance.SpawnContinue();
        for (int a = 0; a < 5; a++)
        {
            SceneSpawner.instance.Spawn();
        }
        _ContinueBtn.SetActive(false);
        _ContinueStartBtn.SetActive(true);
        _MainCam.enabled = true;
    }

    public void ContinueStart()
    {
        _ContinueStartBtn.SetActive(false);
        ResetTime();
        _ScoreMenu.SetActive(true);
        _CurrencyMenu.SetActive(true);
        _Canvas1.SetActive(true);
        _Canvas.SetActive(false);
        ScoreManager.instance.UpdateScore();

        GameManager.instance.CreateStartFollower();

        instance._CurrentState = GameState.InGame;
        // Restores the speed stored in GameOver, undoing the tween to zero.
        GameSettings._MainSpeed = GameSettings._PrevMainSpeed;
    }

    /// <summary>
    /// Waits 0.25 s, then drains the fill from 1 to 0 over t seconds of scaled time. At time scale
    /// 1.6, a 9-second count ends after about 5.6 real seconds and hides the button.
    /// </summary>
    IEnumerator ContinueCount(float t)
    {       
        yield return new WaitForSeconds(0.25f);
        float time = t;
        while (t>0)
        {
            t -= Time.deltaTime;
            _ContinueCircle.fillAmount = t / time;
            yield return null;
        }
        _ContinueBtn.SetActive(false);
    }

    public void Continue()
    {
        // Blocks restarting for 1.5 s while the rewarded video is requested.
        _RestartBtn.interactable = false;
        Invoke("RestartBtn", 1.5f);
        AdManager2.instance.ShowRewardVideo(1, 5);
    }

    void RestartBtn()
    {
        _RestartBtn.interactable = true;
    }

    /// <summary>Fade</summary>
    public void Restart()
    {
        // If CalculateScore set dorate, the rate panel opens instead of reloading.
        if (!dorate)
        {
            GameSettings._Restart = true;
            GameManager.instance._Fade.gameObject.SetActive(true);
            GameManager.instance._Fade.DOFade(1f, 0.5f).OnComplete(() =>
            {
                SceneManager.LoadScene(1);
            });
        }
        else
        {
            _Rate.SetActive(true);
        }
    }

    public void Restart2()
    {
        // Unlike Restart, clears the flag so the reloaded scene shows the start menu, and skips
        // the rate check.
        GameSettings._Restart = false;
        GameManager.instance._Fade.gameObject.SetActive(true);
        GameManager.instance._Fade.DOFade(1f, 0.5f).OnComplete(() =>
        {
            SceneManager.LoadScene(1);
        });
    }

    bool dorate;
    void CalculateScore(int score)
    {
        if (score > ScoreManager.instance._BestScore)
        {
            // Only on a new best, after enough plays and rounds. The saved flag stops the prompt
            // from being set again.
            if(!GameSettings._HasRated && GameSettings._GamePlays > 2 && GameSettings._RoundPlays > 10)
            {
                GameSettings._HasRated = true;
                ObscuredPrefs.SetBool("Rated", true);
                ObscuredPrefs.Save();
                dorate = true;
            }
            ScoreManager.instance._BestScore = score;

            ObscuredPrefs.SetInt("BS", ScoreManager.instance._BestScore);
            ObscuredPrefs.Save();
        }
    }

    public void Pause(bool pause)
    {
        if (pause)
        {
            // Time scale 0 halts scaled-time updates; resuming sets 1.6, the rate used throughout
            // this class.
            _CurrentState = GameState.Pause;
            _PauseScoreGM.text = ScoreManager.instance._ScoreInt.ToString();
            _PauseBestScoreGM.text = "BEST : " + ScoreManager.instance._BestScore.ToString();
            _PauseMenu.SetActive(true);
            Time.timeScale = 0.0f;
            _CurrencyMenu.SetActive(false);
        }
        else
        {
            _CurrentState = GameState.InGame;
            _PauseMenu.SetActive(false);
            Time.timeScale = 1.6f;
            _CurrencyMenu.SetActive(true);
        }
    }

    public void OpenLeaderboard()
    {
        AppAdvisory.social.LeaderboardManager.ShowLeaderboardUI();
    }

    public void ResetTime()
    {
        Time.timeScale = 1.6f;
    }

    public void GemParticle(bool add)
    {
        if (add)
        {
            // _GemRewardType picks the particle. Type 2 refreshes the booster popup, and other
            // types tween their currency label to the current gem count.
            _GemParticles[GameSettings._GemRewardType].DOPunchScale( Vector3.one * 1.1f,3, 3, 0.1f).SetEase(Ease.InOutSine);
        }
        if (GameSettings._GemRewardType == 2)
        {
            BoosterFunctionsPopup.instance.UpdateGems();
        }
        else
        {
            TextMeshProUGUI currency = _Currencies[GameSettings._GemRewardType];
            DOTween.To(() => (float)int.Parse(currency.text), x => currency.text = x.ToString("F0"), GameManager.instance._Gems, 0.5f);
        }
    }

    void Update()
    {
        // Escape presses each close button that is currently active in the hierarchy.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            for(int a  = 0; a < _CloseBtns.Length; a++)
            {
                if (_CloseBtns[a].gameObject.activeInHierarchy)
                {
                    _CloseBtns[a].onClick.Invoke();
                }
            }
        }
    }
}
