// The rules, branches and error paths that play rests on: bet validation, login refusals, the info
// panel's paging and the remembered login.
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X;
using Sfs2X.Requests;
using GameServer;
using Xunit;

/// <summary>
/// Each test starts the game server with chosen settings, enters a game through its lobby tile,
/// then drives the client by object path with Do, Key and Login and reads results back with Text,
/// Active and Clickable. The helpers follow the order of play: Select picks a chip before seats are
/// clicked, AssertAlert checks and closes each alert before the test goes on, and NewRound sends
/// the server's reset between rounds. The bet tests check stakes, balance and messages after each
/// step, so the numbers in each test trace one running balance. The history test also runs a small
/// HTTP server beside the game server to answer the info panel.
/// </summary>
public class RuleTests : ClientTest
{
    void Select(string chip)
    {
        // The chip picked sets what each later seat click stakes, e.g. after Chip1000 every click
        // adds 1000 until another chip is picked.
        Do("click Chips/" + chip);
    }

    void AssertAlert(string message)
    {
        Assert.True(Active("AlertDialog"), "alert expected: " + message);
        Assert.Equal(message, Text("AlertMsgTxt"));
        // The dialog is closed so the next steps start with no alert showing; several tests later
        // assert that none is active.
        Do("click AlertOkBtn");
    }

    // Seats of a table (a container of seats) that hold a stake.
    int Staked(string container)
    {
        int count = 0;
        // Only direct children of the container are counted, and each must have a ChipTxt with a
        // Text; an empty text means the seat holds no stake.
        foreach (Transform seat in Host.Find(container).transform)
        {
            if (seat.Find("ChipTxt").GetComponent<Text>().text != "")
            {
                count++;
            }
        }
        return count;
    }

    [Fact]
    public void Bet_SeatLimitBySeatLength_ThenBalance()
    {
        Start(new ServerSettings { RoundSeconds = 60 });
        Play("TC1Tile", "Game90");
        Select("Chip1000");
        // Seat names of three, two and one digits take the triple, double and single limits: 1000,
        // 2000 and 5000, the same values NewRound sends.
        string[] seats = { "000Pan/InnerFrame/099", "DoubleBetContainer/99", "SingleBetContainer/9" };
        int[] limits = { 1000, 2000, 5000 };
        for (int i = 0; i < seats.Length; i++)
        {
            // Each click adds one 1000 chip, so the text steps 1000, 2000 and so on up to the
            // seat's limit; the next click must be refused with the stake unchanged.
            for (int stake = 1000; stake <= limits[i]; stake += 1000)
            {
                Do("click " + seats[i]);
                Assert.Equal(stake.ToString(), Text(seats[i] + "/ChipTxt"));
            }
            Do("click " + seats[i]);
            AssertAlert("Maximum bet limit reached");
            Assert.Equal(limits[i].ToString(), Text(seats[i] + "/ChipTxt"));
        }
        // 1000 + 2000 + 5000 are now in play.
        Assert.Equal("8000", Text("Game90/InPlayTxt"));

        // The first two clicks use up what is left after the 8000, so the third is refused, seat 8
        // stays at 2000 and nothing is left.
        Do("click SingleBetContainer/8");
        Do("click SingleBetContainer/8");
        Do("click SingleBetContainer/8");
        AssertAlert("Not enough points");
        Assert.Equal("2000", Text("SingleBetContainer/8/ChipTxt"));
        Assert.Equal("0", Text("BalChipTxt"));
    }

    [Fact]
    public void TypedStake_ReplacesTheSeatsStake_CheckedOnTheChange()
    {
        Start(new ServerSettings { RoundSeconds = 60, Balance = 1000 });
        Play("TC1Tile", "Game90");
        Select("Chip500");
        string seat = "000Pan/InnerFrame/099";
        // The 500 chip stakes 500, leaving 500 of the 1000.
        Do("click " + seat);
        string[] typed = { "900", "200" };
        string[] balance = { "100", "800" };
        for (int i = 0; i < typed.Length; i++)
        {
            // A typed amount replaces the stake and only the change is charged or given back: 900
            // leaves 1000 - 900 = 100 although only 500 was free, and lowering to 200 gives back
            // 700, leaving 800.
            Do("type " + seat + "/StakeInput " + typed[i]);
            Key(KeyCode.Return);
            Assert.False(Active("AlertDialog"));
            Assert.Equal(typed[i], Text(seat + "/ChipTxt"));
            Assert.Equal(balance[i], Text("BalChipTxt"));
        }
    }

