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
public class ButtonJJ : MonoBehaviour, IPointerClickHandler
{
    public InputField valueInput;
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

    /// <summary>
    /// Every chip added to the seat, in order; together they make the stake.
    /// </summary>
    private List<int> chipValueHistory = new List<int>();

    /// <summary>
    /// The stake shown on the seat; the row and column buttons add these up.
    /// </summary>
    public int betValue { get; private set; }

    /// <summary>
    /// GameJoker finds seats by name, so the seat is the name.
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
        GameJoker.betButtons.Add(this);
    }

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(PlaceChip);
    }

    void Update()
    {
        // A typed stake is placed with Enter while this seat's field is selected.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            if (EventSystem.current.currentSelectedGameObject == valueInput.gameObject)
            {
                PlaceTypedBet();
            }
        }
    }

    GameJoker Game()
    {
        return UIManager.Instance.game.GetComponent<GameJoker>();
    }

    void PlaceChip()
    {
        AudioManager.Instance.PlayMusic(Music.CHIPS);
        GameJoker game = Game();
        game.SendBetRequest(seat, game.OnError);
    }

    /// <summary>
    /// The typed amount replaces the stake. Text that is not a number, or a refused bet, leaves
    /// the stake as it was.
    /// </summary>
    void PlaceTypedBet()
    {
        int amount;
        if (int.TryParse(valueInput.text, out amount) && amount != betValue)
        {
            GameJoker game = Game();
            game.SendBetRequest(seat, amount, game.OnError);
        }

        valueInput.text = betValue > 0 ? betValue.ToString() : string.Empty;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            UndoChip();
        }
    }

    /// <summary>
    /// Gives the last chip back; GameJoker answers with OnUndo and the stake left on the seat. The
    /// row and column totals are redrawn, as they count this card.
    /// </summary>
    void UndoChip()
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

        betValue = chip;
        ShowValue();

        // A stake on the table is what Clear and Double act on.
        if (chip > 0)
        {
            GameJoker game = Game();
            game.EnablePlayButton(ButtonType.CLEAR, true);
            game.EnablePlayButton(ButtonType.DOUBLE, true);
        }
    }

    /// <summary>
    /// chip is the stake left after a chip was taken back.
    /// </summary>
    public void OnUndo(int chip)
    {
        if (chipValueHistory.Count > 0)
        {
            chipValueHistory.RemoveAt(chipValueHistory.Count - 1);
        }

        betValue = chip;
        ShowValue();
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
        betValue = 0;
        ShowValue();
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
    public void numberSelection()
    {
        Game().DisableInputFields();
        valueInput.gameObject.SetActive(true);
        valueInput.text = betValue > 0 ? betValue.ToString() : string.Empty;
        valueInput.Select();
        valueInput.ActivateInputField();
    }

    /// <summary>
    /// Closes the field; an amount typed but not placed is dropped.
    /// </summary>
    public void DisableInputField()
    {
        valueInput.gameObject.SetActive(false);
    }

    void ShowValue()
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

    void OnDestroy()
    {
        GameJoker.betButtons.Remove(this);
    }
}
