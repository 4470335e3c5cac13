using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One seat of the STW1 table, a digit 0-9. GameSpin instantiates it and names it after its digit.
/// A click places the selected chip through GameSpin.SendBetRequest and selects the seat; a right
/// click takes the last chip back. While selected, its input field takes a typed stake (placed with
/// Enter).
/// </summary>
public class Button_STW : MonoBehaviour, IPointerClickHandler
{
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
    /// GameSpin names the seat after Instantiate, so the seat is read from the name.
    /// </summary>
    public string seat
    {
        get
        {
            return gameObject.name;
        }
    }

    void Awake()
    {
        GameSpin.betButtons.Add(this);
    }

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(PlaceChip);
    }

    void Update()
    {
        // A typed stake is placed with Enter while this seat's field is selected.
        if (inputField.gameObject.activeSelf && EventSystem.current.currentSelectedGameObject == inputField.gameObject)
        {
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                PlaceTypedBet();
            }
        }
    }

    GameSpin CurrentGame()
    {
        return UIManager.Instance.game.GetComponent<GameSpin>();
    }

    void PlaceChip()
    {
        AudioManager.Instance.PlayMusic(Music.CHIPS);
        GameSpin game = CurrentGame();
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
            GameSpin game = CurrentGame();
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
    /// Gives the last chip back; GameSpin answers with OnUndo and the stake left on the seat. The
    /// button blocker covers the table while no bets are taken.
    /// </summary>
    void UndoChip()
    {
        GameSpin game = CurrentGame();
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
    /// (repeat, a typed amount) starts the chips again from it. Every caller passes flag false.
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
            GameSpin game = CurrentGame();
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

    public void clear()
    {
        chipValueHistory.Clear();
        DisableInputField();
        ShowValue(0);
    }

    /// <summary>
    /// Selects this seat for the keys: its field opens for a typed stake.
    /// </summary>
    public void numberSelection()
    {
        CurrentGame().DisableInputFields();

        inputField.gameObject.SetActive(true);
        inputField.text = string.Empty;
        inputField.Select();
        inputField.ActivateInputField();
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
        }
    }

    void ShowValue(int chip)
    {
        betValue = chip;
        chipTxt.text = chip > 0 ? chip.ToString() : string.Empty;
    }

    void OnDestroy()
    {
        GameSpin.betButtons.Remove(this);
    }
}
