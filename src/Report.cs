using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SFSLitJson;
using Aptitude;

/// <summary>
/// Played, won and won minus played over the first history page of the current game, loaded from
/// the history web service as the history tab asks for it.
/// </summary>
public class Report : MonoBehaviour
{
    public Text playedTxt, wonTxt, netTxt;

    public void OnReportPressed()
    {
        string gameName = "AB1";

        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:
                gameName = "TC1";
                break;
            case UIManager.GameType.GameS2W:
                gameName = "STW1";
                break;
            case UIManager.GameType.JJ1:
                gameName = "JJ1";
                break;
        }

        WWW www = new WWW(InfoPanel.serverURL + "/gameserver/gameHistoryREST/index?username=" + GameController.Instance.userName + "&gameName=" + gameName + "&offset=0");

        // The report panel is still hidden when it is pressed, so the load runs on the game controller.
        GameController.Instance.StartCoroutine(LoadReport(www));
    }

    IEnumerator LoadReport(WWW www)
    {
        while (!www.isDone)
        {
            yield return null;
        }

        JsonData entrys = JsonMapper.ToObject(www.text)["data"];
        int played = 0;
        int won = 0;

        for (int i = 0; i < entrys.Count; i++)
        {
            played += (int)entrys[i]["playedChips"];
            won += (int)entrys[i]["winChips"];
        }

        playedTxt.text = played.ToString();
        wonTxt.text = won.ToString();
        netTxt.text = (won - played).ToString();
    }
}
