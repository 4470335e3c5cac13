// Part of the host, the stand-in for the Unity editor's GameS2W scene (STW1, Spin to Win): a Canvas
// whose first child is the game object with GameSpin, and the objects, prefabs and references the
// game's scripts use, wired as the scene would wire them. Art is a blank Sprite.
using UnityEngine;
using UnityEngine.UI;

public static class GameS2WScene
{
    static readonly int[] chipValues = { 10, 50, 100, 500, 1000 };

    public static void Build()
    {
        GameObject canvas = Ui.Obj("GameS2WCanvas", null);
        canvas.AddComponent<Canvas>();

        // The first child of the Canvas: AssetLoader hands it to UIManager.
        GameObject gameRoot = Ui.Obj("GameS2W", canvas.transform);
        GameSpin game = gameRoot.AddComponent<GameSpin>();
        Transform t = gameRoot.transform;

        game.wheel = BuildWheel(t);
        game.highlight = BuildHighlight<HighlightSTW>(t);

        // The seats 0-9 are made from the prefab by GameSpin.Init and found as "BetContainer/<digit>".
        game.singleBetContainer = Ui.Obj("BetContainer", t);
        game.singleBetContainer.AddComponent<SeatGrid>().columns = 5;
        game.singleBetSlotPrefab = BuildSeatPrefab();

        // Chips: every child of Chips is a chip; the first is selected at Init.
        Transform chips = Ui.Obj("Chips", t).transform;
        game.selectedChip = Ui.Chips(chipValues, chips);
        game.chipHighLight = Ui.Image("ChipHighlight", t).gameObject;

        // GameSpin.Init adds the listeners of these buttons.
        game.oddsBtn = Ui.Button("OddsBtn", t, null);
        game.evensBtn = Ui.Button("EvensBtn", t, null);
        game.clearBtn = Ui.Button("ClearBtn", t, null);
        game.rebetBtn = Ui.Button("RepeatBtn", t, null);
        game.doubleUpBtn = Ui.Button("DoubleBtn", t, null);
        game.infoBtn = Ui.Button("InfoBtn", t, null);
        game.btnEnabled = Ui.Blank;

        game.Result = Ui.Text("ResultTxt", t);
        game.winTxt = Ui.Text("WinTxt", t);
        game.txtInPlay = Ui.Text("InPlayTxt", t);
        game.txtTimer = Ui.Text("TimerTxt", t);
        game.txtRoomID = Ui.Text("RoomIdTxt", t);
        game.balance = Ui.Text("GameBalanceTxt", t);
        game.currentDateT = Ui.Text("DateTxt", t);
        game.gameVersion = Ui.Text("GameVersionTxt", t);
        game.loadingBar = Ui.Image("TimerBar", t);

        // The status line.
        InstructionPanel instruction = Ui.Image("InstructionPanel", t).gameObject.AddComponent<InstructionPanel>();
        instruction.BG = instruction.GetComponent<Image>();
        instruction.Txt = Ui.Text("MsgTxt", instruction.transform);
        game.InstructionPanel = instruction;
        game.txtMsg = instruction.Txt;

        // The last ten numbers, newest first: a coloured card with the number and a power badge.
        Transform history = Ui.Obj("History", t).transform;
        game.gamePlayHis = new GameObject[10];
        for (int i = 0; i < game.gamePlayHis.Length; i++)
        {
            GameObject card = Ui.Image("HistoryCard" + (i + 1), history).gameObject;
            Ui.Text("NumberTxt", card.transform);
            Ui.Image("PowerBadge", card.transform).gameObject.SetActive(false);
            game.gamePlayHis[i] = card;
        }
        game.scoreCardColors = new Color[]
        {
            new Color(0.9f, 0.2f, 0.2f), new Color(0.2f, 0.6f, 0.9f), new Color(0.3f, 0.8f, 0.3f), new Color(0.9f, 0.8f, 0.2f),
            new Color(0.6f, 0.3f, 0.8f), new Color(0.9f, 0.5f, 0.1f), new Color(0.2f, 0.8f, 0.8f), new Color(0.9f, 0.4f, 0.7f),
            new Color(0.5f, 0.5f, 0.5f), new Color(0.6f, 0.4f, 0.2f)
        };

        // Over the table while betting is closed.
        game.ButtonBlocker = Ui.Image("ButtonBlocker", t);
        game.ButtonBlocker.gameObject.SetActive(false);

        // The win dialog is a scene object; GameSpin moves it under the info layer and shows it.
        game.betSlotInfoLayer = Ui.Obj("BetSlotInfoLayer", t);
        GameObject winDialog = Ui.Image("WinDialog", t).gameObject;
        winDialog.AddComponent<Animator>().events["WindialogClose"] = "DisableDia";
        WindialogSTW windialog = winDialog.AddComponent<WindialogSTW>();
        windialog.winTxt = Ui.Text("WinAmountTxt", winDialog.transform);
        game.winDialogPrefab = winDialog;

        game.infoPanel = InfoPanelScene.Build(t);
    }

