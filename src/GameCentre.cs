/*
 * Each response reaches the loaded game as one of these calls. Calls that take (string cmd,
 * SFSObject obj) hand over the raw response for the game to read itself. The others pass values
 * already extracted, such as balance and bet in play, or an ISFSArray of bets. curChip, gameTimeR
 * and seatBetDict are state the caller can both read and set on the game.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

/// <summary>
/// What UIManager calls on the game that is loaded (Game, GameSpin, GameJoker, GameAB, GameTez).
/// </summary>
public interface GameCentre
{
    int curChip { get; set; }
    int gameTimeR { get; set; }
    /// <summary>
    /// Keys are strings and values are ints; the interface sets no rule on which keys exist.
    /// </summary>
    Dictionary<string, int> seatBetDict { get; set; }

    void Init(string gid);
    void StopGame();
    void ClearGame();
    void GameHistoryItemClicked(string a);
    void UpdateGameTimer(int seconds, bool hide);

    /// <summary>
    /// All of the room's starting values arrive in one call, including three bet limits, the spin
    /// history and whether the game has already started.
    /// </summary>
    void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted);
    void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV);
    void UpdateCheckNetworkResponse(string cmd, SFSObject obj);
    void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay);
    void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr);
    void UpdateClearResponse(int bal, int betInplay);
    void UpdateStopResponse(string cmd, SFSObject obj);
    void UpdateBonusResponse(bool powerMode, int powerValue);
    void UpdateResetResponse(string roomID, int gameTime);
    void UpdateHistoryResponse(string cmd, SFSObject obj);
    void UpdateBetSavedResponse(string cmd, SFSObject obj);
    void UpdateClaimTicketResponse(string cmd, SFSObject obj);
    void UpdateAutoClaimResponse(string cmd, SFSObject obj);
    void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay);
    void UpdateClaimTodayTicketResponse(string cmd, SFSObject obj);
    void UpdateNotClaimedResponse(string cmd, SFSObject obj);
    void UpdateDeleteResponse(string cmd, SFSObject obj);
    void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay);
    /// <summary>
    /// The seat number is passed as text, with the last bet as an int.
    /// </summary>
    void UpdateClrSbResponse(int bal, string seatNo, int lastBet, int betInplay);
    void UpdateBetArrResponse(ISFSArray bets, int betInplay, int bal);
    void UpdateRandomBetResponse(ISFSArray betsArray, int bal, int betInplay);
    void UpdatePaySlipResponse(string cmd, SFSObject obj);
    void UpdateBetResponse(int bal, int betInplay);
    void UpdateBetNotSavedResponse(int bal);
    void UpdateStopBettingResponse();
}
