using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row or column button of the TC1 double table (section 2) or of one triple tab (section 3). A
/// click places the selected chip on each of its ten seats through Game.SendBetArrayRequest; its
/// totalTxt shows what its seats hold.
/// </summary>
public class GroupBtnScript : MonoBehaviour
{
    public int section;
    public bool row;
    public int tab;
    /// <summary>
    /// The row's tens digit or the column's units digit, "0".."9".
    /// </summary>
    public string number;
    public Text totalTxt;

    /// <summary>
    /// Raised by RefreshInfoUI; a button whose shownVersion is behind counts its seats again.
    /// </summary>
    private static int infoVersion;
    private int shownVersion;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnGroupClicked);
    }

    /// <summary>
    /// The totals are counted in the next Update of each button, after every seat of the bet that
    /// asked for it has been updated; a tab that is hidden counts when it shows again.
    /// </summary>
    public static void RefreshInfoUI()
    {
        infoVersion++;
    }

    void Update()
    {
        if (shownVersion != infoVersion)
        {
            shownVersion = infoVersion;
            ShowTotal();
        }
    }

    void OnGroupClicked()
    {
        AudioManager.Instance.PlayMusic(Music.CHIPS);
        Game game = UIManager.Instance.game.GetComponent<Game>();
        game.SendBetArrayRequest(section, row, tab, number, game.OnError);
    }

    void ShowTotal()
    {
        Dictionary<string, int> seatBetDict = UIManager.Instance.game.GetComponent<Game>().seatBetDict;
        int total = 0;
        int tabValue = tab * 100;
        int n = System.Convert.ToInt32(number);

        for (int i = 0; i < 10; i++)
        {
            int seatValue = row ? (n * 10 + i) : (i * 10 + n);
            string seat = (section == 3) ? (tabValue + seatValue).ToString("D3") : seatValue.ToString("D2");

            if (seatBetDict.ContainsKey(seat))
            {
                total += seatBetDict[seat];
            }
        }

        totalTxt.text = total > 0 ? total.ToString() : string.Empty;
    }
}
