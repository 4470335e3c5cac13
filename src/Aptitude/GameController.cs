/*
 * Keeps the client's copy of one betting round's state and turns each server extension response
 * into calls on UIManager. Awake subscribes OnPingPong to the connection's ping events, and Start
 * fills four lists of slot labels. OnExtensionResponse receives commands only after AddListener
 * has been called, and stops receiving them after RemoveListener. It switches on the command name,
 * reads fields from the ISFSObject, stores balance, bet limits, rules and betPriceMap, and passes
 * the rest to UIManager. Both a ping lag over five seconds and a "stop" command tear the game down
 * and show the retry panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

using Aptitude;

namespace Aptitude
{
    public class GameController : MonoBehaviour
    {
        /// <summary>
        /// Backing field for Instance, filled on the first access that finds a GameController.
        /// </summary>
        private static GameController gameController = null;
        public static GameController Instance
        {
            get
            {
                // If no GameController is in the scene, FindObjectOfType returns null, so the
                // field stays null and the search runs again on the next access.
                if (gameController == null)
                {
                    gameController = FindObjectOfType<GameController>();
                }
                return gameController;
            }
        }

        public GameObject[] notResBtns;

        /// <summary>
        /// Labels "0" to "9", filled by InitSec1BetSlots when Start runs.
        /// </summary>
        public List<string> section1Slots = new List<string>();

        /// <summary>
        /// Labels "00" to "99", filled when Start runs.
        /// </summary>
        public List<string> section2Slots = new List<string>();

        /// <summary>
        /// Labels "000" to "999", filled when Start runs.
        /// </summary>
        public List<string> section3Slots = new List<string>();

        /// <summary>
        /// Twelve two-digit labels, filled by InitSec4BetSlots.
        /// </summary>
        public List<string> section4Slots = new List<string>();

        string rules;

        /// <summary>
        /// Overwritten by both the "init" and the "reset" responses.
        /// </summary>
        public int singleBetLimit, doubleBetLimit, tripleBetLimit;

        /// <summary>
        /// Last balance reported by the server. It is set from lobby data at login and by most
        /// response cases below.
        /// </summary>
        public int balance { get; set; }

        [HideInInspector]
        public List<History> gameHistoryList = new List<History>();

        /// <summary>
        /// Maps a section number to its prize, filled from "prize_chips" in the "init" response. A
        /// later chip for the same section overwrites the earlier one.
        /// </summary>
        public Dictionary<int, int> betPriceMap = new Dictionary<int, int>();

        public GameObject alertBox;

        public Text alertMsgTxt;

        /// <summary>
        /// Becomes true once OnPingPong has handled a ping while the game timer runs. Later pings
        /// are skipped while it stays true.
        /// </summary>
        public bool lagProcessed = false;

        public string userName { get; set; }

        public const string baseURL = "http://203.0.113.4:8029/gameportal/gameHistoryREST/";

        public const string baseURLResult = "http://203.0.113.4:8029/gameportal/printerGameResultREST/";

        /// <summary>
        /// Subscribing here means pings reach OnPingPong from creation onward, whether or not
        /// AddListener has been called.
        /// </summary>
        void Awake()
        {
            SFSConnect.Instance.onPingPong += new Action<int>(OnPingPong);
        }

        void Start()
        {
            AudioManager.Instance.wheelSpinSound.Stop();

            // The lists stay empty until this point, and each call appends to them.
            InitSec1BetSlots();
            InitSec2BetSlots();
            InitSec3BetSlots();
            InitSec4BetSlots();
        }

        void InitSec1BetSlots()
        {
            for (int i = 0; i < 10; i++)
            {
                section1Slots.Add(i.ToString());
            }
        }

        void InitSec2BetSlots()
        {

            // D2 pads to two digits, so 7 becomes "07". The loop yields "00" through "99".
            for (int i = 0; i < 100; i++)
            {
                section2Slots.Add(i.ToString("D2"));
            }
        }

        void InitSec3BetSlots()
        {
            // D3 pads to three digits, so 42 becomes "042". The loop yields 1000 labels, "000"
            // through "999".
            for (int i = 0; i < 1000; i++)
            {
                section3Slots.Add(i.ToString("D3"));
            }
        }

        /// <summary>
        /// Three runs of four labels each: "00"-"03", "10"-"13" and "20"-"23". That makes twelve
        /// labels, and every one ends in 0 to 3.
        /// </summary>
        void InitSec4BetSlots()
        {
            for (int i = 0; i < 4; i++)
            {
                section4Slots.Add(i.ToString("D2"));
            }

            for (int i = 10; i < 14; i++)
            {
                section4Slots.Add(i.ToString("D2"));
            }

            for (int i = 20; i < 24; i++)
            {
                section4Slots.Add(i.ToString("D2"));
            }
        }

        /// <summary>
        /// Each call adds one subscription. Delegates for the same target and method compare equal,
        /// so RemoveListener's new delegate removes a matching one.
        /// </summary>
        public void AddListener()
        {
            SFSConnect.Instance.onExtensionResponse += new Action<string, ISFSObject>(OnExtensionResponse);
        }

        public void RemoveListener()
        {
            SFSConnect.Instance.onExtensionResponse -= new Action<string, ISFSObject>(OnExtensionResponse);
        }

        /// <summary>
        /// Takes the ping round trip in milliseconds. It acts only while UIManager's gameTime is
        /// positive and lagProcessed is false.
        /// </summary>
        public void OnPingPong(int lagValue)
        {
            if(UIManager.Instance.gameTime > 0 && !lagProcessed)
            {
                // Example: 2300 ms becomes 2.3 s, which is under the limit, so the timer update
                // receives CeilToInt(2.3) = 3.
                float msToSec = lagValue / 1000f;

                // Runs the same teardown as the "stop" command and ends on the retry panel and the
                // alert dialog.
                if (msToSec > 5.0f)
                {
                    Debug.Log("Lag greater than 5 secs");

                    // Done first so that server responses arriving during teardown no longer reach
                    // OnExtensionResponse.
                    RemoveListener();

                    UIManager.Instance.ClearGame();
                    UIManager.Instance.StopGame();

                    // Stops only this component's coroutines. The connection's pending Invoke
                    // calls are cancelled separately on the next step.
                    StopAllCoroutines();

                    SFSConnect.Instance.CancelInvoke();

                    UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;

                    UIManager.Instance.EnableHeader(false);

                    UIManager.Instance.RestLoginAndLobby(true, false);

                    UIManager.Instance.frontPanel.SetActive(true);

                    UIManager.Instance.retryConPanel.SetActive(true);

                    UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("Unable to connect server...");

                    UIManager.Instance.alertDialog.GetComponent<AlertDialog>().ButtonEnable(true);

                    UIManager.Instance.alertDialog.SetActive(true);
                }

                else
                {
                    UIManager.Instance.UpdateGameTimer(Mathf.CeilToInt(msToSec), true);
                }

                // Set on both branches, so at most one ping is handled while the flag stays true.
                lagProcessed = true;
            }
        }

        void Update()
        {

        }

        /// <summary>
        /// The whole switch runs inside try. An exception while reading a field or calling
        /// UIManager is logged, and the remaining steps of that case are skipped.
        /// </summary>
        void OnExtensionResponse(string cmd, ISFSObject dt)
        {
            try
            {
                Debug.Log("OnExtensionResponse :cmd - " + cmd);



                switch (cmd)
                {
                    // Full state on joining: balance, in-play amount, seconds left, past results,
                    // rules, limits, spin number and prize chips. All of it goes to UIManager in
                    // one call.
                    case "init":
                        int userId = dt.GetInt("id");

                        User user = SFSConnect.Instance.GetUserById(userId);

                        balance = dt.GetInt("balance");
                        int inPlay = dt.GetInt("inPlay");

                        int gameTimer = dt.GetInt("sec");

                        Debug.Log(gameTimer + " game Timer init");


                        List<SpinHistory> resultHis = new List<SpinHistory>();

                        
                        ISFSArray his = dt.GetSFSArray("result");

                        Debug.Log("Result his length " + his.Count);

                        // Each element becomes a SpinHistory of its lucky number text and bonus,
                        // kept in server order.
                        foreach (ISFSObject hisElem in his)
                        {

                            SpinHistory elem = new SpinHistory(hisElem.GetText("lucky_no"), hisElem.GetInt("bonus"));

                            resultHis.Add(elem);
                        }

                        rules = dt.GetText("rules");

                        singleBetLimit = dt.GetInt("single_bet_limit");
                        doubleBetLimit = dt.GetInt("double_bet_limit");
                        tripleBetLimit = dt.GetInt("triple_bet_limit");

                        int spinNo = dt.GetInt("spin_no");

                        // The spin number is forwarded as text, so 42 becomes "42".
                        string session = spinNo.ToString();

                        bool psm = dt.GetBool("power_spin_mode");

                        int psv = 0;

                        if (psm) // psm == true, psv will recieve value
                        {
                            psv = dt.GetInt("power_spin_value");
                        }

                        // Only sections listed in this response are written. Sections already in
                        // betPriceMap keep their earlier prize.
                        ISFSArray chips = dt.GetSFSArray("prize_chips");

                        if (chips != null && chips.Count > 0)
                        {
                            // foreach casts each element to SFSObject. Any other element type
                            // throws and lands in the catch below.
                            foreach (SFSObject o in chips)
                            {
                                int prize = o.GetInt("prize");
                                int section = o.GetInt("section");

                                betPriceMap[section] = prize;
                            }
                        }

                        bool started = dt.GetBool("started");

                        UIManager.Instance.UpdateInitResponse(userName, balance, inPlay, session, gameTimer, rules, singleBetLimit, doubleBetLimit, tripleBetLimit, psm, psv, resultHis, started);

                        break;

                    case "timer":

                        break;

                    // Result of a spin. psv above 1 turns psm on, and a psv of 0 or 1 turns it
                    // off.
                    case "lucky":

                        psv = dt.GetInt("psv");

                        Debug.Log(psv + " psv");

                        if (psv > 1)
                        {
                            psm = true;
                        }

                        else
                        {
                            psm = false;
                        }

                        string message = dt.GetText("tc");

                        bool isWinner = false;
                        int totalWinAmount = 0;

                        int totalSingleBetWin = 0;
                        int totalDoubleBetWin = 0;
                        int totalTripleBetWin = 0;

                        int totalAndharWin = 0;
                        int totalBaharWin = 0;

                        TotalWinAmount twa = new TotalWinAmount();

                        // The win fields are read only when "win" is present. Otherwise isWinner
                        // stays false, every total stays 0 and balance keeps its previous value.
                        if (dt.ContainsKey("win"))
                        {
                            isWinner = true;

                            totalWinAmount = dt.GetInt("win");

                            totalSingleBetWin = dt.GetInt("single_bet_won");
                            totalDoubleBetWin = dt.GetInt("double_bet_won");
                            totalTripleBetWin = dt.GetInt("triple_bet_won");

                            twa.singleWin = totalSingleBetWin;
                            twa.doubleWin = totalDoubleBetWin;
                            twa.tripleWin = totalTripleBetWin;

                            // These two keys are optional even on a win. When a key is absent, its
                            // local total stays 0 and the matching twa field is not assigned.
                            if (dt.ContainsKey("andhar_bet_won"))
                            {
                                totalAndharWin = dt.GetInt("andhar_bet_won");
                                twa.andarWin = totalAndharWin;
                            }


                            if (dt.ContainsKey("bahar_bet_won"))
                            {
                                totalBaharWin = dt.GetInt("bahar_bet_won");
                                twa.baharWin = totalBaharWin;
                            }

                            balance = dt.GetInt("balance");
                        }

                        string gameId = dt.GetInt("gid").ToString();

                        // his is the variable declared in the "init" case, because all switch
                        // sections share one scope. Its value here comes only from this
                        // assignment.
                        his = dt.GetSFSArray("lucky_nos");
                        List<SpinHistory> spinHistory = new List<SpinHistory>();

                        foreach (ISFSObject hisElem in his)
                        {
                            SpinHistory elem = new SpinHistory(hisElem.GetText("lucky_no"), hisElem.GetInt("bonus"));

                            spinHistory.Add(elem);
                        }

                        UIManager.Instance.UpdateLuckyResponse(message, isWinner, totalWinAmount, twa, spinHistory, balance, gameId, psm, psv);

                        break;

                    // The server's balance and in-play amount replace the local values. The whole
                    // response object is also passed on.
                    case "betting":

                        balance = dt.GetInt("balance");

                        int inplay = dt.GetInt("inplay");

                        UIManager.Instance.UpdateBettingResponse(dt, balance, inplay);

                        break;

                    // The server's balance and in-play amount replace the local ones, and the
                    // seats array is forwarded unchanged.
                    case "double":
                        ISFSArray seats = dt.GetSFSArray("seats");

                        balance = dt.GetInt("balance");

                        inplay = dt.GetInt("inplay");

                        UIManager.Instance.UpdateDoubleResponse(balance, inplay, seats);

                        break;

                    case "clear":

                        balance = dt.GetInt("balance");

                        inplay = dt.GetInt("inplay");

                        UIManager.Instance.UpdateClearResponse(balance, inplay);

                        break;

                    // Runs the same teardown as a lag over five seconds, ending on the "Unable to
                    // connect server..." alert with its button enabled.
                    case "stop":

                        RemoveListener();

                        UIManager.Instance.ClearGame();
                        UIManager.Instance.StopGame();

                        StopAllCoroutines();

                        SFSConnect.Instance.CancelInvoke();

                        UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;

                        UIManager.Instance.EnableHeader(false);

                        UIManager.Instance.RestLoginAndLobby(true, false);

                        UIManager.Instance.frontPanel.SetActive(true);

                        UIManager.Instance.retryConPanel.SetActive(true);

                        UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("Unable to connect server...");

                        UIManager.Instance.alertDialog.GetComponent<AlertDialog>().ButtonEnable(true);

                        UIManager.Instance.alertDialog.SetActive(true);

                        break;

                    case "bonus":
                        Debug.Log("bonus");

                        break;

                    // Starts a new round. Rules and limits are stored, and only the new spin
                    // number and seconds go to UIManager.
                    case "reset":

                        psm = false;
                        psv = 1;


                        ISFSArray chips1 = dt.GetSFSArray("prize_chips");

                        if (chips1 != null && chips1.Count > 0)
                        {
                            foreach (SFSObject o in chips1)
                            {
                                int prize = o.GetInt("prize");
                                int section = o.GetInt("section");
                            }
                        }

                        rules = dt.GetText("rules");

                        singleBetLimit = dt.GetInt("single_bet_limit");
                        doubleBetLimit = dt.GetInt("double_bet_limit");
                        tripleBetLimit = dt.GetInt("triple_bet_limit");

                        // Reuses the session variable from the "init" case's scope.
                        session = dt.GetInt("spin_no").ToString();

                        gameTimer = dt.GetInt("sec");

                        UIManager.Instance.UpdateResetResponse(session, gameTimer);


                        break;

                    case "history":
                        break;

                    case "max":
                        break;

                    // Same pattern as "double": seats, balance and in-play are forwarded to
                    // UIManager.
                    case "reBet":

                        seats = dt.GetSFSArray("seats");

                        balance = dt.GetInt("balance");

                        inplay = dt.GetInt("inplay");

                        UIManager.Instance.UpdateRebetResponse(seats, balance, inplay);

                        break;

                    // Forwards the seat number text, the bet amount, balance and in-play.
                    case "clrsb":

                        balance = dt.GetInt("balance");

                        String seatNo = dt.GetText("seatno");

                        int betAmount = dt.GetInt("bet");

                        inplay = dt.GetInt("inplay");

                        UIManager.Instance.UpdateClrSbResponse(balance, seatNo, betAmount, inplay);

                        break;

                    // Forwards the bets array along with the in-play amount and balance.
                    case "betarr":

                        ISFSArray betsArray = dt.GetSFSArray("bets");

                        inplay = dt.GetInt("inplay");

                        balance = dt.GetInt("balance");

                        UIManager.Instance.UpdateBetArrResponse(betsArray, inplay, balance);

                        break;

                    case "clrmb":

                        betsArray = dt.GetSFSArray("bets");

                        balance = dt.GetInt("balance");

                        inplay = dt.GetInt("inplay");

                        UIManager.Instance.UpdateClrMbResponse(betsArray, balance, inplay);

                        break;

                    case "randomBet":

                        betsArray = dt.GetSFSArray("bets");

                        balance = dt.GetInt("balance");

                        inplay = dt.GetInt("inplay");

                        UIManager.Instance.UpdateRandomBetResponse(betsArray, balance, inplay);

                        break;

                    // Each array is passed with a kind number: 1, 2 and 3 in the order sb, db, tb.
                    case "paySlip":

                        ISFSArray singlePaySlips = dt.GetSFSArray("sb_pay_slip");

                        ISFSArray doublePaySlips = dt.GetSFSArray("db_pay_slip");

                        ISFSArray triplePaySlips = dt.GetSFSArray("tb_pay_slip");

                        UIManager.Instance.PopulatePaySlip(singlePaySlips, 1);
                        UIManager.Instance.PopulatePaySlip(doublePaySlips, 2);
                        UIManager.Instance.PopulatePaySlip(triplePaySlips, 3);

                        break;

                    case "bet_not_saved":

                        // Logs every key in the response before balance is read.
                        for (int i = 0; i < dt.GetKeys().Length; i++)
                        {
                            Debug.Log(dt.GetKeys().GetValue(i));
                        }

                        balance = dt.GetInt("balance");

                        UIManager.Instance.UpdateBetNotSavedResponse(balance);

                        break;

                    // Only logs. Neither balance nor any UI value is updated here.
                    case "bet":
                        Debug.Log("balkance: " + dt.GetInt("balance"));

                        Debug.Log("inplay: " + dt.GetInt("inplay"));

                        break;

                    case "stop_betting":

                        UIManager.Instance.UpdateStopBettingResponse();
                        break;
                }
            }

            catch (Exception ex)
            {
                // Logs both the message and the stack trace, and nothing is rethrown.
                Debug.Log("Exception handling response: " + ex.Message + " >>> " + ex.StackTrace);
            }
        }

        public void SendHistoryRequest()
        {
        }

        /// <summary>
        /// The command name goes both as the extension command and under "cmd" in the payload. The
        /// reply is handled by the "paySlip" case above.
        /// </summary>
        public void SendPaySlipRequest()
        {
            SFSObject requestData = new SFSObject();

            requestData.PutUtfString("cmd", "paySlip");

            SFSConnect.Instance.SendExtensionRequest("paySlip", requestData);
        }

        /// <summary>
        /// Builds the same kind of payload as SendPaySlipRequest, with "spawnMe" as the command.
        /// </summary>
        public void SendSpawnRequest()
        {
            SFSObject requestData = new SFSObject();

            requestData.PutUtfString("cmd", "spawnMe");

            SFSConnect.Instance.SendExtensionRequest("spawnMe", requestData);
        }

        void OnUserLeaveRoom(BaseEvent evt)
        {
            Debug.Log("OnUserLeaveRoom");
        }


        /// <summary>
        /// Removes the response handler before the connection shuts down, so responses during the
        /// shutdown are not processed.
        /// </summary>
        public void Disconnect()
        {
            Debug.Log("player ------------ Disconnect");

            RemoveListener();

            SFSConnect.Instance.OnApplicationQuit();
        }

        /// <summary>
        /// Unity calls this on quit, and it forwards to the connection's own quit handling.
        /// </summary>
        void OnApplicationQuit()
        {
            SFSConnect.Instance.OnApplicationQuit();
        }
    }
}
