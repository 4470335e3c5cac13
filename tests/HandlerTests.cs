// GameController's response handlers, fed the server's messages through the connection as the
// server sends them, on the TC1 table (a new round's countdown on each table); what the player
// sees is checked.
using Sfs2X.Entities.Data;
using GameServer;
using Xunit;

public class HandlerTests : ClientTest
{
    void Open(ServerSettings settings)
    {
        Start(settings);
        Play("TC1Tile", "Game90");
    }

    static ISFSObject Init(int sec, int balance, int prize)
    {
        return Obj("id", 1, "balance", balance, "inPlay", 0, "sec", sec, "rules", "r", "single_bet_limit", 5000, "double_bet_limit", 2000,
            "triple_bet_limit", 1000, "spin_no", 20077, "power_spin_mode", false, "started", true,
            "result", Arr(Obj("lucky_no", "042", "bonus", 1)), "prize_chips", Arr(Obj("section", 1, "prize", prize)));
    }

    [Fact]
    public void Init_ClosedOrOpenRound_SetsItsPrizes()
    {
        Open(new ServerSettings { RoundSeconds = 60 });
        Send("init", Init(3, 7000, 50));
        Assert.Equal("20TC077", Text("Game90/RoomIdTxt"));
        Assert.Equal("03", Text("Game90/TimerTxt"));
        Assert.Equal("7000", Text("BalChipTxt"));
        Assert.Equal("042", Text("History/TripleHis1"));
        Assert.Equal("42", Text("History/DoubleHis1"));
        Assert.Equal("2", Text("History/SingleHis1"));
        Assert.True(Active("Game90/ButtonBlocker"));
        Assert.Equal("No more play", Text("Game90/MsgPanel/MsgTxt"));
        Assert.False(Clickable("CloseGameBtn"));

        Send("init", Init(30, 7000, 50));
        Assert.False(Active("Game90/ButtonBlocker"));
        Assert.Equal("Place your chips", Text("Game90/MsgPanel/MsgTxt"));
        Assert.True(Clickable("CloseGameBtn"));
        Do("click SingleBetContainer/4");
        Assert.Equal("250", Text("BetSlotInfo(Clone)/WinTxt"));
    }

    // A new round's countdown replaces the one still running: the timer falls one second a second.
    [Theory]
    [InlineData("TC1Tile", "Game90")]
    [InlineData("STW1Tile", "GameS2W")]
    [InlineData("JJ1Tile", "GameJJ")]
    public void Reset_MidCountdown_TimerTicksOnce(string tile, string game)
    {
        Start(new ServerSettings { RoundSeconds = 60 });
        Play(tile, game);
        Send("reset", Obj("rules", "r", "single_bet_limit", 5000, "double_bet_limit", 2000, "triple_bet_limit", 1000, "spin_no", 20002, "sec", 30,
            "prize_chips", Arr(Obj("section", 1, "prize", 9))));
        Wait(2);
        Assert.InRange(Timer(game), 27, 29);
    }

    [Fact]
    public void Lucky_WithoutWinKeepsBalance_WithWinPaysAndShowsIt_NextLostRoundShowsNoWin()
    {
        // The server's round is lost (456 drawn); its next round does not start within the test.
        Open(new ServerSettings { RoundSeconds = 8, Lucky = 456, SpinSeconds = 60 });
        Betting("Game90", 1);
        Do("click SingleBetContainer/9");
        Until(delegate { return Active("InnerHighlight") && Text("InnerHighlight/DigitTxt") == "6"; }, 25, "lost round drawn");
        Wait(1);
        Assert.Equal("9995", Text("BalChipTxt"));
        Assert.False(Active("Game90/GameWinTxt") && Text("Game90/GameWinTxt") != "");
        Assert.NotEqual("You win", Text("Game90/MsgPanel/MsgTxt"));
        Assert.False(Active("WinDialog(Clone)"));

        Send("lucky", Obj("tc", "789", "psv", 1, "gid", 20001, "lucky_nos", Arr(Obj("lucky_no", "789", "bonus", 1), Obj("lucky_no", "456", "bonus", 1)),
            "win", 45, "single_bet_won", 45, "double_bet_won", 0, "triple_bet_won", 0, "balance", 10040));
        Until(delegate { return Active("WinDialog(Clone)"); }, 15, "win dialog");
        Assert.Equal("45", Text("WinDialog(Clone)/WinAmountTxt"));
        Assert.Equal("WIN: 45", Text("Game90/GameWinTxt"));
        Assert.Equal("You win", Text("Game90/MsgPanel/MsgTxt"));
        Assert.Equal("10040", Text("BalChipTxt"));
        Assert.Equal("789", Text("History/TripleHis1"));

        Send("lucky", Obj("tc", "111", "psv", 1, "gid", 20002, "lucky_nos", Arr(Obj("lucky_no", "111", "bonus", 1))));
        Until(delegate { return Text("History/TripleHis1") == "111" && Active("Game90/GameWinTxt"); }, 15, "lost round drawn");
        Assert.Equal("", Text("Game90/GameWinTxt"));
    }

