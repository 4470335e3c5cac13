// Part of the host, the stand-in for the Unity editor's Game90 scene (TC1, the triple chance table): a
// Canvas whose first child is the game object with Game, and the objects, prefabs and references the
// game's scripts use, wired as the scene would wire them. GameABScene builds the same table for AB1.
// Art is a blank Sprite.
using UnityEngine;
using UnityEngine.UI;

public static class Game90Scene
{
    static readonly int[] chipValues = { 5, 10, 50, 100, 500, 1000 };
    // The chips of the random bet buttons, as Game pairs them with its buttons.
    static readonly int[] leftRandomChips = { 5, 10, 15, 20, 25, 50, 75 };
    static readonly int[] rightRandomChips = { 5, 10, 15, 20, 25, 50, 100 };

    public static void Build()
    {
        BuildTable<Game>("Game90Canvas", "Game90");
    }

    // The table with the game component T (Game, or GameAB for AB1).
    public static T BuildTable<T>(string canvasName, string gameName) where T : Game
    {
        GameObject canvas = Ui.Obj(canvasName, null);
        canvas.AddComponent<Canvas>();

        // The first child of the Canvas: AssetLoader hands it to UIManager. It bears the scene's name,
        // which is what UIManager.UnloadGameScene is given.
        GameObject gameObject = Ui.Obj(gameName, canvas.transform);
        T game = gameObject.AddComponent<T>();
        Transform t = gameObject.transform;

        game.redImg = Named("Red");
        game.greenImg = Named("Green");
        game.redSelectedImg = Named("RedSelected");
        game.greenSelectedImg = Named("GreenSelected");
        game.wonImg = Named("Won");
        game.myNumberWonImg = Named("MyNumberWon");

        // The single and double tables; Game.Init fills the containers with seats named by number.
        Transform left = Ui.Obj("LeftPanel", t).transform;
        game.singleBetContainer = Ui.Obj("SingleBetContainer", left);
        game.singleBetContainer.AddComponent<SeatGrid>();
        game.doubleBetContainer = Ui.Obj("DoubleBetContainer", left);
        game.doubleBetContainer.AddComponent<SeatGrid>();
        Transform doubleRows = Ui.Obj("DoubleRows", left).transform;
        Transform doubleCols = Ui.Obj("DoubleCols", left).transform;
        for (int i = 0; i < 10; i++)
        {
            GroupButton("DoubleRow" + i, doubleRows, 2, true, 0, i);
            GroupButton("DoubleCol" + i, doubleCols, 2, false, 0, i);
        }
        game.secLeftRandom = RandomButtons("LeftRandom", left, leftRandomChips);
        game.leftTxt = Ui.Image("LeftTxt", left);
        game.insuffBalanceBox = InsuffBalanceBox("InsuffBalanceBox", left);

        // The triple table: ten tabs, one shown at a time.
        GameObject right = Ui.Obj("RightPanel", t);
        game.rightPanel = right;
        game.tripleBetContainer = right;
        tripleNumberPanelSwitch panel = right.AddComponent<tripleNumberPanelSwitch>();
        panel.game = game;
        panel.tabEnabled = Named("TabEnabled");
        panel.tabDisabled = Named("TabDisabled");
        panel.tabs = new GameObject[10];
        panel.tabButtons = new Button[10];
        Transform tabs = Ui.Obj("Tabs", right.transform).transform;
        for (int j = 0; j < 10; j++)
        {
            int tab = j;
            string first = (j * 100).ToString("D3");
            panel.tabButtons[j] = Ui.Button(first + "-" + (j * 100 + 99).ToString("D3"), tabs, delegate { panel.panSwitcher(tab); });
            panel.tabButtons[j].GetComponent<Image>().sprite = j == 0 ? panel.tabEnabled : panel.tabDisabled;

            GameObject pan = Ui.Obj(first + "Pan", right.transform);
            Ui.Obj("InnerFrame", pan.transform).AddComponent<SeatGrid>();
            Transform rows = Ui.Obj("Rows", pan.transform).transform;
            Transform cols = Ui.Obj("Cols", pan.transform).transform;
            for (int i = 0; i < 10; i++)
            {
                GroupButton("TripleRow" + i, rows, 3, true, j, i);
                GroupButton("TripleCol" + i, cols, 3, false, j, i);
            }
            pan.SetActive(j == 0);
            panel.tabs[j] = pan;
        }
        game.secRightRandom = RandomButtons("RightRandom", right.transform, rightRandomChips);
        game.insuffBalanceBoxR = InsuffBalanceBox("InsuffBalanceBoxR", right.transform);
        game.randSpritesDisabled = Ui.Sprites(8);
        game.randSpritesEnabled = Ui.Sprites(8);

        game.singleBetSlotPrefab = SeatPrefab("SingleSeat");
        game.doubleBetSlotPrefab = SeatPrefab("DoubleSeat");
        game.tripleBetSlotPrefab = SeatPrefab("TripleSeat");

        // Chips: every child of Chips is a chip; the first is selected at Init.
        Transform chips = Ui.Obj("Chips", t).transform;
        game.selectedChip = Ui.Chips(chipValues, chips);

        // Game.Init adds the listeners of these buttons.
        game.clearBtn = Ui.Button("ClearBtn", t, null);
        game.rebetBtn = Ui.Button("RepeatBtn", t, null);
        game.doubleUpBtn = Ui.Button("DoubleBtn", t, null);
        game.infoBtn = Ui.Button("InfoBtn", t, null);
        game.infoBtn.gameObject.AddComponent<Animator>();
        game.clearBtnEnabled = Ui.Blank;
        game.rebetBtnEnabled = Ui.Blank;
        game.doubleUpBtnEnabled = Ui.Blank;
        game.infoBtnEnabled = Ui.Blank;

        game.wheel = BuildWheel(t);
        game.highlight = BuildHighlight(t);

        game.Result = Ui.Text("ResultTxt", t);
        game.winTxt = Ui.Text("GameWinTxt", t);
        game.txtInPlay = Ui.Text("InPlayTxt", t);
        game.txtTimer = Ui.Text("TimerTxt", t);
        game.txtRoomID = Ui.Text("RoomIdTxt", t);
        game.gameVersion = Ui.Text("GameVersionTxt", t);

        // The status line blinks when its message changes.
        GameObject msg = Ui.Image("MsgPanel", t).gameObject;
        game.blinkAnimator = msg.AddComponent<Animator>();
        game.txtMsg = Ui.Text("MsgTxt", msg.transform);

        // The last six numbers, newest first: the triple numbers, then their last two digits, then
        // their last digit.
        Transform history = Ui.Obj("History", t).transform;
        string[] sections = { "Triple", "Double", "Single" };
        game.gamePlayHis = new Text[18];
        for (int i = 0; i < game.gamePlayHis.Length; i++)
        {
            game.gamePlayHis[i] = Ui.Text(sections[i / 6] + "His" + (i % 6 + 1), history);
        }

        // Over the table while betting is closed.
        game.ButtonBlocker = Ui.Image("ButtonBlocker", t);
        game.ButtonBlocker.gameObject.SetActive(false);

        // Game makes the seat info boxes and the win dialog under this layer.
        game.betSlotInfoLayer = Ui.Obj("BetSlotInfoLayer", t);
        game.betSlotInfoPrefab = InfoPrefab("BetSlotInfo", "NumberTxt", "PlayForTxt", "WinTxt");
        game.betSlotInfoRPrefab = InfoPrefab("BetSlotInfoR", "NumberTxt", "PlayForTxt", "WinTxt");
        game.totalPlayInfoPrefab = InfoPrefab("TotalPlayInfo", "TotalTxt");
        game.totalPlayInfoRPrefab = InfoPrefab("TotalPlayInfoR", "TotalTxt");

        GameObject winDialog = Ui.Prefab("WinDialog");
        winDialog.AddComponent<Image>().sprite = Ui.Blank;
        WinDialog dialog = winDialog.AddComponent<WinDialog>();
        Ui.Text("YouWinTxt", winDialog.transform).text = "YOU WIN";
        dialog.winTxt = Ui.Text("WinAmountTxt", winDialog.transform);
        dialog.singleWinTxt = Ui.Text("SingleWinTxt", winDialog.transform);
        dialog.doubleWinTxt = Ui.Text("DoubleWinTxt", winDialog.transform);
        dialog.tripleWinTxt = Ui.Text("TripleWinTxt", winDialog.transform);
        game.winDialogPrefab = winDialog;

        game.lastGameHistoryPrefab = Ui.Prefab("LastGameHistory");
        game.lastGameHistoryPrefab.AddComponent<Image>().sprite = Ui.Blank;

        game.infoPanel = InfoPanelScene.Build(t);
        return game;
    }

