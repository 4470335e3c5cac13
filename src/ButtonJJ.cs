using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One card seat of the JJ1 table, named after its card: the value digit (0-2) then the suit digit
/// (0-3), "00".."23". A click places the selected chip through GameJoker.SendBetRequest, a right
/// click takes the last chip back. The stake shows on valueChipG, the label GameJoker gives every
/// seat in Init. The seat's input field opens when the seat is selected from the keyboard and
/// places a typed stake with Enter.
/// </summary>
public class ButtonJJ : BetSeat
{
    public Image frame;

    [HideInInspector]
    public GameObject valueChipG;

    /// <summary>
    /// Kept by GameJoker.SendBetArrayRequest: the row and column buttons that bet on this card, in
    /// order, how many group bets it holds, and whether the last of them came from a row.
    /// </summary>
    [HideInInspector]
    public List<string> parentName = new List<string>();
    [HideInInspector]
    public int groupBetCount;
    [HideInInspector]
    public bool lastbetGroup;

    protected override IList betButtons
    {
        get
        {
            return GameJoker.betButtons;
        }
    }

    protected override Image ButtonBlocker
    {
        get
        {
            return Game().ButtonBlocker;
        }
    }

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(PlaceChip);
    }

    protected override void Update()
    {
        // A typed stake is placed with Enter while this seat's field is selected.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            if (EventSystem.current.currentSelectedGameObject == inputField.gameObject)
            {
                PlaceTypedBet();
            }
        }
    }

    GameJoker Game()
    {
        return UIManager.Instance.game.GetComponent<GameJoker>();
    }

    protected override void SendBetRequest(string seat)
    {
        GameJoker game = Game();
        game.SendBetRequest(seat, game.OnError);
    }

    protected override void SendBetRequest(string seat, int amount)
    {
        GameJoker game = Game();
        game.SendBetRequest(seat, amount, game.OnError);
    }

    protected override void SendClearSingleBetRequest(int lastBet, string seat)
    {
        Game().SendClearSingleBetRequest(lastBet, seat);
    }

    protected override void EnablePlayButton(ButtonType buttonType, bool enable)
    {
        Game().EnablePlayButton(buttonType, enable);
    }

    protected override void DisableInputFields()
    {
        Game().DisableInputFields();
    }

    /// <summary>
    /// A click only places the chip; the seat is selected from the keyboard.
    /// </summary>
    protected override void PlaceChip()
    {
        AudioManager.Instance.PlayMusic(Music.CHIPS);
        SendBetRequest(seat);
    }

    /// <summary>
    /// The typed amount replaces the stake. Text that is not a number, or a refused bet, leaves
    /// the stake as it was.
    /// </summary>
    protected override void PlaceTypedBet()
    {
        int amount;
        if (int.TryParse(inputField.text, out amount) && amount != betValue)
        {
            SendBetRequest(seat, amount);
        }

        inputField.text = betValue > 0 ? betValue.ToString() : string.Empty;
    }

    /// <summary>
    /// Gives the last chip back; GameJoker answers with OnUndo and the stake left on the seat. The
    /// row and column totals are redrawn, as they count this card.
    /// </summary>
    protected override void UndoChip()
    {
        if (chipValueHistory.Count > 0)
        {
            AudioManager.Instance.PlayMusic(Music.UNDO);
            GameJoker game = Game();
            game.SendClearSingleBetRequest(chipValueHistory[chipValueHistory.Count - 1], seat);
            game.UpdateTotalBalanceGroup();
        }
    }

    /// <summary>
    /// chip is the stake left after a chip was taken back.
    /// </summary>
    public override void OnUndo(int chip)
    {
        if (chipValueHistory.Count > 0)
        {
            chipValueHistory.RemoveAt(chipValueHistory.Count - 1);
        }

        ShowValue(chip);
    }

    /// <summary>
    /// Empties the seat for the next bets; this also takes the win frame off the drawn card.
    /// </summary>
    public void clear()
    {
        chipValueHistory.Clear();
        parentName.Clear();
        groupBetCount = 0;
        lastbetGroup = false;
        ShowValue(0);
    }

    /// <summary>
    /// While betting is closed an empty seat no longer offers "Play".
    /// </summary>
    public void clearPlay(bool enable)
    {
        if (betValue <= 0)
        {
            valueChipG.transform.GetChild(0).GetComponent<Text>().text = enable ? string.Empty : "Play";
        }
    }

    /// <summary>
    /// Selects this seat from the keyboard and opens its field, holding the stake, for a typed one.
    /// </summary>
    public override void numberSelection()
    {
        DisableInputFields();
        inputField.gameObject.SetActive(true);
        inputField.text = betValue > 0 ? betValue.ToString() : string.Empty;
        inputField.Select();
        inputField.ActivateInputField();
    }

    /// <summary>
    /// Closes the field; an amount typed but not placed is dropped.
    /// </summary>
    public override void DisableInputField()
    {
        inputField.gameObject.SetActive(false);
    }

    protected override void ShowValue()
    {
        GameJoker game = Game();
        Text chipText = valueChipG.transform.GetChild(0).GetComponent<Text>();
        if (betValue > 0)
        {
            valueChipG.GetComponent<Image>().enabled = true;
            chipText.text = betValue.ToString();
            frame.sprite = game.betSprite;
        }
        else
        {
            valueChipG.GetComponent<Image>().enabled = false;
            chipText.text = "Play";
            frame.sprite = game.normalSprite;
        }
    }
}
