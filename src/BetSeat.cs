using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// What the seats of the tables share: UISetup (TC1, AB1), Button_STW (STW1) and ButtonJJ (JJ1).
/// The game names the seat after its number or card and finds it in its static list of seats. A
/// click places the selected chip (and selects the seat, but for ButtonJJ); a right click takes the
/// last chip back. While selected, the seat's input field takes a typed stake (placed with Enter).
/// A subclass says which game it calls, which list it is in and how the stake shows.
/// </summary>
public abstract class BetSeat : MonoBehaviour, IPointerClickHandler
{
    public InputField inputField;

    /// <summary>
    /// Every chip added to the seat, in order; together they make the stake.
    /// </summary>
    protected List<int> chipValueHistory = new List<int>();

    /// <summary>
    /// The seat's stake as last shown; the JJ1 row and column buttons add these up.
    /// </summary>
    public int betValue { get; private set; }

    /// <summary>
    /// The game names the seat after Instantiate (or in the scene), so the seat is read from the
    /// name when needed.
    /// </summary>
    public string seat
    {
        get
        {
            return gameObject.name;
        }
    }

    /// <summary>
    /// The game's static list of its seats (Game.betButtons, GameSpin.betButtons,
    /// GameJoker.betButtons); the seat is in it from Awake until it is destroyed.
    /// </summary>
    protected abstract IList betButtons { get; }

    /// <summary>
    /// The game's button blocker, which covers the table while no bets are taken.
    /// </summary>
    protected abstract Image ButtonBlocker { get; }

    /// <summary>
    /// Places the selected chip on the seat; an error goes to the game's OnError.
    /// </summary>
    protected abstract void SendBetRequest(string seat);

    /// <summary>
    /// Makes amount the seat's stake; an error goes to the game's OnError.
    /// </summary>
    protected abstract void SendBetRequest(string seat, int amount);

    protected abstract void SendClearSingleBetRequest(int lastBet, string seat);

    protected abstract void EnablePlayButton(ButtonType buttonType, bool enable);

    /// <summary>
    /// Closes the input field of every seat of the game.
    /// </summary>
    protected abstract void DisableInputFields();

    /// <summary>
    /// Shows betValue on the seat.
    /// </summary>
    protected abstract void ShowValue();

    protected virtual void Awake()
    {
        betButtons.Add(this);
    }

    protected virtual void Update()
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

    protected virtual void PlaceChip()
    {
        AudioManager.Instance.PlayMusic(Music.CHIPS);
        SendBetRequest(seat);
        numberSelection();
    }

    /// <summary>
    /// The typed amount replaces the stake; text that is not a positive number is dropped.
    /// </summary>
    protected virtual void PlaceTypedBet()
    {
        int amount;
        if (int.TryParse(inputField.text, out amount) && amount > 0)
        {
            AudioManager.Instance.PlayMusic(Music.CHIPS);
            SendBetRequest(seat, amount);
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
    /// Gives the last chip back; the game answers with OnUndo and the stake left on the seat.
    /// Nothing is given back while the button blocker covers the table.
    /// </summary>
    protected virtual void UndoChip()
    {
        if (betValue > 0 && !ButtonBlocker.gameObject.activeSelf)
        {
            AudioManager.Instance.PlayMusic(Music.UNDO);
            int lastBet = betValue;
            if (chipValueHistory.Count > 0)
            {
                lastBet = chipValueHistory[chipValueHistory.Count - 1];
            }
            SendClearSingleBetRequest(lastBet, seat);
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
            EnablePlayButton(ButtonType.CLEAR, true);
            EnablePlayButton(ButtonType.DOUBLE, true);
        }
    }

    /// <summary>
    /// chip is the stake left after the last chip was taken back.
    /// </summary>
    public virtual void OnUndo(int chip)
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
    /// Selects this seat for the keys: its field opens for a typed stake.
    /// </summary>
    public virtual void numberSelection()
    {
        DisableInputFields();

        inputField.gameObject.SetActive(true);
        inputField.text = string.Empty;
        inputField.Select();
        inputField.ActivateInputField();
    }

    /// <summary>
    /// Closes the field; an amount typed but not placed is dropped.
    /// </summary>
    public virtual void DisableInputField()
    {
        if (inputField.gameObject.activeSelf)
        {
            inputField.text = string.Empty;
            inputField.gameObject.SetActive(false);
        }
    }

    protected void ShowValue(int chip)
    {
        betValue = chip;
        ShowValue();
    }

    void OnDestroy()
    {
        betButtons.Remove(this);
    }
}