    static Sprite Named(string name)
    {
        Sprite sprite = new Sprite();
        sprite.name = name;
        return sprite;
    }

    // A row or column button of the double table or of one triple tab.
    static void GroupButton(string name, Transform parent, int section, bool row, int tab, int number)
    {
        Button button = Ui.Button(name, parent, null);
        GroupBtnScript group = button.gameObject.AddComponent<GroupBtnScript>();
        group.section = section;
        group.row = row;
        group.tab = tab;
        group.number = number.ToString();
        group.totalTxt = Ui.Text("TotalTxt", button.transform);
    }

    // Game adds their listeners; each is named after its chip count.
    static Button[] RandomButtons(string name, Transform parent, int[] randomChips)
    {
        Transform holder = Ui.Obj(name, parent).transform;
        Button[] buttons = new Button[randomChips.Length];
        for (int i = 0; i < randomChips.Length; i++)
        {
            buttons[i] = Ui.Button(name + randomChips[i], holder, null);
        }
        return buttons;
    }

    static GameObject InsuffBalanceBox(string name, Transform parent)
    {
        GameObject box = Ui.Image(name, parent).gameObject;
        Ui.Text("Txt", box.transform).text = "Insufficient balance";
        box.SetActive(false);
        return box;
    }

    // One seat: the number label first (Game writes it), then the stake and the field for a typed
    // stake, open only while the seat is selected.
    static GameObject SeatPrefab(string name)
    {
        GameObject seat = Ui.Prefab(name);
        seat.AddComponent<Image>().sprite = Ui.Blank;
        seat.AddComponent<Button>();
        Ui.Text("NumberTxt", seat.transform).gameObject.AddComponent<Outline>();
        UISetup uiSetup = seat.AddComponent<UISetup>();
        uiSetup.chipTxt = Ui.Text("ChipTxt", seat.transform);
        uiSetup.inputField = Ui.Input("StakeInput", seat.transform);
        uiSetup.inputField.gameObject.SetActive(false);
        return seat;
    }

