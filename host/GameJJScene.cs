// Part of the host, the stand-in for the Unity editor's GameJJ scene (JJ1, twelve cards): a Canvas
// whose first child is the game object with GameJoker, and the objects, prefabs and references the
// game's scripts use, wired as the scene would wire them. Art is a blank Sprite.
//
// A card is a value digit (0 K, 1 Q, 2 J) and a suit digit (0 hearts, 1 diamonds, 2 clubs,
// 3 spades); its seat is named after both, "00".."23". The table has a column per value and a row
// per suit; the row buttons AH, AD, AC, AS bet on the three cards of a suit, the column buttons
// AK, AQ, AJ on the four cards of a value.
using UnityEngine;
using UnityEngine.UI;

public static class GameJJScene
{
    static readonly int[] chipValues = { 10, 50, 100, 500, 1000, 5000 };
    static readonly string[] valueNames = { "K", "Q", "J" };
    static readonly string[] suitNames = { "H", "D", "C", "S" };

    public static void Build()
    {
        GameObject canvas = Ui.Obj("GameJJCanvas", null);
        canvas.AddComponent<Canvas>();

        // The first child of the Canvas: AssetLoader hands it to UIManager. It bears the scene's name,
        // which is what UIManager.UnloadGameScene is given.
        GameObject gameObject = Ui.Obj("GameJJ", canvas.transform);
        GameJoker game = gameObject.AddComponent<GameJoker>();
        Transform t = gameObject.transform;

        game.wheel = BuildWheel(t);
        game.highlight = GameS2WScene.BuildHighlight<HighLightJJ>(t);

        // The drawn card, shown when the wheels have stopped.
        game.Result = Ui.Obj("Result", t).transform;
        Ui.Image("CardValue", game.Result);
        Ui.Image("CardSuit", game.Result);
        game.CardValueI = Named(valueNames);
        game.CardSuiteI = Named(suitNames);

        // The twelve card seats. GameJoker gives each a stake label in Init and marks the frame
        // (the second child) of the drawn card.
        game.betButtonContainer = Ui.Obj("Cards", t).transform;
        ButtonJJ[,] seats = new ButtonJJ[valueNames.Length, suitNames.Length];
        for (int suit = 0; suit < suitNames.Length; suit++)
        {
            for (int value = 0; value < valueNames.Length; value++)
            {
                seats[value, suit] = BuildSeat(value.ToString() + suit.ToString(), game.betButtonContainer);
            }
        }
        Navigate(seats);
        game.normalSprite = Named("CardFrame");
        game.betSprite = Named("CardFrameBet");
        game.winSprite = Named("CardFrameWin");

        // Row buttons (a suit: three cards) and column buttons (a value: four cards).
        game.rowButtonPanel = Ui.Obj("Rows", t).transform;
        for (int suit = 0; suit < suitNames.Length; suit++)
        {
            string[] cards = new string[valueNames.Length];
            for (int value = 0; value < valueNames.Length; value++)
            {
                cards[value] = value.ToString() + suit.ToString();
            }
            BuildGroup("A" + suitNames[suit], true, suit, cards, game.rowButtonPanel);
        }
        game.columnButtonPanel = Ui.Obj("Columns", t).transform;
        for (int value = 0; value < valueNames.Length; value++)
        {
            string[] cards = new string[suitNames.Length];
            for (int suit = 0; suit < suitNames.Length; suit++)
            {
                cards[suit] = value.ToString() + suit.ToString();
            }
            BuildGroup("A" + valueNames[value], false, value, cards, game.columnButtonPanel);
        }

        // The stake label of a seat or group: a chip image and its amount.
        game.chipVPrefab = Ui.Prefab("ChipValue");
        game.chipVPrefab.AddComponent<Image>().sprite = Ui.Blank;
        Ui.Text("ValueTxt", game.chipVPrefab.transform);

        // Chips: every HoverButton under Chips is a chip, the first is selected at Init; the
        // highlight follows the selected one.
        Transform chips = Ui.Obj("Chips", t).transform;
        game.chipHighlight = Ui.Image("ChipHighlight", chips).transform;
        game.selectedChip = Ui.Chips(chipValues, chips);

        // GameJoker.Init adds the listeners of these buttons.
        game.clearBtn = Ui.Button("ClearBtn", t, null);
        game.rebetBtn = Ui.Button("RepeatBtn", t, null);
        game.doubleUpBtn = Ui.Button("DoubleBtn", t, null);
        game.infoBtn = Ui.Button("InfoBtn", t, null);
        game.BtnEnabled = Ui.Blank;

        game.Balance = Ui.Text("BalanceTxt", t);
        game.txtInPlay = Ui.Text("InPlayTxt", t);
        game.playWinWI = Ui.Image("PlayWin", t);
        game.normalPlayWinBG = Ui.Blank;
        game.wonPlayWinBG = Ui.Blank;
        game.winNameTxt = Ui.Text("WinNameTxt", game.playWinWI.transform);
        game.winNameTxt.text = "WIN";
        game.winTxt = Ui.Text("WinTxt", game.playWinWI.transform);

        game.txtTimer = Ui.Text("TimerTxt", t);
        Image timerRing = Ui.Image("TimerRing", t);
        timerRing.type = Image.Type.Filled;
        timerRing.gameObject.AddComponent<Timer>().timerImage = timerRing;

        game.txtMsg = Ui.Text("MsgTxt", t);
        game.txtRoomID = Ui.Text("RoomIdTxt", t);
        game.gameVersion = Ui.Text("GameVersionTxt", t);

        // The last ten cards, newest first, each with a power badge.
        Transform history = Ui.Obj("History", t).transform;
        game.gamePlayHis = new Transform[10];
        for (int i = 0; i < game.gamePlayHis.Length; i++)
        {
            Transform card = Ui.Obj("HistoryCard" + (i + 1), history).transform;
            Ui.Image("CardValue", card);
            Ui.Image("CardSuit", card);
            Ui.Image("PowerBadge", card).gameObject.SetActive(false);
            game.gamePlayHis[i] = card;
        }

        // Over the table while betting is closed.
        game.ButtonBlocker = Ui.Image("ButtonBlocker", t);
        game.ButtonBlocker.gameObject.SetActive(false);

        // GameJoker.Init makes one win dialog from the prefab and keeps it under this layer.
        game.betSlotInfoLayer = Ui.Obj("BetSlotInfoLayer", t);
        game.winDialogPrefab = BuildWinDialogPrefab();

        game.infoPanel = InfoPanelScene.Build(t);
    }

