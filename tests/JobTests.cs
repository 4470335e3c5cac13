// One test for each thing the player does, each run as the player runs the program against the
// stand-in server.
using UnityEngine;
using UnityEngine.EventSystems;
using GameServer;
using Xunit;

/// <summary>
/// Drives the game client end to end against a GameServer created inside the test, covering login,
/// lobby tiles, single rounds of each game, the info panel, header navigation, server-side failures
/// and keyboard shortcuts. Each test configures the server through ServerSettings (round length,
/// drawn number, starting balance, pong delay), opens a game with Play, then clicks, types or
/// presses keys and waits with Until on a condition, a limit and a label. It reads screen state by
/// object path and checks the server's balance against what the screen shows. The server, user and
/// Host members are inherited. Several tests change server.settings while the server is running to
/// steer the next step.
/// </summary>
public class JobTests : ClientTest
{
    [Fact]
    public void Start_NoServerShowsNetworkError_RetryConnectsAndEnablesLogin()
    {
        // The port is taken before any server exists on it, so the launched client must show the
        // network error panel and keep the login button disabled.
        int port = FreePort();
        Launch(port);
        Until(delegate { return Active("NetworkErrorPanel"); }, 5, "network error panel");
        Assert.False(Clickable("LoginBtn"));

        // The server only starts now, on that same port, so the retry button makes the client's
        // first connection, and the login fields become usable once it succeeds.
        server = new GameServer.GameServer();
        server.Start(new ServerSettings { Port = port, HttpPort = 0 });
        Do("click NetworkRetryBtn");
        Until(delegate { return Clickable("LoginBtn"); }, 5, "login form enabled");
        Assert.False(Active("NetworkErrorPanel"));
        Assert.True(Clickable("UsernameField") && Clickable("PasswordField"));
    }

    [Fact]
    public void Login_OutdatedClientRefused_ThenLobbyWithNameAndBalance()
    {
        // A MinVersion of 9.0.0 makes the first login fail with the update dialog. A Balance of
        // 2500 replaces the 10000 the other tests start with.
        Start(new ServerSettings { MinVersion = "9.0.0", Balance = 2500 });
        Login("pw");
        Until(delegate { return Active("UpdateDialog"); }, 5, "update dialog");
        Assert.Contains("outdated", Text("LoginErrorTxt"));
        Assert.False(Active("Lobby"));

        // Lowering MinVersion on the running server's settings lets the already filled form log in
        // with a plain click, without a restart.
        server.settings.MinVersion = "1.0.0";
        Do("click LoginBtn");
        Until(delegate { return Active("Lobby"); }, 5, "lobby");
        Assert.False(Active("Login"));
        Assert.Equal("Welcome, ann", Text("Header/UsernameTxt"));
        Assert.Equal("2500", Text("BalChipTxt"));
        Assert.True(Active("BulletinBoard"));
    }

    [Fact]
    public void Lobby_TC1TileLoadsGameAndShowsItsRound()
    {
        Start(new ServerSettings { RoundSeconds = 60 });
        Play("TC1Tile", "Game90");
        Assert.False(Active("Lobby"));
        Assert.True(Active("Header/GameTab"));
        Assert.Equal("TRIPLE CHANCE TIMER", Text("GameNameTxt"));
        Assert.Equal("20TC001", Text("Game90/RoomIdTxt"));
        // With 60 second rounds, the accepted range of 50 to 60 lets the timer run down by up to
        // 10 before it is read.
        Assert.InRange(Timer("Game90"), 50, 60);
        Assert.Equal("Place your chips", Text("Game90/MsgPanel/MsgTxt"));
        Assert.Equal("10000", Text("BalChipTxt"));
    }

