using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Aptitude;

/// <summary>
/// One seat of the TC1 (and AB1) table: a single (0-9), double (00-99) or triple (000-999) number.
/// Game instantiates it and names it after its number. A click places the selected chip through
/// Game.SendBetRequest and selects the seat; a right click takes the last chip back. While selected,
/// its input field takes a typed stake (placed with Enter) and the info boxes show the seat's play.
/// </summary>
public class UISetup : BetSeat
{
    public bool redBtn;

    public Text chipTxt;

    protected override IList betButtons
    {
        get
        {
            return Game.betButtons;
        }
    }

    protected override Image ButtonBlocker
    {
        get
        {
            return CurrentGame().ButtonBlocker;
        }
    }

    /// <summary>
    /// Runs at Instantiate, also for the seats Game puts in the triple tabs that are hidden.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        GetComponent<Button>().onClick.AddListener(PlaceChip);
    }

    protected override void Update()
    {
        if (inputField.gameObject.activeSelf)
        {
            base.Update();
            // The info boxes follow the play while the seat is selected.
            ShowInfo();
        }
    }

    Game CurrentGame()
    {
        return UIManager.Instance.game.GetComponent<Game>();
    }

    protected override void SendBetRequest(string seat)
    {
        Game game = CurrentGame();
        game.SendBetRequest(seat, game.OnError);
    }

    protected override void SendBetRequest(string seat, int amount)
    {
        Game game = CurrentGame();
        game.SendBetRequest(seat, amount, game.OnError);
    }

    protected override void SendClearSingleBetRequest(int lastBet, string seat)
    {
        CurrentGame().SendClearSingleBetRequest(lastBet, seat);
    }

    protected override void EnablePlayButton(ButtonType buttonType, bool enable)
    {
        CurrentGame().EnablePlayButton(buttonType, enable);
    }

    protected override void DisableInputFields()
    {
        CurrentGame().DisableInputFields();
    }

    /// <summary>
    /// Back to an empty seat in its own colour (also after it was marked as won).
    /// </summary>
    public void clear()
    {
        chipValueHistory.Clear();
        DisableInputField();
        if (betValue > 0)
        {
            ShowValue(0);
        }
        else
        {
            ShowColour();
        }
    }

    /// <summary>
    /// Selects this seat for the keys: its field opens for a typed stake and the info boxes show it.
    /// </summary>
    public override void numberSelection()
    {
        base.numberSelection();
        transform.GetChild(0).GetComponent<Outline>().enabled = true;
        ShowInfo();
    }

    /// <summary>
    /// Closes the field; an amount typed but not placed is dropped.
    /// </summary>
    public override void DisableInputField()
    {
        if (inputField.gameObject.activeSelf)
        {
            base.DisableInputField();
            transform.GetChild(0).GetComponent<Outline>().enabled = false;
            HideInfo();
        }
    }

    protected override void ShowValue()
    {
        chipTxt.text = betValue > 0 ? betValue.ToString() : string.Empty;
        ShowColour();
        GroupBtnScript.RefreshInfoUI();
    }

    void ShowColour()
    {
        Game game = CurrentGame();
        if (betValue > 0)
        {
            GetComponent<Image>().sprite = redBtn ? game.redSelectedImg : game.greenSelectedImg;
        }
        else
        {
            GetComponent<Image>().sprite = redBtn ? game.redImg : game.greenImg;
        }
    }

    /// <summary>
    /// The seat's number, stake and possible win beside it (the right-hand boxes for the triple
    /// table), the chips in play, and the low balance box when the selected chip is more than the
    /// balance. A game without such a box gets null from UIManager.
    /// </summary>
    void ShowInfo()
    {
        bool right = seat.Length == 3;
        Game game = CurrentGame();

        GameObject info = right ? UIManager.Instance.betSlotInfoRUI : UIManager.Instance.betSlotInfoUI;
        if (info != null)
        {
            int prize = 0;
            if (GameController.Instance.betPriceMap.ContainsKey(seat.Length))
            {
                prize = GameController.Instance.betPriceMap[seat.Length];
            }
            info.SetActive(true);
            info.transform.position = transform.position + new Vector3(right ? -0.5f : 0.5f, 0.7f, 0);
            info.transform.Find("NumberTxt").GetComponent<Text>().text = seat;
            info.transform.Find("PlayForTxt").GetComponent<Text>().text = betValue.ToString();
            info.transform.Find("WinTxt").GetComponent<Text>().text = (betValue * prize).ToString();
        }

        GameObject totalPlay = right ? UIManager.Instance.totalPlayInfoRUI : UIManager.Instance.totalPlayInfoUI;
        if (totalPlay != null)
        {
            totalPlay.SetActive(true);
            totalPlay.transform.Find("TotalTxt").GetComponent<Text>().text = game.inPlay.ToString();
        }

        GameObject insuffBalance = right ? UIManager.Instance.insuffBalanceBoxR : UIManager.Instance.insuffBalanceBox;
        if (insuffBalance != null)
        {
            insuffBalance.SetActive(GameController.Instance.balance < game.curChip);
        }
    }

    void HideInfo()
    {
        bool right = seat.Length == 3;
        GameObject[] boxes = {
            right ? UIManager.Instance.betSlotInfoRUI : UIManager.Instance.betSlotInfoUI,
            right ? UIManager.Instance.totalPlayInfoRUI : UIManager.Instance.totalPlayInfoUI,
            right ? UIManager.Instance.insuffBalanceBoxR : UIManager.Instance.insuffBalanceBox
        };
        foreach (GameObject box in boxes)
        {
            if (box != null)
            {
                box.SetActive(false);
            }
        }
    }
}