    // The card wheel: WheelJJ with its centre, the power value and the coin burst, and the two
    // rings SpinWheelnew turns: "outerWheel" the values (wheel index 1), "midWheel" the suits (2).
    static GameObject BuildWheel(Transform parent)
    {
        GameObject wheel = Ui.Obj("Wheel", parent);
        WheelJJ wheelJJ = wheel.AddComponent<WheelJJ>();

        SpinWheelnew outer = Ui.Image("outerWheel", wheel.transform).gameObject.AddComponent<SpinWheelnew>();
        outer.sectors = valueNames.Length;
        SpinWheelnew mid = Ui.Image("midWheel", wheel.transform).gameObject.AddComponent<SpinWheelnew>();
        mid.sectors = suitNames.Length;

        wheelJJ.centerWheel = Ui.Image("CenterWheel", wheel.transform).gameObject;
        wheelJJ.centerWheel.AddComponent<Animator>();
        wheelJJ.powerSpinImg = Ui.Image("PowerSpinImg", wheel.transform);
        wheelJJ.powerValSprite = Ui.Sprites(10);

        wheelJJ.coinPSPrefab = Ui.Prefab("CoinParticles");
        wheelJJ.coinPSPrefab.AddComponent<ParticleSystem>();
        return wheel;
    }

    // A card seat: the card face, the frame (second child, marked on a win) and the field for a
    // typed stake, open only while the seat is selected from the keyboard.
    static ButtonJJ BuildSeat(string name, Transform parent)
    {
        Button button = Ui.Button(name, parent, null);
        ButtonJJ seat = button.gameObject.AddComponent<ButtonJJ>();
        Ui.Image("Card", button.transform);
        seat.frame = Ui.Image("Frame", button.transform);
        seat.frame.gameObject.AddComponent<SpriteChangeJJ>();
        seat.inputField = Ui.Input("StakeInput", button.transform);
        seat.inputField.contentType = InputField.ContentType.IntegerNumber;
        seat.inputField.gameObject.SetActive(false);
        return seat;
    }

    static void BuildGroup(string name, bool row, int tab, string[] cards, Transform parent)
    {
        GroupButtonJJ group = Ui.Button(name, parent, null).gameObject.AddComponent<GroupButtonJJ>();
        group.row = row;
        group.tab = tab;
        group.ConnectButtons = cards;
    }

    static GameObject BuildWinDialogPrefab()
    {
        GameObject dialog = Ui.Prefab("WinDialog");
        dialog.AddComponent<Image>().sprite = Ui.Blank;
        WinDialog winDialog = dialog.AddComponent<WinDialog>();
        Ui.Text("YouWinTxt", dialog.transform).text = "YOU WIN";
        winDialog.winTxt = Ui.Text("WinAmountTxt", dialog.transform);
        // JJ1 has no sections: its dialog shows the total only, the section texts stay hidden.
        winDialog.singleWinTxt = Ui.Text("SingleWinTxt", dialog.transform);
        winDialog.doubleWinTxt = Ui.Text("DoubleWinTxt", dialog.transform);
        winDialog.tripleWinTxt = Ui.Text("TripleWinTxt", dialog.transform);
        winDialog.singleWinTxt.gameObject.SetActive(false);
        winDialog.doubleWinTxt.gameObject.SetActive(false);
        winDialog.tripleWinTxt.gameObject.SetActive(false);
        return dialog;
    }

    // The arrow keys move between neighbouring cards, from a seat or from its open field.
    static void Navigate(ButtonJJ[,] seats)
    {
        int values = seats.GetLength(0);
        int suits = seats.GetLength(1);
        for (int value = 0; value < values; value++)
        {
            for (int suit = 0; suit < suits; suit++)
            {
                Navigation navigation = new Navigation();
                navigation.mode = Navigation.Mode.Explicit;
                navigation.selectOnLeft = value > 0 ? seats[value - 1, suit].GetComponent<Button>() : null;
                navigation.selectOnRight = value < values - 1 ? seats[value + 1, suit].GetComponent<Button>() : null;
                navigation.selectOnUp = suit > 0 ? seats[value, suit - 1].GetComponent<Button>() : null;
                navigation.selectOnDown = suit < suits - 1 ? seats[value, suit + 1].GetComponent<Button>() : null;
                seats[value, suit].GetComponent<Button>().navigation = navigation;
                seats[value, suit].inputField.navigation = navigation;
            }
        }
    }

    // Blank sprites with a name, so the drawn card and the frames can be told apart.
    static Sprite Named(string name)
    {
        Sprite sprite = new Sprite();
        sprite.name = name;
        return sprite;
    }

    static Sprite[] Named(string[] names)
    {
        Sprite[] sprites = new Sprite[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            sprites[i] = Named(names[i]);
        }
        return sprites;
    }
}