    [Fact]
    public void TC1_RoundSendsBetsDrawsLuckyPaysWinAndStartsNext()
    {
        // 123 drawn: the 5 on single seat 3 wins 9 times, the 5 on 7 is lost.
        Start(new ServerSettings { RoundSeconds = 12, Lucky = 123 });
        Play("TC1Tile", "Game90");
        Betting("Game90", 2);
        Do("click SingleBetContainer/3");
        Do("click SingleBetContainer/7");
        // Each click adds 5, so two bets put 10 in play and the screen balance drops from 10000 to
        // 9990 at once, while the server only learns of them when betting stops.
        Assert.Equal("5", Text("SingleBetContainer/3/ChipTxt"));
        Assert.Equal("10", Text("Game90/InPlayTxt"));
        Assert.Equal("9990", Text("BalChipTxt"));

        // The server balance reaching 9990 shows the bets arrived. The winning 5 then pays 5 × 9 =
        // 45, so both balances end at 9990 + 45 = 10035.
        Until(delegate { return server.GetBalance(user) == 9990; }, 15, "bets sent at stop betting");
        Until(delegate { return Text("BalChipTxt") == "10035"; }, 25, "win paid");
        Assert.Equal(10035, server.GetBalance(user));
        Assert.Equal("WIN: 45", Text("Game90/GameWinTxt"));
        Assert.Equal("You win", Text("Game90/MsgPanel/MsgTxt"));
        // The drawn 123 appears digit by digit on the outer, middle and inner highlights, and as
        // the newest history entry.
        Assert.Equal("1", Text("OuterHighlight/DigitTxt"));
        Assert.Equal("2", Text("MidHighlight/DigitTxt"));
        Assert.Equal("3", Text("InnerHighlight/DigitTxt"));
        Assert.Equal("123", Text("History/TripleHis1"));

        Until(delegate { return Text("Game90/MsgPanel/MsgTxt") == "Place your chips"; }, 20, "next round");
        // The room id steps from 20TC001 to 20TC002, the chip on seat 3 is cleared, and Repeat
        // becomes clickable again.
        Assert.Equal("20TC002", Text("Game90/RoomIdTxt"));
        Assert.Equal("", Text("SingleBetContainer/3/ChipTxt"));
        Assert.True(Clickable("Game90/RepeatBtn"));
    }

    [Fact]
    public void STW1_RoundOnOneWheelPaysWinAndStartsNext()
    {
        // 3 drawn: the 10 on seat 3 wins 9 times, the 10 on 8 is lost.
        Start(new ServerSettings { RoundSeconds = 12, Lucky = 123 });
        Play("STW1Tile", "GameS2W");
        Assert.Equal("30SW001", Text("GameS2W/RoomIdTxt"));
        Betting("GameS2W", 2);
        Do("click BetContainer/3");
        Do("click BetContainer/8");
        // Two bets of 10 put 20 in play, shown in the current culture's fixed-point format. The
        // balance falls from 10000 to 9980 once the server takes them.
        Assert.Equal("10", Text("BetContainer/3/ChipTxt"));
        Assert.Equal(20.ToString("F"), Text("GameS2W/InPlayTxt"));

        Until(delegate { return server.GetBalance(user) == 9980; }, 15, "bets sent at stop betting");
        // The 10 on seat 3 pays 10 × 9 = 90, giving 9980 + 90 = 10070. The win text is waited for
        // on its own because it may show after the balance.
        Until(delegate { return Text("BalChipTxt") == "10070"; }, 25, "win paid");
        Assert.Equal(10070, server.GetBalance(user));
        Assert.Equal("3", Text("GameS2W/ResultTxt"));
        Until(delegate { return Active("GameS2W/WinTxt") && Text("GameS2W/WinTxt") == 90.ToString("F"); }, 10, "win shown");
        Assert.Equal("3", Text("HistoryCard1/NumberTxt"));

        // Requiring a timer of at least 10 on 12 second rounds places the check near the start of
        // round 30SW002.
        Until(delegate { return Text("GameS2W/RoomIdTxt") == "30SW002" && Timer("GameS2W") >= 10; }, 20, "next round");
        Assert.Equal("", Text("BetContainer/3/ChipTxt"));
    }

    [Fact]
    public void JJ1_RoundWithGroupBetPaysTheDrawnCard()
    {
        // Card 23 (J of spades) drawn: the row of spades puts 10 on each of its cards; card 23 wins 10 times.
        Start(new ServerSettings { RoundSeconds = 12, Lucky = 123 });
        Play("JJ1Tile", "GameJJ");
        Assert.Equal("40JJ001", Text("GameJJ/RoomIdTxt"));
        Betting("GameJJ", 2);
        Do("click Rows/AS");
        // An in-play total of 30 means the spades row put 10 on three cards, leaving 10000 − 30 =
        // 9970.
        Assert.Equal("30", Text("GameJJ/InPlayTxt"));
        Assert.Equal("9970", Text("BalChipTxt"));

        Until(delegate { return server.GetBalance(user) == 9970; }, 15, "bets sent at stop betting");
        Until(delegate { return Active("WinDialog(Clone)"); }, 25, "win dialog");
        // The drawn card's 10 pays 10 × 10 = 100 as a single win with no double win, so the total
        // is 100 and the balance becomes 9970 + 100 = 10070.
        Assert.Equal("100", Text("WinDialog(Clone)/WinAmountTxt"));
        Assert.Equal("100", Text("WinDialog(Clone)/SingleWinTxt"));
        Assert.Equal("0", Text("WinDialog(Clone)/DoubleWinTxt"));
        Until(delegate { return Text("BalChipTxt") == "10070"; }, 25, "win paid");
        Assert.Equal(10070, server.GetBalance(user));
        Assert.Equal("100", Text("PlayWin/WinTxt"));
        Until(delegate { return Text("GameJJ/RoomIdTxt") == "40JJ002"; }, 20, "next round");
    }

