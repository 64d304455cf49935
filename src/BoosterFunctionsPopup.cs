using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// Booster popup shown before a round from the third one on. Sells one charge of a booster for
/// gems; GameManager.StartGame spends the charges.
/// </summary>
public class BoosterFunctionsPopup : MonoBehaviour
{
    public static BoosterFunctionsPopup instance = null;

    [SerializeField]
    private TextMeshProUGUI _GemText;

    private int _TwoTimesCost = 30, _MaxClonesCost = 50, _DoubleCloneCost = 40;

    private void Awake()
    {
        instance = this;

        GameSettings._DoubleCloneBooster = ObscuredPrefs.GetInt("DoubleBooster", 0);
        GameSettings._StartMaxClonesBooster = ObscuredPrefs.GetInt("MaxClones", 0);
        GameSettings._TwoTimesScoreBooster = ObscuredPrefs.GetInt("TwoTimes", 0);

        _GemText.text = GameManager.instance._Gems.ToString();
    }

    /// <summary>
    /// Counts the shown gems to the current total, as MenuManager.GemParticle does for its texts.
    /// </summary>
    public void UpdateGems()
    {
        DOTween.To(() => (float)int.Parse(_GemText.text), x => _GemText.text = x.ToString("F0"), GameManager.instance._Gems, 0.5f);
    }

    public void BuyTwoTimesScore()
    {
        if (Charge(_TwoTimesCost))
        {
            GameSettings._TwoTimesScoreBooster++;
            ObscuredPrefs.SetInt("TwoTimes", GameSettings._TwoTimesScoreBooster);
            ObscuredPrefs.Save();
        }
    }

    public void BuyMaxClones()
    {
        if (Charge(_MaxClonesCost))
        {
            GameSettings._StartMaxClonesBooster++;
            ObscuredPrefs.SetInt("MaxClones", GameSettings._StartMaxClonesBooster);
            ObscuredPrefs.Save();
        }
    }

    public void BuyDoubleClone()
    {
        if (Charge(_DoubleCloneCost))
        {
            GameSettings._DoubleCloneBooster++;
            ObscuredPrefs.SetInt("DoubleBooster", GameSettings._DoubleCloneBooster);
            ObscuredPrefs.Save();
        }
    }

    /// <summary>
    /// Takes the price when at least that many gems are held.
    /// </summary>
    private bool Charge(int cost)
    {
        if (GameManager.instance._Gems < cost)
        {
            return false;
        }

        GameSettings._GemRewardType = 2;
        GameManager.instance.AddGem(-cost);
        MenuManager.instance.GemParticle(false);
        return true;
    }

    public void Done()
    {
        gameObject.SetActive(false);
    }
}
