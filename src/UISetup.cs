using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Aptitude;

/// <summary>
/// One seat of the TC1 (and AB1) table: a single (0-9), double (00-99) or triple (000-999) number.
/// Game instantiates it and names it after its number. A click places the selected chip through
/// Game.SendBetRequest and selects the seat; a right click takes the last chip back. While selected,
/// its input field takes a typed stake (placed with Enter) and the info boxes show the seat's play.
/// </summary>
public class UISetup : MonoBehaviour, IPointerClickHandler
{
    public bool redBtn;

    public Text chipTxt;
    public InputField inputField;

    /// <summary>
    /// The seat's stake as last shown.
    /// </summary>
    private int betValue;

    /// <summary>
    /// Every chip added to the seat, in order; together they make the stake.
    /// </summary>
    private List<int> chipValueHistory = new List<int>();

    /// <summary>
    /// The name is set by Game after Instantiate, so the seat is read from it when needed.
    /// </summary>
    public string seat
    {
        get
        {
            return gameObject.name;
        }
    }

    /// <summary>
    /// Runs at Instantiate, also for the seats Game puts in the triple tabs that are hidden.
    /// </summary>
    void Awake()
    {
        Game.betButtons.Add(this);
        GetComponent<Button>().onClick.AddListener(PlaceChip);
    }

    void Update()
    {
        if (inputField.gameObject.activeSelf)
        {
            // A typed stake is placed with Enter while this seat's field is selected.
            if (EventSystem.current.currentSelectedGameObject == inputField.gameObject)
            {
                if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
                {
                    PlaceTypedBet();
                }
            }
            // The info boxes follow the play while the seat is selected.
            ShowInfo();
        }
    }

    Game CurrentGame()
    {
        return UIManager.Instance.game.GetComponent<Game>();
    }

    void PlaceChip()
    {
        AudioManager.Instance.PlayMusic(Music.CHIPS);
        Game game = CurrentGame();
        game.SendBetRequest(seat, game.OnError);
        numberSelection();
    }

    /// <summary>
    /// The typed amount replaces the stake; text that is not a positive number is dropped.
    /// </summary>
    void PlaceTypedBet()
    {
        int amount;
        if (int.TryParse(inputField.text, out amount) && amount > 0)
        {
            AudioManager.Instance.PlayMusic(Music.CHIPS);
            Game game = CurrentGame();
            game.SendBetRequest(seat, amount, game.OnError);
        }
        inputField.text = string.Empty;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            UndoChip();
        }
    }

    /// <summary>
    /// Gives the last chip back; Game answers with OnUndo and the stake left on the seat. The button
    /// blocker covers the table while no bets are taken.
    /// </summary>
    void UndoChip()
    {
        Game game = CurrentGame();
        if (betValue > 0 && !game.ButtonBlocker.gameObject.activeSelf)
        {
            AudioManager.Instance.PlayMusic(Music.UNDO);
            int lastBet = betValue;
            if (chipValueHistory.Count > 0)
            {
                lastBet = chipValueHistory[chipValueHistory.Count - 1];
            }
            game.SendClearSingleBetRequest(lastBet, seat);
        }
    }

    /// <summary>
    /// chip is the seat's whole stake. A higher stake adds the difference as one chip; a lower one
    /// (repeat, random, a typed amount) starts the chips again from it. Every caller passes flag false.
    /// </summary>
    public void valueUpdates(int chip, bool flag)
    {
        if (chip > betValue)
        {
            chipValueHistory.Add(chip - betValue);
        }
        else if (chip < betValue)
        {
            chipValueHistory.Clear();
            if (chip > 0)
            {
                chipValueHistory.Add(chip);
            }
        }

        ShowValue(chip);

        // A stake on the table is what Clear and Double act on.
        if (chip > 0)
        {
            Game game = CurrentGame();
            game.EnablePlayButton(ButtonType.CLEAR, true);
            game.EnablePlayButton(ButtonType.DOUBLE, true);
        }
    }

    /// <summary>
    /// chip is the stake left after the last chip was taken back.
    /// </summary>
    public void OnUndo(int chip)
    {
        if (chipValueHistory.Count > 0)
        {
            chipValueHistory.RemoveAt(chipValueHistory.Count - 1);
        }
        if (chip <= 0)
        {
            chipValueHistory.Clear();
        }

        ShowValue(chip);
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
    public void numberSelection()
    {
        CurrentGame().DisableInputFields();

        inputField.gameObject.SetActive(true);
        inputField.text = string.Empty;
        inputField.Select();
        inputField.ActivateInputField();
        transform.GetChild(0).GetComponent<Outline>().enabled = true;
        ShowInfo();
    }

    /// <summary>
    /// Closes the field; an amount typed but not placed is dropped.
    /// </summary>
    public void DisableInputField()
    {
        if (inputField.gameObject.activeSelf)
        {
            inputField.text = string.Empty;
            inputField.gameObject.SetActive(false);
            transform.GetChild(0).GetComponent<Outline>().enabled = false;
            HideInfo();
        }
    }

    void ShowValue(int chip)
    {
        betValue = chip;
        chipTxt.text = chip > 0 ? chip.ToString() : string.Empty;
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

    void OnDestroy()
    {
        Game.betButtons.Remove(this);
    }
}