    [Fact]
    public void AB1_TileOpensTheTableOnItsRoom()
    {
        Start(new ServerSettings { RoundSeconds = 60 });
        Play("AB1Tile", "GameAB");
        Assert.Equal("DOUBLE CHANCE TIMER", Text("GameNameTxt"));
        Assert.Equal("50TC001", Text("GameAB/RoomIdTxt"));
        Assert.Equal("Place your chips", Text("GameAB/MsgPanel/MsgTxt"));
        // Chip10 sets the chip value, so seat 4 takes 10 and the balance shows 9990 before any
        // round ends.
        Do("click Chips/Chip10");
        Do("click SingleBetContainer/4");
        Assert.Equal("10", Text("SingleBetContainer/4/ChipTxt"));
        Assert.Equal("9990", Text("BalChipTxt"));
    }

    [Fact]
    public void InfoPanel_ReportPaySlipAndHistoryPageOfThePlayedRound()
    {
        // A short spin: the info button opens again with the next round.
        Start(new ServerSettings { RoundSeconds = 10, Lucky = 123, SpinSeconds = 3 });
        Play("TC1Tile", "Game90");
        Betting("Game90", 1);
        // The only bet is 5 on seat 7, which loses to 123, so the report must read 5 played, 0 won
        // and −5 net.
        Do("click SingleBetContainer/7");
        Until(delegate { return Text("Game90/RoomIdTxt") == "20TC002" && Clickable("Game90/InfoBtn"); }, 30, "next round");

        Do("click Game90/InfoBtn");
        Do("click ReportTabBtn");
        Until(delegate { return Text("ReportPanel/PlayedTxt") == "5"; }, 5, "report of the played round");
        Assert.Equal("0", Text("ReportPanel/WonTxt"));
        Assert.Equal("-5", Text("ReportPanel/NetTxt"));
        Do("click ResultNextBtn");
        // The test waits for the blocker to go inactive, meaning the next result page has been
        // answered, before it opens the pay slip tab.
        Until(delegate { return !Host.Find("ResultPageBlocker").activeSelf; }, 5, "result page answered");
        Do("click PaySlipTabBtn");
        Assert.True(Active("PayCheckTab"));
        Assert.False(Active("ReportPanel"));

        Do("click HistoryTabBtn");
        Until(delegate { return Active("GameHistory/Viewport/Content/HistoryRow(Clone)"); }, 5, "history row");
        // The first history row is the round just played, 20TC001, with its bet of 5 and nothing
        // won, shown on page 1.
        Assert.Equal("1", Text("HistoryRow(Clone)/SNOTxt"));
        Assert.Equal("20TC001", Text("HistoryRow(Clone)/GameIdTxt"));
        Assert.Equal("5", Text("HistoryRow(Clone)/BetTxt"));
        Assert.Equal("0", Text("HistoryRow(Clone)/WonTxt"));
        Assert.Equal("1", Text("HistoryPageTxt"));
        Assert.False(Active("HistoryLoading"));
    }

    [Fact]
    public void Header_CloseGameBackToLobby_ExitBackToLogin()
    {
        Start(new ServerSettings { RoundSeconds = 60 });
        Play("TC1Tile", "Game90");
        // Closing the game must hide both the game tab and the game, and exiting must go back past
        // the lobby to an enabled login form.
        Do("click CloseGameBtn");
        Until(delegate { return Active("Lobby"); }, 5, "lobby after close game");
        Assert.False(Active("Header/GameTab"));
        Assert.False(Active("Game90"));

        Do("click ExitBtn");
        Until(delegate { return Active("Login"); }, 5, "login after logout");
        Assert.False(Active("Header"));
        Assert.False(Active("Lobby"));
        Assert.True(Clickable("LoginBtn"));
    }