    // The wheel: WheelSTW with the centre wheel, the power spin badge and the coin burst, and
    // "innerWheel", the number ring that SpinWheelnew turns (wheel index 3).
    static GameObject BuildWheel(Transform parent)
    {
        GameObject wheel = Ui.Image("Wheel", parent).gameObject;
        WheelSTW wheelSTW = wheel.AddComponent<WheelSTW>();

        GameObject inner = Ui.Image("innerWheel", wheel.transform).gameObject;
        inner.AddComponent<SpinWheelnew>();

        BuildCentre(wheelSTW, 5);
        return wheel;
    }

    // The centre of a WheelSTW (or Wheel): the spinning centre art, the power spin badge and the
    // coin burst.
    public static void BuildCentre(WheelSTW wheelSTW, int powerSprites)
    {
        Transform wheel = wheelSTW.transform;
        wheelSTW.centerWheel = Ui.Image("CenterWheel", wheel).gameObject;
        wheelSTW.centerWheel.AddComponent<Animator>();
        Ui.Image("CenterWheelSpin", wheelSTW.centerWheel.transform).gameObject.AddComponent<Animator>();

        wheelSTW.powerSpinImg = Ui.Image("PowerSpinImg", wheel);
        wheelSTW.powerSpinImg.gameObject.SetActive(false);
        wheelSTW.powerValSprite = Ui.Sprites(powerSprites);

        wheelSTW.coinPSPrefab = Ui.Prefab("CoinParticles");
        wheelSTW.coinPSPrefab.AddComponent<ParticleSystem>();
    }

    // The frame around the wheel that lights up on the drawn number.
    public static GameObject BuildHighlight<T>(Transform parent) where T : HighlightSTW
    {
        GameObject highlight = Ui.Obj("Highlight", parent);
        T highlightSTW = highlight.AddComponent<T>();
        highlightSTW.frame = Ui.Image("Frame", highlight.transform).gameObject;
        highlightSTW.frame.AddComponent<Animator>();
        highlightSTW.frameImage = Ui.Blank;
        highlightSTW.HighLightBG = Ui.Image("HighLightBG", highlight.transform).gameObject;
        return highlight;
    }

    // One seat: the digit label first (GameSpin writes it), then the stake and the field for a
    // typed stake, open only while the seat is selected.
    static GameObject BuildSeatPrefab()
    {
        GameObject seat = Ui.Prefab("SeatSlot");
        seat.AddComponent<Image>().sprite = Ui.Blank;
        seat.AddComponent<Button>();
        seat.AddComponent<Animator>();
        seat.AddComponent<Outline>();
        Text number = Ui.Text("NumberTxt", seat.transform);
        number.gameObject.AddComponent<Outline>();
        Button_STW button = seat.AddComponent<Button_STW>();
        button.chipTxt = Ui.Text("ChipTxt", seat.transform);
        button.inputField = Ui.Input("StakeInput", seat.transform);
        button.inputField.gameObject.SetActive(false);
        return seat;
    }
}
