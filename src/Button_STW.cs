using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One seat of the STW1 table, a digit 0-9. GameSpin instantiates it and names it after its digit.
/// A click places the selected chip through GameSpin.SendBetRequest and selects the seat; a right
/// click takes the last chip back. While selected, its input field takes a typed stake (placed with
/// Enter).
/// </summary>
public class Button_STW : BetSeat
{
    public Text chipTxt;

    protected override IList betButtons
    {
        get
        {
            return GameSpin.betButtons;
        }
    }

    protected override Image ButtonBlocker
    {
        get
        {
            return CurrentGame().ButtonBlocker;
        }
    }

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(PlaceChip);
    }

    GameSpin CurrentGame()
    {
        return UIManager.Instance.game.GetComponent<GameSpin>();
    }

    protected override void SendBetRequest(string seat)
    {
        GameSpin game = CurrentGame();
        game.SendBetRequest(seat, game.OnError);
    }

    protected override void SendBetRequest(string seat, int amount)
    {
        GameSpin game = CurrentGame();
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

    public void clear()
    {
        chipValueHistory.Clear();
        DisableInputField();
        ShowValue(0);
    }

    protected override void ShowValue()
    {
        chipTxt.text = betValue > 0 ? betValue.ToString() : string.Empty;
    }
}
