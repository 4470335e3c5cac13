using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Sfs2X.Entities.Data;

/// <summary>
/// A row or column button of the JJ1 table; it bets the selected chip on each card it connects
/// through GameJoker.SendBetArrayRequest. A row is one suit: tab is the suit digit and the cards are
/// "0s", "1s", "2s". A column is one value: tab is the value digit and the cards are "v0".."v3".
/// GameJoker finds it by name, so the name (e.g. "AH", "AK") is its seat. A right click takes its
/// last chip back from every card.
/// </summary>
public class GroupButtonJJ : MonoBehaviour, IPointerClickHandler
{
    public bool row;
    public int tab;
    public string[] ConnectButtons;

    [HideInInspector]
    public GameObject valueChipG;

    /// <summary>
    /// Kept by GameJoker.SendBetArrayRequest: the chip of every bet of this button in order, how
    /// many bets it made, and per card how many of them lie on it (a row counts by the card's value
    /// digit, a column by its suit digit).
    /// </summary>
    [HideInInspector]
    public List<int> chipValueHistory = new List<int>();
    [HideInInspector]
    public int GroupbetCount;
    [HideInInspector]
    public int[] childBetValue;

    public string seat
    {
        get
        {
            return gameObject.name;
        }
    }

    void Awake()
    {
        childBetValue = new int[ConnectButtons.Length];
        GameJoker.grpBetButtons.Add(this);
    }

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(PlaceChip);
    }

    GameJoker Game()
    {
        return UIManager.Instance.game.GetComponent<GameJoker>();
    }

    void PlaceChip()
    {
        AudioManager.Instance.PlayMusic(Music.CHIPS);
        GameJoker game = Game();
        game.SendBetArrayRequest(4, row, tab, seat, game.OnError);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            UndoChip();
        }
    }

    /// <summary>
    /// Takes the last chip of this button back from each of its cards, as far as the card still
    /// holds it, through GameJoker.SendUndoGroupBetRequest.
    /// </summary>
    void UndoChip()
    {
        if (chipValueHistory.Count <= 0)
        {
            return;
        }

        AudioManager.Instance.PlayMusic(Music.UNDO);
        GameJoker game = Game();
        int chip = chipValueHistory[chipValueHistory.Count - 1];
        chipValueHistory.RemoveAt(chipValueHistory.Count - 1);
        GroupbetCount--;

        ISFSArray betArray = new SFSArray();
        foreach (string cardSeat in ConnectButtons)
        {
            ButtonJJ button = GameObject.Find(cardSeat).GetComponent<ButtonJJ>();
            int last = button.parentName.LastIndexOf(seat);
            if (last >= 0)
            {
                button.parentName.RemoveAt(last);
                button.groupBetCount--;
            }

            int child = int.Parse(row ? cardSeat.Substring(0, 1) : cardSeat.Substring(1, 1));
            if (childBetValue[child] > 0)
            {
                childBetValue[child]--;
            }

            int bet = chip;
            int stake = game.seatBetDict.ContainsKey(cardSeat) ? game.seatBetDict[cardSeat] : 0;
            if (stake < bet)
            {
                bet = stake;
            }
            if (bet > 0)
            {
                SFSObject betObj = new SFSObject();
                betObj.PutText("seat", cardSeat);
                betObj.PutInt("bet", bet);
                betArray.AddSFSObject(betObj);
            }
        }

        game.SendUndoGroupBetRequest(betArray);
    }

    /// <summary>
    /// The label shows what lies on this row or column: the stakes its cards show plus a stake of
    /// its own, if GameJoker keeps one in groupBetDict. The cards are read rather than
    /// seatBetDict, because GameJoker redraws the groups before it stores a repeated or doubled
    /// stake.
    /// </summary>
    public void UpdateTotalAmount()
    {
        GameJoker game = Game();
        int total = 0;
        foreach (string cardSeat in ConnectButtons)
        {
            total += GameObject.Find(cardSeat).GetComponent<ButtonJJ>().betValue;
        }
        if (game.groupBetDict.ContainsKey(seat))
        {
            total += game.groupBetDict[seat];
        }
        ShowValue(total);
    }

    /// <summary>
    /// Every caller passes flag false.
    /// </summary>
    public void valueUpdates(int chip, bool flag)
    {
        ShowValue(chip);
    }

    public void OnUndo(int chip)
    {
        ShowValue(chip);
    }

    /// <summary>
    /// Forgets the bets of this button; the label is cleared by clear.
    /// </summary>
    public void clearV()
    {
        chipValueHistory.Clear();
        GroupbetCount = 0;
        for (int i = 0; i < childBetValue.Length; i++)
        {
            childBetValue[i] = 0;
        }
    }

    public void clear()
    {
        ShowValue(0);
    }

    /// <summary>
    /// While betting is closed an empty row or column no longer offers "Play".
    /// </summary>
    public void clearPlay(bool enable)
    {
        if (!valueChipG.GetComponent<Image>().enabled)
        {
            valueChipG.transform.GetChild(0).GetComponent<Text>().text = enable ? string.Empty : "Play";
        }
    }

    void ShowValue(int chip)
    {
        Text chipText = valueChipG.transform.GetChild(0).GetComponent<Text>();
        if (chip > 0)
        {
            valueChipG.GetComponent<Image>().enabled = true;
            chipText.text = chip.ToString();
        }
        else
        {
            valueChipG.GetComponent<Image>().enabled = false;
            chipText.text = "Play";
        }
    }

    void OnDestroy()
    {
        GameJoker.grpBetButtons.Remove(this);
    }
}
