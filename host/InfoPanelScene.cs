// Part of the host, the stand-in for the info panel that each game scene of the Unity editor holds:
// rules, pay slip (TC1), history and report tabs with their buttons, the two page controls and the
// row prefabs InfoPanel fills. Art is a blank Sprite.
using UnityEngine;
using UnityEngine.UI;

public static class InfoPanelScene
{
    // parent: the game object; its game component (Game, GameSpin or GameJoker) picks the layout.
    public static GameObject Build(Transform parent)
    {
        bool spin = parent.GetComponent<GameSpin>() != null;
        bool joker = parent.GetComponent<GameJoker>() != null;

        InfoPanel.serverURL = Host.Web;

        GameObject panel = Ui.Image("InfoPanel", parent).gameObject;
        InfoPanel info = panel.AddComponent<InfoPanel>();

        info.PressedSprite = new Sprite();
        info.NormalSprite = new Sprite();

        info.rulesBtn = Ui.Button("RulesTabBtn", panel.transform, info.OnRulesPressed);
        info.historyBtn = Ui.Button("HistoryTabBtn", panel.transform, info.OnHistoryPressed);
        info.reportBtn = Ui.Button("ReportTabBtn", panel.transform, info.OnReportPressed);
        Ui.Button("CloseInfoBtn", panel.transform, info.OnCloseInfoDialog);

        // The tabs' art (the rules, the column heads) is a title here.
        info.rulesTab = Ui.Image("RulesTab", panel.transform).gameObject;
        Ui.Text("TitleTxt", info.rulesTab.transform).text = "Rules";

        // Only TC1 has the pay slip: InfoPanel fills it and switches its button for TC1 alone.
        if (!spin && !joker)
        {
            info.payBtn = Ui.Button("PaySlipTabBtn", panel.transform, info.OnPayCheckPressed);

            info.payCheckTab = Ui.Obj("PayCheckTab", panel.transform);
            Ui.Text("TitleTxt", info.payCheckTab.transform).text = "Pay slip: number, bet, prize";
            info.singlePaySlipCont = ScrollList("SinglePaySlip", info.payCheckTab.transform);
            info.doublePaySlipCont = ScrollList("DoublePaySlip", info.payCheckTab.transform);
            info.triplePaySlipCont = ScrollList("TriplePaySlip", info.payCheckTab.transform);
            info.payCheckTab.SetActive(false);

            GameObject slot = Ui.Prefab("PaySlipSlot");
            slot.GetComponent<RectTransform>().sizeDelta = new Vector2(80, 69);
            Ui.Text("NumberTxt", slot.transform);
            Ui.Text("BetTxt", slot.transform);
            Ui.Text("PrizeTxt", slot.transform);
            info.paySlipSlotPrefab = slot;
        }

        info.historyTab = Ui.Obj("HistoryTab", panel.transform);
        Ui.Text("TitleTxt", info.historyTab.transform).text = joker ? "History: no., game id, result, played, won" : "History: no., game id, played, won";
        info.gameHistoryCont = ScrollList("GameHistory", info.historyTab.transform);
        info.hisPageControl = Pages("History", info.historyTab.transform);
        info.gameHistoryloadingPanel = Ui.Image("HistoryLoading", info.historyTab.transform).gameObject;

        // The history row with the children InfoPanel fills for this game.
        GameObject row = Ui.Prefab("HistoryRow");
        row.GetComponent<RectTransform>().sizeDelta = new Vector2(743, 50);
        if (joker)
        {
            Ui.Text("SNo", row.transform);
            Ui.Text("gameID", row.transform);
            Ui.Image("result", row.transform);
            Ui.Text("play", row.transform);
            Ui.Text("won", row.transform);

            info.totalPlayT = Ui.Text("TotalPlayTxt", info.historyTab.transform);
            info.totalWinT = Ui.Text("TotalWinTxt", info.historyTab.transform);

            // The result cards, found by name: J, Q or K and H, S, D or C.
            string[] labels = { "J", "Q", "K" };
            string[] suits = { "H", "S", "D", "C" };
            info.resultImages = new Sprite[labels.Length * suits.Length];
            for (int i = 0; i < labels.Length; i++)
            {
                for (int j = 0; j < suits.Length; j++)
                {
                    Sprite card = new Sprite();
                    card.name = labels[i] + suits[j];
                    info.resultImages[i * suits.Length + j] = card;
                }
            }
        }
        else
        {
            Ui.Text("SNOTxt", row.transform);
            Ui.Text(spin ? "GameID" : "GameIdTxt", row.transform);
            Ui.Text("BetTxt", row.transform);
            Ui.Text("WonTxt", row.transform);
        }
        info.gameHistoryPrefab = row;
        info.historyTab.SetActive(false);

        info.reportPanel = Ui.Obj("ReportPanel", panel.transform);
        Report report = info.reportPanel.AddComponent<Report>();
        Ui.Text("TitleTxt", info.reportPanel.transform).text = "Report: played, won, net";
        report.playedTxt = Ui.Text("PlayedTxt", info.reportPanel.transform);
        report.wonTxt = Ui.Text("WonTxt", info.reportPanel.transform);
        report.netTxt = Ui.Text("NetTxt", info.reportPanel.transform);
        info.resPageControl = Pages("Result", info.reportPanel.transform);
        info.reportPanel.SetActive(false);

        return panel;
    }

    // A scroll list as InfoPanel reaches it: the entries go under child 0 of child 0.
    static GameObject ScrollList(string name, Transform parent)
    {
        GameObject list = Ui.Obj(name, parent);
        GameObject viewport = Ui.Obj("Viewport", list.transform);
        Ui.Obj("Content", viewport.transform);
        return list;
    }

    static PageControl Pages(string name, Transform parent)
    {
        PageControl pages = Ui.Add<PageControl>(name + "Pages", parent);
        pages.decreaseBtn = Ui.Button(name + "PrevBtn", pages.transform, null);
        pages.increaseBtn = Ui.Button(name + "NextBtn", pages.transform, null);
        pages.pageNumberTxt = Ui.Text(name + "PageTxt", pages.transform);
        pages.blocker = Ui.Image(name + "PageBlocker", pages.transform).gameObject;
        pages.blocker.SetActive(false);
        return pages;
    }
}
