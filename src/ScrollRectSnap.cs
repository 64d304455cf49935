/*
 * Carousel for the character list. Buttons are laid out 250 units apart, and each frame they are
 * shown, hidden and scaled by their horizontal distance to center. When not dragging, the panel
 * eases until the nearest button sits under center; StartDrag and EndDrag turn this snapping off
 * and on. Enabling moves the panel to GameManager.instance._CharSel and refreshes unlocked icons.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectSnap : MonoBehaviour
{ 
    [SerializeField]
    private RectTransform panel;
    [SerializeField]
    private Image[] bttn;
    [SerializeField]
    private RectTransform center;
    [SerializeField]
    private ScrollRect _Rect;
    [SerializeField]
    private RectTransform _CharContent;
    [SerializeField]
    private GameObject _Buy;

    private float[] _Distance;
    private float[] _DistReposition;

    private bool _IsDragging;
    private int _BtnDistance;
    private int _MinButtonNum;
    private int _BtnLength;
    bool _MsgSend;
    int _Width;

    private void Awake()
    {
        // Visibility radius taken from the screen width: 1080 px gives 540 + 25 = 565.
        _Width = Screen.width / 2 + 25;
        for (int i = 0; i < bttn.Length; i++)
        {
            bttn[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(i * 250, 0);
        }
        _BtnLength = bttn.Length;
        _Distance = new float[_BtnLength];
        _DistReposition = new float[_BtnLength];
        // Spacing is read back from the first two buttons, which gives 250 after the layout above.
        // This needs at least two buttons.
        _BtnDistance = (int)Mathf.Abs(bttn[1].GetComponent<RectTransform>().anchoredPosition.x - bttn[0].GetComponent<RectTransform>().anchoredPosition.x);
    }

    private void Start()
    {
        SetCharSprites();
    }

    private void SetCharSprites()
    {
        // Visits children 1 to childCount - 2, skipping the first and last. Child i uses icon i
        // and unlock flag i.
        for (int i = 1; i < _CharContent.childCount -1 ; i++)
        {
            if (GameSettings._CharsUnlocked[i] == 1)
            {
                Image img = _CharContent.GetChild(i).GetComponent<Image>();
                img.sprite = GameManager.instance._Icons[i];
                img.color = Color.white;
                _CharContent.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
        }
        // Places the selected button at panel x = -index × spacing; selection 3 gives -750.
        panel.anchoredPosition = new Vector2(GameManager.instance._CharSel * -_BtnDistance, panel.anchoredPosition.y);
    }

    void OnEnable()
    {
        _IsDragging = false;
        panel.anchoredPosition = new Vector2(GameManager.instance._CharSel * -_BtnDistance, panel.anchoredPosition.y);
        SetCharSprites();
    }

    private void Update()
    {
        if (!panel.gameObject.activeInHierarchy)
        {
            return;
        }

        for (int i = 0; i < bttn.Length; i++)
        {
            _DistReposition[i] = center.position.x - bttn[i].GetComponent<RectTransform>().position.x;
            _Distance[i] = Mathf.Abs(_DistReposition[i]);
            if(_Distance[i] > _Width)
            {
                bttn[i].gameObject.SetActive(false);
            }
            else
            {
                bttn[i].gameObject.SetActive(true);
            }

            // Scale falls linearly with distance and is clamped to 0.5–1. With _Width 565,
            // distance 0 gives 1 and 277.5 gives 0.5.
            bttn[i].transform.localScale = new Vector3(Mathf.Clamp(1 - (_Distance[i] / (_Width - 10)), 0.5f, 1), Mathf.Clamp(1 - (_Distance[i] / (_Width - 10)), 0.5f, 1), 1);
        }

        float minDistance = Mathf.Min(_Distance);
        for (int i = 0; i < bttn.Length; i++)
        {
            // On a tie the later button wins, because an equal distance overwrites _MinButtonNum.
            if (minDistance == _Distance[i])
            {
                if (_MinButtonNum != i)
                {
                    _MinButtonNum = i;
                }
            }
        }

        if (!_IsDragging)
        {
            LerpToBttn(-bttn[_MinButtonNum].GetComponent<RectTransform>().anchoredPosition.x);
        }
    }

    private void LerpToBttn(float position)
    {
        // Covers deltaTime × 25 of the remaining gap each frame, about 0.42 at 60 fps, and snaps
        // to the target once within 2 units.
        float newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 25f);
        Vector2 newPosition = new Vector2(newX, panel.anchoredPosition.y);

        if (Mathf.Abs(position - newX) < 2)
        {
            newX = position;
        }

        // _MsgSend is raised once the panel is within 1 unit of the target and is cleared again by
        // StartDrag.
        if (Mathf.Abs(newX) >= Mathf.Abs(position) - 1 && Mathf.Abs(newX) <= Mathf.Abs(position) + 1)
        {
            if(!_MsgSend)
            {
                _MsgSend = true;
            }
        }

        newPosition.x = newX;
        panel.anchoredPosition = newPosition;

    }

    public void StartDrag()
    {
        _Buy.SetActive(false);
        _IsDragging = true;
        _MsgSend = false;
    }

    public void EndDrag()
    {
        _IsDragging = false;
    }
}