    [Fact]
    public void OddsEvens_FiveSeatsEach_BesideASeatAtItsLimit_RefusedBeyondBalance()
    {
        // 5060 covers five 1000 chips on seat 3 and five 10 chips, leaving exactly 10.
        Start(new ServerSettings { RoundSeconds = 60, Balance = 5060 });
        Play("STW1Tile", "GameS2W");
        Select("Chip1000");
        for (int i = 0; i < 5; i++)
        {
            Do("click BetContainer/3");
        }
        Select("Chip10");
        // Evens stakes one chip on each even seat 0, 2, 4, 6 and 8: 5 × 10 = 50, leaving 10.
        Do("click EvensBtn");
        for (int seat = 0; seat < 10; seat++)
        {
            Assert.Equal(seat == 3 ? "5000" : seat % 2 == 0 ? "10" : "", Text("BetContainer/" + seat + "/ChipTxt"));
        }
        Assert.Equal("10", Text("BalChipTxt"));
        Assert.Equal(10.ToString("F"), Text("GameS2W/GameBalanceTxt"));

        // Odds needs a chip on each odd seat other than seat 3, at least 40 against the 10 left,
        // so the whole press is refused: six seats stay staked with 5000 + 50 in play.
        Do("click OddsBtn");
        AssertAlert("Not enough points");
        Assert.Equal(6, Staked("BetContainer"));
        Assert.Equal(5050.ToString("F"), Text("GameS2W/InPlayTxt"));
    }

    [Fact]
    public void RandomBet_FullPartialNone()
    {
        Start(new ServerSettings { RoundSeconds = 60, Balance = 60 });
        Play("TC1Tile", "Game90");
        Select("Chip10");
        // LeftRandom5 stakes one chip on five double seats: 5 × 10 of the 60, leaving 10.
        Do("click LeftRandom/LeftRandom5");
        Assert.Equal(5, Staked("DoubleBetContainer"));
        Assert.Equal("10", Text("BalChipTxt"));
        Assert.Equal("Place your chips", Text("Game90/MsgPanel/MsgTxt"));

        // RightRandom15 asks for fifteen triple seats but one chip's worth is left, so it stakes
        // one seat, empties the balance and reports the shortfall in the message panel, not in an
        // alert.
        Do("click RightRandom/RightRandom15");
        Assert.Equal(1, Staked("000Pan/InnerFrame"));
        Assert.Equal("0", Text("BalChipTxt"));
        Assert.Equal("Not enough points", Text("Game90/MsgPanel/MsgTxt"));

        // The new round resets the message; with no 100 chip affordable, the random bet places
        // nothing and alerts.
        NewRound();
        Assert.Equal("Place your chips", Text("Game90/MsgPanel/MsgTxt"));
        Select("Chip100");
        Do("click RightRandom/RightRandom5");
        AssertAlert("Not enough points");
        Assert.Equal("Not enough points", Text("Game90/MsgPanel/MsgTxt"));
        Assert.Equal(0, Staked("000Pan/InnerFrame"));
    }

    [Fact]
    public void Double_SkipsSeatsAtTheirLimit_RefusedWhenNoSeatFits()
    {
        // 2100 pays 1000 on the triple seat and 10 on single seat 1, leaving 1090.
        Start(new ServerSettings { RoundSeconds = 60, Balance = 2100 });
        Play("TC1Tile", "Game90");
        Select("Chip1000");
        Do("click 000Pan/InnerFrame/099");
        Select("Chip10");
        Do("click SingleBetContainer/1");
        // Doubling skips seat 099, already at the triple limit, and doubles seat 1 from 10 to 20
        // for 10 more: balance 1080, with the limit named in the message panel.
        Do("click Game90/DoubleBtn");
        Assert.Equal("1000", Text("000Pan/InnerFrame/099/ChipTxt"));
        Assert.Equal("20", Text("SingleBetContainer/1/ChipTxt"));
        Assert.Equal("Maximum bet limit reached", Text("Game90/MsgPanel/MsgTxt"));
        Assert.Equal("1080", Text("BalChipTxt"));

        Select("Chip1000");
        Do("click DoubleBetContainer/45");
        // Doubling now needs 1000 for seat 45 plus 20 for seat 1, more than the 80 left; the press
        // is refused whole, so seat 1 stays at 20 though its own doubling would fit.
        Do("click Game90/DoubleBtn");
        AssertAlert("Not enough points");
        Assert.Equal("20", Text("SingleBetContainer/1/ChipTxt"));
        Assert.Equal("1000", Text("DoubleBetContainer/45/ChipTxt"));
        Assert.Equal("80", Text("BalChipTxt"));
    }