    [Theory]
    [InlineData("stop")]
    [InlineData("lost connection")]
    [InlineData("lag")]
    public void ServerEvents_TearGameDownToRetryPanel(string cause)
    {
        // Only the lag case sets PongDelayMs, to 5500. The stop case sends a stop for TC1 and the
        // lost connection case drops the user, and all three must end at the retry panel over the
        // login screen.
        Start(new ServerSettings { RoundSeconds = 60, PongDelayMs = cause == "lag" ? 5500 : 0 });
        Play("TC1Tile", "Game90");
        Do("click SingleBetContainer/3");
        if (cause == "stop")
        {
            server.SendStop("TC1");
        }
        else if (cause == "lost connection")
        {
            server.DropUser(user);
        }
        Until(delegate { return Active("RetryConPanel"); }, 15, "retry panel");
        Assert.True(Active("Login"));
        Assert.False(Active("Header"));
        // Teardown must clear the placed chip. The alert text is only expected for the stop and
        // lag cases.
        Assert.Equal("", Text("SingleBetContainer/3/ChipTxt"));
        if (cause != "lost connection")
        {
            Assert.Equal("Unable to connect server...", Text("AlertMsgTxt"));
        }

        Do("click RetryBtn");
        Until(delegate { return !Active("RetryConPanel") && Clickable("LoginBtn"); }, 5, "login form after retry");

        // The game opens again on a new copy of its scene and takes bets.
        GameObject old = Host.Find("Game90");
        // Setting the delay back to 0 before playing again keeps late pongs out of the new session
        // in the lag case.
        server.settings.PongDelayMs = 0;
        Play("TC1Tile", "Game90");
        // The comparison old == null uses Unity's overloaded equality, which is true once the
        // earlier Game90 object is destroyed, so this waits for a new copy of the game.
        Until(delegate { return old == null && Active("Game90/RoomIdTxt") && Text("Game90/RoomIdTxt") != ""; }, 5, "Game90 opened again");
        Do("click SingleBetContainer/3");
        // With no chip chosen, the click places 5, as it did before the teardown.
        Assert.Equal("5", Text("SingleBetContainer/3/ChipTxt"));
    }

    [Fact]
    public void Keys_TabAndEnterLogIn_ArrowsCDIAndEscapeInTC1_DIAndEscapeInSTW1()
    {
        Start(new ServerSettings { RoundSeconds = 60 });
        Until(delegate { return Clickable("LoginBtn"); }, 5, "login form enabled");
        Do("type UsernameField " + user);
        // Tab must move focus from the user name field to the password field, and Return must
        // submit the form the way the login button would.
        Key(KeyCode.Tab);
        Assert.Equal("PasswordField", Selected());
        Do("type PasswordField pw");
        Key(KeyCode.Return);
        Until(delegate { return Active("Lobby"); }, 5, "lobby");
        Wait(0.1);
        Do("click TC1Tile");
        Until(delegate { return Active("Game90/RoomIdTxt") && Text("Game90/RoomIdTxt") != ""; }, 5, "Game90 init");
        Do("click Chips/Chip10");
        Do("click SingleBetContainer/5");
        Key(KeyCode.RightArrow);
        // The right arrow moves selection from seat 5 to seat 6, which is read from the selected
        // object's parent name.
        Assert.Equal("6", EventSystem.current.currentSelectedGameObject.transform.parent.name);
        // D doubles the 10 on seat 5 to 20 even while seat 6 is selected, and C then clears that
        // bet.
        Key(KeyCode.D);
        Assert.Equal("20", Text("SingleBetContainer/5/ChipTxt"));
        Key(KeyCode.C);
        Assert.Equal("", Text("SingleBetContainer/5/ChipTxt"));
        Key(KeyCode.I);
        Assert.True(Active("Game90/InfoPanel"));
        Key(KeyCode.Escape);
        Assert.False(Active("Game90/InfoPanel"));

        Do("click CloseGameBtn");
        Until(delegate { return Active("Lobby"); }, 5, "lobby after close game");
        Do("click STW1Tile");
        Until(delegate { return Active("GameS2W/RoomIdTxt") && Text("GameS2W/RoomIdTxt") != ""; }, 5, "GameS2W init");
        Do("click BetContainer/5");
        Key(KeyCode.D);
        Assert.Equal("20", Text("BetContainer/5/ChipTxt"));
        Key(KeyCode.I);
        Assert.True(Active("GameS2W/InfoPanel"));
        Key(KeyCode.Escape);
        Assert.False(Active("GameS2W/InfoPanel"));
    }

    static string Selected()
    {
        // Returns the name of the object the event system has selected. If nothing is selected,
        // the member access throws a NullReferenceException and the test fails.
        return EventSystem.current.currentSelectedGameObject.name;
    }
}
