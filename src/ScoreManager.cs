/*
 * Counts the score once per second. UpdateScore schedules Score after one second and every second
 * after that, and Score cancels itself on game over. Each tick adds the current multiplier,
 * updates both labels and raises the spawner difficulty once at 500 and once at 1000. The best
 * score is read from "BS" but not written here.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using TMPro;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager instance = null;

    [SerializeField]
    private TextMeshProUGUI _Score;
    [SerializeField]
    private TextMeshProUGUI _Multipler;
    [SerializeField]
    private TextMeshProUGUI _Screenshot;

    [HideInInspector]
    public int _ScoreInt;
    [HideInInspector]
    public int _BestScore;
    private int _Diff;
    private int _Multiple = 1;

    private void Awake()
    {
        instance = this;
        _BestScore = ObscuredPrefs.GetInt("BS", 0);
    }

    public void UpdateScore()
    {
        InvokeRepeating("Score", 1, 1);
    }

    public void ShareScore()
    {
        _BestScore = ObscuredPrefs.GetInt("BS", 0);
        _Screenshot.text = "Can You Beat My Score Of: " + _BestScore;
    }

    private void Score()
    {
        if (MenuManager.instance._CurrentState == GameState.GameOver)
        {
            CancelInvoke("Score");
            return;
        }

        // Each threshold fires once, where Difficulty switches to the medium and then the hard set;
        // _Diff moves 0 to 1 to 2.
        if (_Diff == 0 && _ScoreInt > 500)
        {
            SceneSpawner.instance.Difficulty();
            _Diff = 1;
        }
        else if (_Diff == 1 && _ScoreInt > 1000)
        {
            SceneSpawner.instance.Difficulty();
            _Diff = 2;
        }

        if (!GameSettings._IsTeleporting)
        {
            // Outside teleporting, the multiplier is the total follower count: 3 + 2 followers add
            // 5 per second and show "x5". With no followers the score does not grow.
            _Multiple = GameManager.instance._Followers.Count + GameManager.instance._Followers2.Count;
        }
        else
        {
            _Multiple = GameSettings._Multipler;
        }

        _ScoreInt+=_Multiple;
        _Score.text = _ScoreInt.ToString();
        _Multipler.text = "<size=75%>x</size>" + _Multiple;
    }
}