    [Fact]
    public void Double_JJ1SkipsTheCardPastItsLimit()
    {
        Start(new ServerSettings { RoundSeconds = 60, Balance = 30000 });
        Play("JJ1Tile", "GameJJ");
        Select("Chip100");
        Do("click Cards/00");
        Select("Chip5000");
        Do("click Cards/01");
        Select("Chip1000");
        // Card 00 holds 100 and card 01 holds 5000 + 1000 = 6000, leaving 30000 - 6100 = 23900.
        Do("click Cards/01");
        // Doubling card 01 to 12000 would pass its limit, so only card 00 doubles for 100: balance
        // 23800, 6200 in play, a message and no alert.
        Do("click GameJJ/DoubleBtn");
        Assert.False(Active("AlertDialog"));
        Assert.Equal("200", Text("Cards/00/ChipValue(Clone)/ValueTxt"));
        Assert.Equal("6000", Text("Cards/01/ChipValue(Clone)/ValueTxt"));
        Assert.Equal("6200", Text("GameJJ/InPlayTxt"));
        Assert.Equal("23800", Text("BalChipTxt"));
        Assert.Equal("23800", Text("GameJJ/BalanceTxt"));
        Assert.Equal("Maximum bet limit reached", Text("GameJJ/MsgTxt"));
    }

    [Fact]
    public void Rebet_RepeatsLastRoundsBets_PaidByTheStakesGivenBack_RefusedBeyondBalance()
    {
        Start(new ServerSettings { RoundSeconds = 60, Balance = 50 });
        Play("TC1Tile", "Game90");
        // With no chip picked each click stakes 5, so seats 1 and 22 end at 10 each and 30 of the
        // 50 remain.
        Do("click SingleBetContainer/1");
        Do("click SingleBetContainer/1");
        Do("click DoubleBetContainer/22");
        Do("click DoubleBetContainer/22");
        NewRound();
        Assert.Equal("", Text("SingleBetContainer/1/ChipTxt"));
        // 15 on the table and 15 left pay for the 20 repeated: the 15 are given back.
        Do("click SingleBetContainer/7");
        Do("click SingleBetContainer/7");
        Do("click SingleBetContainer/7");
        // The repeat also clears seat 7, and once used the button stays disabled for the round.
        Do("click Game90/RepeatBtn");
        Assert.Equal("10", Text("SingleBetContainer/1/ChipTxt"));
        Assert.Equal("10", Text("DoubleBetContainer/22/ChipTxt"));
        Assert.Equal("", Text("SingleBetContainer/7/ChipTxt"));
        Assert.Equal("10", Text("BalChipTxt"));
        Assert.False(Clickable("Game90/RepeatBtn"));

        NewRound();
        // Only 10 is left against the 20 a repeat needs, so it places nothing and alerts.
        Do("click Game90/RepeatBtn");
        AssertAlert("Not enough points");
        Assert.Equal("", Text("SingleBetContainer/1/ChipTxt"));
        Assert.Equal("10", Text("BalChipTxt"));
    }

    // The server's "reset" of a new round.
    void NewRound()
    {
        // The triple, double and single limits sent here, 1000, 2000 and 5000, are the ones the
        // bet tests count on; the room id check confirms the client took the reset.
        Send("reset", Obj("rules", "r", "single_bet_limit", 5000, "double_bet_limit", 2000, "triple_bet_limit", 1000, "spin_no", 20002, "sec", 60,
            "prize_chips", Arr(Obj("section", 1, "prize", 9))));
        Assert.Equal("20TC002", Text("Game90/RoomIdTxt"));
    }

    [Fact]
    public void Login_WrongPasswordInline_AlreadyLoggedInPopUp()
    {
        Start(new ServerSettings());
        // A second client logs the same user in with the right password; a positive balance on the
        // server is the sign that login took effect.
        SmartFox other = new SmartFox();
        other.Connect("127.0.0.1", server.Port);
        Until(delegate { return other.IsConnected; }, 5, "second connection");
        other.Send(new LoginRequest(user, "pw", "Aptitude", Obj("version", "1.0.0")));
        Until(delegate { return server.GetBalance(user) > 0; }, 5, "user logged in elsewhere");

        // A wrong password is refused inline on the form, ahead of any already-logged-in check,
        // and no pop-up, update dialog or loader appears.
        Login("bad");
        Until(delegate { return Text("LoginErrorTxt") != ""; }, 5, "login error");
        Assert.Equal("Wrong password", Text("LoginErrorTxt"));
        Assert.False(Active("PopUpMsg") || Active("UpdateDialog") || Active("Loader"));

        // With the right password the clash with the other session shows as a timed pop-up over
        // the login screen, which must hide within 3 s.
        Do("type PasswordField pw");
        Do("click LoginBtn");
        Until(delegate { return Active("PopUpMsg"); }, 5, "pop-up");
        Assert.Equal("User ann is already logged in", Text("PopUpMsgTxt"));
        Assert.True(Active("Login"));
        Until(delegate { return !Active("PopUpMsg"); }, 3, "pop-up hidden after 2 s");
        other.Disconnect();
    }

