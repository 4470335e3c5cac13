using UnityEngine;
using UnityEngine.UI;
using Aptitude;

/// <summary>
/// Played, won and won minus played over the history page last loaded by the history tab
/// (GameController.gameHistoryList).
/// </summary>
public class Report : MonoBehaviour
{
    public Text playedTxt, wonTxt, netTxt;

    public void OnReportPressed()
    {
        int played = 0;
        int won = 0;

        foreach (History hstry in GameController.Instance.gameHistoryList)
        {
            played += hstry.bet;
            won += hstry.win;
        }

        playedTxt.text = played.ToString();
        wonTxt.text = won.ToString();
        netTxt.text = (won - played).ToString();
    }
}