    static GameObject InfoPrefab(string name, params string[] texts)
    {
        GameObject info = Ui.Prefab(name);
        info.AddComponent<Image>().sprite = Ui.Blank;
        foreach (string text in texts)
        {
            Ui.Text(text, info.transform);
        }
        return info;
    }

    // The three number wheels that SpinWheelnew turns, the centre wheel, the power spin badge and
    // the coin burst.
    static GameObject BuildWheel(Transform parent)
    {
        GameObject wheel = Ui.Image("Wheel", parent).gameObject;
        Wheel wheelScript = wheel.AddComponent<Wheel>();

        Ui.Image("outerWheel", wheel.transform).gameObject.AddComponent<SpinWheelnew>();
        Ui.Image("midWheel", wheel.transform).gameObject.AddComponent<SpinWheelnew>();
        Ui.Image("innerWheel", wheel.transform).gameObject.AddComponent<SpinWheelnew>();

        GameS2WScene.BuildCentre(wheelScript, 10);
        return wheel;
    }

    // The marks of the drawn digits on the three wheels, and the frame.
    static GameObject BuildHighlight(Transform parent)
    {
        GameObject highlight = Ui.Obj("Highlight", parent);
        Highlight script = highlight.AddComponent<Highlight>();
        script.outerHighlight = HighlightMark("OuterHighlight", highlight.transform);
        script.midHighlight = HighlightMark("MidHighlight", highlight.transform);
        script.innerHighlight = HighlightMark("InnerHighlight", highlight.transform);
        script.frame = Ui.Image("Frame", highlight.transform).gameObject;
        script.frame.AddComponent<Animator>();
        script.frameImage = Ui.Blank;
        return highlight;
    }

    static GameObject HighlightMark(string name, Transform parent)
    {
        GameObject mark = Ui.Image(name, parent).gameObject;
        Ui.Text("DigitTxt", mark.transform);
        mark.SetActive(false);
        return mark;
    }
}