    [Fact]
    public void HistoryPaging_PagesOf100_ButtonsByPosition_AnswerWithoutTotal()
    {
        // 250 rows at 100 a page make three pages at offsets 0, 100 and 200; the handler reads
        // total on every request, so changing it changes the next answer.
        int total = 250;
        List<string> offsets = new List<string>();
        HttpListener web = new HttpListener();
        string address = "http://127.0.0.1:" + FreePort();
        web.Prefixes.Add(address + "/");
        web.Start();
        Thread serve = new Thread(delegate ()
        {
            try
            {
                // Each request is recorded by its offset and answered with one or two fixed rows;
                // the loop ends only when GetContext throws HttpListenerException.
                while (true)
                {
                    HttpListenerContext ctx = web.GetContext();
                    lock (offsets)
                    {
                        offsets.Add(ctx.Request.QueryString["offset"]);
                    }
                    string row = "{\"playedChips\":5,\"winChips\":0,\"gameId\":20001,\"bonusSpinVal\":1,\"luckyNo\":\"123\"}";
                    string rows = ctx.Request.QueryString["offset"] == "200" ? row : row + "," + row;
                    // A negative total sends data with no totalCount field.
                    byte[] body = Encoding.UTF8.GetBytes(total < 0 ? "{\"data\":[]}" : "{\"totalCount\":" + total + ",\"data\":[" + rows + "]}");
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
            }
            catch (HttpListenerException)
            {
            }
        });
        // A background thread cannot keep the test process alive.
        serve.IsBackground = true;
        serve.Start();
        try
        {
            Start(new ServerSettings { RoundSeconds = 60 });
            Play("TC1Tile", "Game90");
            // The panel reads history from this static address, so it is set before the panel
            // opens.
            InfoPanel.serverURL = address;
            Do("click Game90/InfoBtn");
            Wait(0.2);
            string[] steps = { "HistoryTabBtn", "HistoryNextBtn", "HistoryNextBtn", "HistoryPrevBtn" };
            string[] pages = { "1", "2", "3", "2" };
            string[] offset = { "0", "100", "200", "100" };
            for (int i = 0; i < steps.Length; i++)
            {
                Do("click " + steps[i]);
                // Each step must have made exactly one more request, and the blocker and loader
                // must be gone before the page is read.
                Until(delegate { return offsets.Count == i + 1 && !Active("HistoryPageBlocker") && !Active("HistoryLoading"); }, 5, "page " + pages[i]);
                Assert.Equal(offset[i], offsets[i]);
                Assert.Equal(pages[i], Text("HistoryPageTxt"));
                // Prev is live except on page 1, Next except on the last page, 3.
                Assert.Equal(pages[i] != "1", Clickable("HistoryPrevBtn"));
                Assert.Equal(pages[i] != "3", Clickable("HistoryNextBtn"));
            }

            total = 100;
            // Reopening the tab starts again at offset 0; 100 rows fill one page, so both buttons
            // are off.
            Do("click HistoryTabBtn");
            Until(delegate { return offsets.Count == 5 && !Active("HistoryLoading"); }, 5, "single page");
            Assert.Equal("1", Text("HistoryPageTxt"));
            Assert.False(Clickable("HistoryPrevBtn") || Clickable("HistoryNextBtn"));

            // An answer without a total count: the page shown stays, the panel usable.
            total = -1;
            Do("click HistoryTabBtn");
            Until(delegate { return offsets.Count == 6 && !Active("HistoryLoading"); }, 5, "answer without a total read");
            Assert.Equal("1", Text("HistoryPageTxt"));
        }
        finally
        {
            web.Close();
        }
    }

    [Fact]
    public void RememberMe_FillsTheFormAtNextStart_UntickedForgets()
    {
        Start(new ServerSettings());
        bool[] remember = { true, false };
        foreach (bool on in remember)
        {
            // The same click ticks the box in the first pass and unticks it in the second, since
            // the relaunch after the first pass starts with it ticked.
            Until(delegate { return Clickable("LoginBtn"); }, 5, "login form");
            Do("click RememberMe");
            Login("pw");
            Until(delegate { return Active("Lobby"); }, 5, "lobby");
            Do("click ExitBtn");
            Until(delegate { return Active("Login"); }, 5, "login after logout");

            // Launch restarts the client against the same server, so only what was saved at login
            // can refill the form.
            Launch(server.Port);
            Assert.Equal(on ? user : "", Host.Find("UsernameField").GetComponent<InputField>().text);
            Assert.Equal(on ? "pw" : "", Host.Find("PasswordField").GetComponent<InputField>().text);
            Assert.Equal(on, Host.Find("RememberMe").GetComponent<Toggle>().isOn);
        }
    }
}