    [Fact]
    public void Betting_Double_Clrsb_Clear_SetSeatsBalanceAndInPlay()
    {
        Open(new ServerSettings { RoundSeconds = 60 });
        Send("betting", Obj("bet", 20, "section", 1, "seatno", "5", "balance", 9980, "inplay", 20));
        Assert.Equal("20", Text("SingleBetContainer/5/ChipTxt"));
        Assert.Equal("9980", Text("BalChipTxt"));
        Assert.Equal("20", Text("Game90/InPlayTxt"));

        Send("double", Obj("seats", Arr(Obj("5", 40)), "balance", 9960, "inplay", 40));
        Assert.Equal("40", Text("SingleBetContainer/5/ChipTxt"));
        Assert.Equal("9960", Text("BalChipTxt"));
        Assert.Equal("40", Text("Game90/InPlayTxt"));

        Send("clrsb", Obj("balance", 9970, "seatno", "5", "bet", 30, "inplay", 30));
        Assert.Equal("30", Text("SingleBetContainer/5/ChipTxt"));
        Assert.Equal("30", Text("Game90/InPlayTxt"));
        Send("clrsb", Obj("balance", 10000, "seatno", "5", "bet", 0, "inplay", 0));
        Assert.Equal("", Text("SingleBetContainer/5/ChipTxt"));
        Assert.Equal("10000", Text("BalChipTxt"));

        Send("betting", Obj("bet", 10, "section", 2, "seatno", "23", "balance", 9990, "inplay", 10));
        Send("clear", Obj("balance", 10000, "inplay", 0));
        Assert.Equal("", Text("DoubleBetContainer/23/ChipTxt"));
        Assert.Equal("10000", Text("BalChipTxt"));
        Assert.Equal("0", Text("Game90/InPlayTxt"));
        Assert.False(Clickable("Game90/ClearBtn"));
    }

    [Fact]
    public void Betarr_Clrmb_RandomBet_SetSeatsAndGroupTotals()
    {
        Open(new ServerSettings { RoundSeconds = 60 });
        Send("betarr", Obj("bets", Arr(Obj("seat", "10", "bet", 5), Obj("seat", "11", "bet", 5)), "inplay", 10, "balance", 9990));
        Assert.Equal("5", Text("DoubleBetContainer/10/ChipTxt"));
        Assert.Equal("10", Text("DoubleRow1/TotalTxt"));
        Assert.Equal("5", Text("DoubleCol1/TotalTxt"));
        Assert.Equal("9990", Text("BalChipTxt"));

        Send("clrmb", Obj("bets", Arr(Obj("seat", "10", "bet", 0)), "balance", 9995, "inplay", 5));
        Assert.Equal("", Text("DoubleBetContainer/10/ChipTxt"));
        Assert.Equal("5", Text("DoubleRow1/TotalTxt"));
        Assert.True(Clickable("Game90/ClearBtn"));
        Send("clrmb", Obj("bets", Arr(Obj("seat", "11", "bet", 0)), "balance", 10000, "inplay", 0));
        Assert.Equal("", Text("DoubleRow1/TotalTxt"));
        Assert.False(Clickable("Game90/ClearBtn") || Clickable("Game90/DoubleBtn"));

        Send("randomBet", Obj("bets", Arr(Obj("seat", "077", "bet", 10), Obj("seat", "070", "bet", 5)), "balance", 9985, "inplay", 15));
        Assert.Equal("10", Text("000Pan/InnerFrame/077/ChipTxt"));
        Assert.Equal("15", Text("000Pan/Rows/TripleRow7/TotalTxt"));
        Assert.Equal("9985", Text("BalChipTxt"));
        Assert.Equal("15", Text("Game90/InPlayTxt"));
    }

    [Fact]
    public void BetNotSaved_ShowsServerBalanceAndNotAccepted()
    {
        Open(new ServerSettings { RoundSeconds = 60 });
        Do("click SingleBetContainer/3");
        Send("stop_betting", Obj());
        Until(delegate { return server.GetBalance(user) == 9995; }, 5, "bets sent at stop betting");
        Assert.True(Active("Game90/ButtonBlocker"));

        Send("bet_not_saved", Obj("balance", 10000));
        Assert.Equal("10000", Text("BalChipTxt"));
        Assert.Equal("Bet not accepted", Text("Game90/MsgPanel/MsgTxt"));
    }
}
