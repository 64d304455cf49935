/*
 * Runs the character-skin shop. It has one button per character, and each button's name must parse
 * as that character's index. Start tints unlocked buttons and wires each one to CharacterSelected,
 * which moves the shared selection marker and sets up the single buy button for that index.
 * Pressing buy runs BuyChar, which records the unlock in GameSettings._CharsUnlocked and
 * ObscuredPrefs and then calls SelectChar to store the choice under "CS".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using TMPro;

public class PatternShop : MonoBehaviour
{
    [SerializeField]
    private Button[] _Buttons;
    [SerializeField]
    private Button _Buy;
    [SerializeField]
    private RectTransform _CharSel;

    [SerializeField]
    private GameObject _NoAdsShop;
    [SerializeField]
    private GameObject _RestoreShop;
    /// <summary>
    /// Gem price, charged only for characters with index 3 and above; indexes 1 and 2 unlock
    /// through the social buttons, and index 0 counts as always unlocked.
    /// </summary>
    private int _CharCost = 20;

    private void Start()
    {
        SetCharSprites();
    }

    private void OnEnable()
    {
        NoAdsShop();
        SelectChar(_Buttons[GameManager.instance._CharSel]);
    }

    private void SetCharSprites()
    {
        for (int i = 0; i < _Buttons.Length; i++)
        {
            if (GameSettings._CharsUnlocked[i] == 1)
            {
                Image img = _Buttons[i].GetComponent<Image>();
                img.color = Color.white;
                _Buttons[i].transform.GetChild(0).gameObject.SetActive(false);
            }

            // A C# for loop shares one variable across all closures, so each listener keeps its
            // own copy j. Without it, every button would read _Buttons[_Buttons.Length], which is
            // out of range.
            int j = i;
            _Buttons[j].onClick.AddListener(delegate () {
                CharacterSelected(_Buttons[j]);
            });
        }
    }

    private void CharSelect(Button img)
    {
        _CharSel.SetParent(img.transform);
        _CharSel.localScale = Vector3.one;
        _CharSel.pivot = Vector2.one * 0.5f;
        _CharSel.anchoredPosition = new Vector2(0, -6);
    }

    public void SelectChar(Button img)
    {
        if (img != null)
        {
            CharSelect(img);
            // The button name is the index, so a button named "4" stores 4. A non-numeric name
            // makes int.Parse throw FormatException.
            GameManager.instance._CharSel = int.Parse(img.name);
            ObscuredPrefs.SetInt("CS", GameManager.instance._CharSel);
            ObscuredPrefs.Save();
        }
    }

    IEnumerator BuyChar(float time, int index, Button img)
    {
        yield return new WaitForSeconds(time);
        // Gems > _CharCost - 1 means at least 20 gems: 20 > 19 passes and 19 fails. Indexes below
        // 3 skip the check. On failure nothing changes and the buy button stays visible.
        if (GameManager.instance._Gems > _CharCost - 1 || index < 3)
        {
            if (index > 2)
            {
                GameSettings._GemRewardType = 1;
                GameManager.instance.AddGem(-_CharCost);
                MenuManager.instance.GemParticle(false);
                ObscuredPrefs.SetInt("GEM",GameManager.instance._Gems);
                Priretro.Analytics.AnalyticsController.RegisterEventUserSpentCurrencyInShop(_CharCost, "Skin_character_"+index);
            }

            _Buy.gameObject.SetActive(false);
            // The unlock is saved under "CU" plus the index and also copied into
            // GameSettings._CharsUnlocked, so the running session sees it without reading prefs
            // again.
            ObscuredPrefs.SetInt("CU" + index, 1);
            ObscuredPrefs.Save();
            GameSettings._CharsUnlocked[index] = 1;
            img.GetComponent<Image>().color = Color.white;
            img.transform.GetChild(0).gameObject.SetActive(false);

            KHD.FlurryAnalytics.Instance.LogEventWithParameters("Skin_Character", new Dictionary<string, string>{
                { "Char " + index, "Bought" }
            });

            SelectChar(img);
        }
    }

    public void CharacterSelected(Button img)
    {
        int index = int.Parse(img.name);
        // The buy button is shown first and hidden again for index 0 or an unlocked character. A
        // locked character is highlighted but not saved as the selection.
        _Buy.gameObject.SetActive(true);
        CharSelect(img);

        if (index == 0 || GameSettings._CharsUnlocked[index] == 1)
        {
            _Buy.gameObject.SetActive(false);
            SelectChar(img);
        }

        if (index == 1)
        {
            _Buy.GetComponentInChildren<TextMeshProUGUI>().text = "LIKE";
            // RemoveAllListeners clears runtime listeners left by earlier selections, so a press
            // never buys a previously viewed character. The two listeners then run in order: open
            // the page, then unlock after one second.
            _Buy.onClick.RemoveAllListeners();
            _Buy.onClick.AddListener(delegate () {
                GameManager.instance.OpenURL("https://www.facebook.com/examplegamestudio/");
            });
            _Buy.onClick.AddListener(delegate () {
                StartCoroutine(BuyChar(1, index, img));
            });
        }
        else if (index == 2)
        {
            _Buy.GetComponentInChildren<TextMeshProUGUI>().text = "FOLLOW";
            _Buy.onClick.RemoveAllListeners();
            _Buy.onClick.AddListener(delegate () {
                GameManager.instance.OpenURL("https://www.instagram.com/examplegamestudio/");
            });
            _Buy.onClick.AddListener(delegate () {
                StartCoroutine(BuyChar(1, index, img));
            });
        }
        else if (index > 2)
        {
            // The label puts a TextMeshPro sprite tag before the price, giving "<sprite=0>20 BUY
            // NOW". The purchase runs with no delay.
            _Buy.GetComponentInChildren<TextMeshProUGUI>().text = "<sprite=0>" + _CharCost + " BUY NOW";
            _Buy.onClick.RemoveAllListeners();
            _Buy.onClick.AddListener(delegate () {
                StartCoroutine(BuyChar(0, index, img));
            });
        }
    }

    /// <summary>
    /// Only turns the no-ads and restore panels on, when no-ads is not purchased; nothing here
    /// turns them off.
    /// </summary>
    public void NoAdsShop()
    {
        if(!Priretro.Ads.AdsController.instance.purchasedNoAds)
        {
            _NoAdsShop.SetActive(true);
            _RestoreShop.SetActive(true);
        }
    }
}
