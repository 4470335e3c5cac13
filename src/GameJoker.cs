/*
 * Runs the client side of one betting round of a two-digit card-wheel game in Unity. Local seat
 * and group stakes live in dictionaries, and chips move between GameController.Instance.balance
 * and inPlay as bets are placed, cleared, doubled, repeated or spread at random; each change also
 * refreshes the seat buttons and labels. Server responses (UpdateInitResponse,
 * UpdateResetResponse, UpdateLuckyResponse and the other Update*Response methods) set the round's
 * state and timer. A single countdown coroutine ticks gameTime down, closes betting at 5 seconds
 * and ends the countdown at 0. When the lucky number arrives, WaitForGameOver waits for the timer
 * to reach 0, then spins the two wheels and runs the Highlight sequence that shows the result, the
 * win dialog and the history. Init must run before any bet call, because it creates the
 * dictionaries and wires up the buttons and wheel scripts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Logging;

using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using System;

using Aptitude;

public class GameJoker : MonoBehaviour , GameCentre
{
    /// <summary>
    /// Current round phase. Every bet-placing sender, SendClearRequest, SendRebetRequest and
    /// SendDoubleRequest act only when it is COUNTDOWN. StartCountdown moves it to STOP_BETTING at
    /// 5 seconds and to STOP_COUNTDOWN at 0.
    /// </summary>
    private GameState gameState;
    /// <summary>
    /// Seconds left in the round. UpdateInitResponse and UpdateResetResponse set it, and
    /// UpdateGameTimer lowers it under lock_ without letting it go below 0. WaitForGameOver polls
    /// it every frame.
    /// </summary>
    private int gameTime;
    /// <summary>
    /// Handle to the running countdown coroutine, kept so RestartCountdown can stop that exact
    /// instance before starting another.
    /// </summary>
    private IEnumerator countdown;

    /// <summary>
    /// Parent of the win dialog that Init instantiates.
    /// </summary>
    public GameObject betSlotInfoLayer;
    public Button clearBtn, rebetBtn,infoBtn,doubleUpBtn;
    public Sprite BtnEnabled;
    public GameObject wheel;
    public GameObject highlight;
    /// <summary>
    /// Animator taken from infoBtn in Init.
    /// </summary>
    private Animator infoAnimator;
    public Text txtInPlay;
    public Text winTxt;
    public Text winNameTxt;
    public Text txtTimer;
    public Text txtMsg;
    public Text txtRoomID;
    public Image ButtonBlocker;
    /// <summary>
    /// Result card display: child 0 shows the value sprite and child 1 the suit sprite, as set by
    /// UpdateResult.
    /// </summary>
    public Transform Result;
    /// <summary>
    /// History slots, addressed by spin-history position. In each slot, child 0 is the value
    /// sprite, child 1 the suit sprite and child 2 the bonus badge.
    /// </summary>
    public Transform[] gamePlayHis;
    /// <summary>
    /// Suit sprites, indexed by the second digit of a two-digit result; CardValueI below is indexed
    /// by the first digit.
    /// </summary>
    public Sprite[] CardSuiteI;
    public Sprite[] CardValueI;
    public Sprite normalSprite, betSprite, winSprite;
    public Sprite normalPlayWinBG, wonPlayWinBG;
    public Image playWinWI;
    public Text Balance;
    /// <summary>
    /// Moved onto selectedChip[0] in Init; other chip selections are handled outside this class.
    /// </summary>
    public Transform chipHighlight;
    public GameObject[] selectedChip;

    [HideInInspector]
    public int curChip { get; set; }
    /// <summary>
    /// True from Start until the first UpdateResetResponse clears it.
    /// </summary>
    public bool FirstGame;

    public GameObject chipVPrefab;
    public Transform rowButtonPanel;
    public Transform columnButtonPanel;
    public Transform betButtonContainer;
    public Sprite[] chipSprite;

    [HideInInspector]
    public GameObject spinWheelCtrl0;
    [HideInInspector]
    public SpinWheelnew spinScriptCS0;

    [HideInInspector]
    public GameObject spinWheelCtrl1;
    [HideInInspector]
    public SpinWheelnew spinScriptCS1;

    public GameObject infoPanel;
    public GameObject betChipPrefab;

    public GameObject winDialogPrefab;

    /// <summary>
    /// Chips staked this round on the local side. Every local bet edit moves the same amount
    /// between this and GameController.Instance.balance, so their sum stays fixed while bets are
    /// placed, doubled, cleared or repeated.
    /// </summary>
    public int inPlay { get; set; }

    public Text gameVersion;

    /// <summary>
    /// Block index into GameController.Instance.section3Slots for section 3 random bets: block n
    /// covers entries n*100 to n*100+99.
    /// </summary>
    private int tripleBetTabIndex;
    /// <summary>
    /// Guards the read-modify-write of gameTime in UpdateGameTimer.
    /// </summary>
    private readonly object lock_ = new object();
    /// <summary>
    /// Spin history keyed by position in the server's list. ShowSpinHistory uses the key directly
    /// as the gamePlayHis slot index.
    /// </summary>
    private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();
    
    /// <summary>
    /// Plain accessor for gameTime. Unlike UpdateGameTimer, it neither takes lock_ nor clamps at 0.
    /// </summary>
    public int gameTimeR
    {
        get { return gameTime; }
        set { gameTime = value; }
    }

    /// <summary>
    /// Set by the init and lucky responses and passed unchanged to the WheelJJ power-mode display
    /// calls.
    /// </summary>
    public bool powerSpinMode { get; set; }
    public int powerSpinValue { get; set; }

    /// <summary>
    /// Seat name to total chips staked on that seat this round. The key is also the GameObject
    /// name, which UpdateChipsOnSeat and OnUndo look up with GameObject.Find.
    /// </summary>
    public Dictionary<string, int> seatBetDict { get; set; }

    /// <summary>
    /// Group button key to chips staked on that group. ValidateSingleBet checks the 10000 limit
    /// against these totals when Group is true.
    /// </summary>
    public Dictionary<string, int> groupBetDict { get; set; }

    /// <summary>
    /// Snapshot of seatBetDict taken in UpdateResetResponse when a new round starts;
    /// SendRebetRequest replays it. previousGroupBet below does the same for groups.
    /// </summary>
    public Dictionary<string, int> previousBet { get; set; }

    public Dictionary<string, int> previousGroupBet { get; set; }

    /// <summary>
    /// Win amounts stored by HighlightWonNumber and shown by ShowWinDialog.
    /// </summary>
    public int singleBetWinChips { get; set; }
    public int doubleBetWinChips { get; set; }
    public int totalBetWinChips { get; set; }

    public GameObject winDialog { get; set; }

    // Use this for initialization
    void Start()
    {
        // FirstGame starts true; the version label is filled in but stays hidden.
        this.FirstGame = true;
        gameVersion.gameObject.SetActive(false);
        UpdateGameVersion();
    }

    void UpdateGameVersion()
    {
        gameVersion.text = "V " + Application.version;
    }

    // Update is called once per frame
    void Update()
    {
        if (UIManager.Instance.inputType == InputType.KEYBOARD)
        {
            if (EventSystem.current.currentSelectedGameObject != null)
            {
                if (!EventSystem.current.currentSelectedGameObject.gameObject.GetComponent<InputField>())
                    DisableInputFields();
                if (gameState == GameState.COUNTDOWN)
                    UpdateKeyMapping();
            }
            else
                DisableInputFields();
        }
    }

    void UpdateKeyMapping()
    {
        // GetKeyUp fires once per key release, and the else-if chain handles at most one key per
        // frame. Arrow keys move along Unity's Selectable navigation and act only when the
        // neighbour has a ButtonJJ.
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            Selectable toLeft = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnLeft();
            if (toLeft != null && toLeft.GetComponent<ButtonJJ>())
            {
                toLeft.GetComponent<ButtonJJ>().numberSelection();
            }
        }
        else if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            Selectable toRight = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnRight();
            if (toRight != null && toRight.GetComponent<ButtonJJ>())
            {
                toRight.GetComponent<ButtonJJ>().numberSelection();
            }
        }
        else if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            Selectable toUp = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp();
            if (toUp != null && toUp.GetComponent<ButtonJJ>())
            {
                toUp.GetComponent<ButtonJJ>().numberSelection();
            }
        }
        else if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            Selectable toDown = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
            if (toDown != null && toDown.GetComponent<ButtonJJ>())
            {
                toDown.GetComponent<ButtonJJ>().numberSelection();
            }
        }
        else if (Input.GetKeyUp(KeyCode.C))
        {
            ClearBtnPressed();
        }
        else if (Input.GetKeyUp(KeyCode.D))
        {
            DoubleBtnPressed();
        }
        else if (Input.GetKeyUp(KeyCode.R))
        {
            RepeatBtnPressed();
        }
        else if (Input.GetKeyUp(KeyCode.I))
        {
            InfoBtnPressed();
        }
        else if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape first closes the info panel if it is open; only a second press quits the
            // game.
            if (infoPanel.activeSelf)
                infoPanel.SetActive(false);
            else
                Quit();
        }
    }

    void Quit()
    {
        UIManager.Instance.header.GetComponent<Header>().CloseTripleChance();
    }

    public void DisableInputFields()
    {
        // Iterates the static betButtons list, so it reaches every registered bet button, not only
        // those under this object.
        foreach (ButtonJJ bttn in betButtons)
        {
            bttn.DisableInputField();
        }
    }

    public void Init(string gid)
    {
        
        // The four dictionaries are created before anything else, because every bet, clear and
        // response method indexes them.
        this.seatBetDict = new Dictionary<string, int>();
        this.previousBet = new Dictionary<string, int>();
        this.groupBetDict = new Dictionary<string, int>();
        this.previousGroupBet = new Dictionary<string, int>();
        infoPanel.SetActive(false);
        // AddListener appends rather than replaces, so each call to Init attaches another set of
        // handlers. Each handler plays its sound and then runs the action.
        clearBtn.onClick.AddListener(delegate { AudioManager.Instance.PlayMusic(Music.UNDO); ClearBtnPressed(); });
        rebetBtn.onClick.AddListener(delegate { AudioManager.Instance.PlayMusic(Music.BUTTON); RepeatBtnPressed(); });
        doubleUpBtn.onClick.AddListener(delegate { AudioManager.Instance.PlayMusic(Music.BUTTON); DoubleBtnPressed(); });
        infoBtn.onClick.AddListener(delegate { AudioManager.Instance.PlayMusic(Music.BUTTON); InfoBtnPressed(); });
        playWinWI.sprite = normalPlayWinBG;
        EnableWinLabel(false);
        ResetHighlight();
        // Clear, double and repeat start disabled; ClrAction enables repeat later when previous
        // bets exist.
        this.EnablePlayButton(ButtonType.CLEAR, false);
        this.EnablePlayButton(ButtonType.DOUBLE, false);
        this.EnablePlayButton(ButtonType.REPEAT, false);
        // The default chip amount comes from the first chip button, which is also marked selected
        // and highlighted.
        this.curChip = selectedChip[0].GetComponent<HoverButton>().chips;
        highlight.SetActive(false);
        infoAnimator = infoBtn.GetComponent<Animator>();

        selectedChip[0].GetComponent<HoverButton>().selected = true;
        chipHighlight.transform.localPosition = selectedChip[0].transform.localPosition;

        // The wheel scripts are found by child name under wheel; StartWheelRotation and
        // UpdateInitResponse drive them later.
        spinWheelCtrl0 = wheel.transform.Find("outerWheel").gameObject;
        spinScriptCS0 = (SpinWheelnew)spinWheelCtrl0.GetComponent(typeof(SpinWheelnew));

        spinWheelCtrl1 = wheel.transform.Find("midWheel").gameObject;
        spinScriptCS1 = (SpinWheelnew)spinWheelCtrl1.GetComponent(typeof(SpinWheelnew));

        // Each row group button gets a chip overlay at a fixed offset with its image hidden and a
        // black "Play" label, and the button keeps the overlay as valueChipG.
        for (int i = 0; i < rowButtonPanel.childCount; i++)
        {
            GameObject chip = Instantiate(chipVPrefab, rowButtonPanel.GetChild(i));
            chip.transform.localPosition = new Vector3(28f, -10f);
            rowButtonPanel.GetChild(i).GetComponent<GroupButtonJJ>().valueChipG = chip;
            chip.GetComponent<Image>().enabled = false;
            chip.transform.GetChild(0).GetComponent<Text>().text = "Play";
            chip.transform.GetChild(0).GetComponent<Text>().color = Color.black;
        }

        // Column group buttons get the same overlay setup at a slightly different offset.
        for (int i = 0; i < columnButtonPanel.childCount; i++)
        {
            GameObject chip = Instantiate(chipVPrefab, columnButtonPanel.GetChild(i));
            columnButtonPanel.GetChild(i).GetComponent<GroupButtonJJ>().valueChipG = chip;
            chip.transform.localPosition = new Vector3(25f, -10f);
            chip.GetComponent<Image>().enabled = false;
            chip.transform.GetChild(0).GetComponent<Text>().text = "Play";
            chip.transform.GetChild(0).GetComponent<Text>().color = Color.black;
        }

        // Single bet buttons get the overlay too, and their input fields start disabled.
        for (int i = 0; i < betButtonContainer.childCount; i++)
        {
            GameObject chip = Instantiate(chipVPrefab, betButtonContainer.GetChild(i));
            chip.transform.localPosition = new Vector3(-3f, -23f);
            betButtonContainer.GetChild(i).GetComponent<ButtonJJ>().valueChipG = chip;
            betButtonContainer.GetChild(i).GetComponent<ButtonJJ>().DisableInputField();
            chip.GetComponent<Image>().enabled = false;
            chip.transform.GetChild(0).GetComponent<Text>().text = "Play";
        }

        this.winDialog = Instantiate(winDialogPrefab);
        winDialog.GetComponent<WinDialog>().EnableDialog(false);
        // SetParent keeps world scale by default, so the local scale is reset to 1 afterwards to
        // keep the dialog at its authored size.
        this.winDialog.transform.SetParent(betSlotInfoLayer.transform);
        this.winDialog.transform.localScale = new Vector3(1f, 1f, 1f);
        DisableInputFields();
    }

    // Update result to Player
    public void UpdateResult(String number)
    {
        // An empty string hides both card images but leaves Result active. Any other value must
        // start with two digits: "47" shows CardValueI[4] and CardSuiteI[7], and a non-digit makes
        // int.Parse throw.
        if (number != string.Empty)
        {
            Result.gameObject.SetActive(true);
            Result.GetChild(0).GetComponent<Image>().enabled = true;
            Result.GetChild(1).GetComponent<Image>().enabled = true;

            int cardVal = int.Parse(number.Substring(0, 1));
            int cardSuit = int.Parse(number.Substring(1, 1));
            Result.GetChild(0).GetComponent<Image>().sprite = CardValueI[cardVal];
            Result.GetChild(1).GetComponent<Image>().sprite = CardSuiteI[cardSuit];
        }
        else
        {
            Result.GetChild(0).GetComponent<Image>().enabled = false;
            Result.GetChild(1).GetComponent<Image>().enabled = false;
        }
    }

    void initRandomBetUI(Button[] randButtons ,int[] secRandBetChips,int section)
    {
         // The chip count is copied into a loop-local variable so each listener captures its own
         // value, not one shared by all buttons. secRandBetChips must be at least as long as
         // randButtons.
         for (int i = 0; i < randButtons.Length; i++)
        {
            int randomChip = secRandBetChips[i];
            randButtons[i].onClick.AddListener(() => RandBet(section,randomChip));
        }
    }


    // Update account balance to Player

    /// <summary>
    /// Update and display the player balance points.
    /// </summary>
    /// <param name="data"> Balance points </param>
    public void UpdateBalance(int data)
    {
        // Updates this scene's label and then passes the same value to UIManager.
        this.Balance.text = data.ToString();
        UIManager.Instance.UpdateBalance(data);
    }

    public void RandBet(int section, int randomChip)
    {
        AudioManager.Instance.PlayMusic(Music.BUTTON);
        // GenRandomBet catches its own validation errors, reports them through OnError and returns
        // NONE in that case.
        RandomBet state = GenRandomBet(section, randomChip, OnError);
        bool anyPlaced = false;
        bool partial = false;
        switch (state)
        {
            case RandomBet.FULL:
                {
                    anyPlaced = true;
                    break;
                }
            case RandomBet.PARTIAL:
                {
                    anyPlaced = true;
                    partial = true;
                    break;
                }
            case RandomBet.NONE:
                {
                    anyPlaced = false;
                    break;
                }
        }
        // Both NONE (nothing placed) and PARTIAL (some picks did not fit the balance) lead to the
        // not-enough-points message and alert.
        if (!anyPlaced || partial)
        {
            Debug.Log("show warning");
            UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            UIManager.Instance.alertDialog.SetActive(true);
            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
        }
    }

    public void OnError(Exception e)
    {
        UIManager.Instance.alertDialog.SetActive(true);
        // Only MaxLimitReachedException gets the limit text; every other exception, including
        // NotEnoughCoinsException, gets the not-enough-points text.
        if (e is MaxLimitReachedException)
        {
            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.MAX_LIMIT_REACHED);
        }
        else
        {
            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
        }
    }

    // Retrieve game object given seat number
    public GameObject GetSeatBySeatNo(string seatNo)
    {
        // Seats are resolved by GameObject name, the same key used in seatBetDict.
        return GameObject.Find(seatNo);
    }

    // Highlight number on table
    public void HighlightWonNumber(string number,int totalWin,int singleWin,int doubleWin,int tripleWin)
    {
        // Win totals are reset before the new ones are stored, so a zero win leaves no stale
        // amount for ShowWinDialog.
        singleBetWinChips = 0; 
        totalBetWinChips = 0;
        string cardValue, cardSuit;
        cardValue = number.Substring(0, 1);
        cardSuit = number.Substring(1, 1);

        // The winning button is named by the first two characters of the result, for example "47".
        // Its second child switches to winSprite and plays its animation.
        GameObject WinBttn = GameObject.Find(cardValue + cardSuit);
        WinBttn.transform.GetChild(1).
                    GetComponent<SpriteChangeJJ>().currentSprite = winSprite;
        WinBttn.transform.GetChild(1).GetComponent<SpriteChangeJJ>().PlayAnimation();
        totalBetWinChips = totalWin;
        singleBetWinChips = singleWin;
        doubleBetWinChips = doubleWin;
        // The win message, the win background and the dialog 3 seconds later appear only for a
        // positive total win.
        if (totalBetWinChips > 0 )
        {
            UpdateStatusMsg(Constants.YOU_WIN);
            Invoke("ShowWinDialog", 3f);
            SwitchSpritePlayWin(true);
            AudioManager.Instance.PlayEffects(Effects.WIN_JJ);
        }
    }

    public void SwitchSpritePlayWin(bool won)
    {
        if(won)
        {
            playWinWI.sprite = wonPlayWinBG;
            winTxt.color = Color.green;
            winTxt.gameObject.SetActive(true);
            winNameTxt.color = Color.green;
        }
        else
        {
            winTxt.color = Color.black;
            winNameTxt.color = Color.black;
            playWinWI.sprite = normalPlayWinBG;
        }
    }

    IEnumerator winHighLight()
    {
        // Waits 4 seconds before opening the win dialog.
        yield return new WaitForSeconds(4.0f);
        ShowWinDialog();
    }


    public void ShowWinDialog()
    {
        // Shows the amounts stored by the last HighlightWonNumber and closes itself 2 seconds
        // later; the fourth field is left empty.
        WinDialog winD = winDialog.GetComponent<WinDialog>();
        winD.EnableDialog(true);
        winD.SetWinData(this.totalBetWinChips.ToString(),this.singleBetWinChips.ToString(),this.doubleBetWinChips.ToString(),string.Empty);
        Invoke("CloseWinDialog", 2.0f);
    }

    public void CloseWinDialog()
    {
        winDialog.GetComponent<WinDialog>().EnableDialog(false);
    }

    public void ClearGroupButtonValue()
    {
        // FindObjectsOfType searches the scene on each call, so every active GroupButtonJJ is
        // reached, including ones not in grpBetButtons.
        GroupButtonJJ[] groupButtons =
            (GroupButtonJJ[])FindObjectsOfType(typeof(GroupButtonJJ));
        foreach (GroupButtonJJ button in groupButtons)
        {
              button.clearV();
        }
    }

    public void UpdateTotalBalanceGroup()
    {
        GroupButtonJJ[] groupButtons =
            (GroupButtonJJ[])FindObjectsOfType(typeof(GroupButtonJJ));
        foreach (GroupButtonJJ button in groupButtons)
        {
            button.UpdateTotalAmount();
        }
    }

    public void EnablePlayButton(ButtonType buttonType, bool enable)
    {
        // Enabling swaps in the BtnEnabled sprite, but disabling only turns off interactable and
        // keeps whatever sprite is showing. INFO never changes sprite.
        switch (buttonType)
        {
            case ButtonType.CLEAR:
                {
                    if (enable) clearBtn.GetComponent<Image>().sprite = BtnEnabled;
                    clearBtn.interactable = enable;
                    break;
                }
            case ButtonType.DOUBLE:
                {
                    if (enable) doubleUpBtn.GetComponent<Image>().sprite = BtnEnabled;
                    doubleUpBtn.interactable = enable;
                    break;
                }
            case ButtonType.INFO:
                {
                    infoBtn.interactable = enable;
                    break;
                }
            case ButtonType.REPEAT:
                {
                    if (enable) rebetBtn.GetComponent<Image>().sprite = BtnEnabled;
                    rebetBtn.interactable = enable;
                    break;
                }
        }
    }

    public void EnableWinLabel(bool enable)
    {
        // Hiding also blanks the text, so the label shows nothing after being re-enabled until
        // UpdateWonChips writes a new amount.
        if (!enable)
        {
            winTxt.text = string.Empty;
        }

        this.winTxt.gameObject.SetActive(enable);
    }

    public void UpdateGamePlayHistory(int index, string data, int bonus)
    {
        // Data that is not exactly two characters, including an empty string, leaves the slot
        // unchanged. index must be below gamePlayHis.Length.
        if (data.Length == 2)
        {
            int cardValue = int.Parse(data.Substring(0, 1));
            int cardSuite = int.Parse(data.Substring(1, 1));
            if(this.gamePlayHis.Length >  0)
            {
                this.gamePlayHis[index].GetChild(0).GetComponent<Image>().sprite = CardValueI[cardValue];
                this.gamePlayHis[index].GetChild(1).GetComponent<Image>().sprite = CardSuiteI[cardSuite];
                // Bonus 0 or 1 hides the badge. Any other value shows powerValSprite[bonus - 1];
                // for example, bonus 3 shows entry 2.
                if (bonus != 1 && bonus != 0)
                {
                    this.gamePlayHis[index].transform.GetChild(2).gameObject.SetActive(true);
                    this.gamePlayHis[index].transform.GetChild(2).GetComponent<Image>().sprite = wheel.GetComponent<WheelJJ>().powerValSprite[bonus == 0 ? 0 : bonus - 1];
                }
                else
                    this.gamePlayHis[index].transform.GetChild(2).gameObject.SetActive(false);
            }
        }
    }

    public void UpdatePlayForChips(string chips)
    {
        this.txtInPlay.text = chips;
    }

    public void UpdateWonChips(string chips)
    {
        this.winTxt.text = chips;
    }

    public void ClearBtnPressed()
    {
        // Input fields are turned off before the clear so no field keeps editing a seat whose
        // stake is being wiped.
        DisableInputFields();
        SendClearRequest();
    }

    public void RepeatBtnPressed()
    {
        SendRebetRequest(OnError);
    }

    public void InfoBtnPressed()
    {
        infoPanel.GetComponent<InfoPanel>().OnInfoPressed();
    }

    public void DoubleBtnPressed()
    {
        SendDoubleRequest(OnError);
    }

    // Update game status message to Player
    public void UpdateStatusMsg(string msg)
    {
        // hideMsg runs 3 seconds after each call and blanks whatever message is showing then.
        this.txtMsg.text = msg;
        Invoke("hideMsg",3f);
    }

    void hideMsg()
    {
        this.txtMsg.text = string.Empty;
    }

    void OnDestroy()
    {

    }

    // Update roomID / TableID to Player
    public void UpdateRoomID(string roomid)
    {
        // "JJ" is inserted at the midpoint. "1234" becomes "12JJ34"; an odd length puts the extra
        // character after it, so "12345" becomes "12JJ345". A one-character id such as "7" becomes
        // "7JJ", and an empty one becomes "JJ".
        if(roomid.Length >= 2)
        {
            int half = roomid.Length / 2;
            string firstHalf = roomid.Substring(0, half);
            string secondHalf = roomid.Substring(half,roomid.Length-half);
            roomid = firstHalf + "JJ" + secondHalf;
        }
        else
        {
            roomid += "JJ";
        }
        this.txtRoomID.text = roomid;
    }

    // Update countdown to Player
    public void UpdateTimer(int sec)
    {
        if (txtTimer != null)
        {
            // "D2" pads to two digits, so 7 shows as "07". The Timer image is updated only when
            // the text label exists.
            txtTimer.text = sec.ToString("D2");
            Timer.Instance.updateImageTimer(sec);
        }
    }

    // Update inplay chips to Player
    public void UpdateInPlayChips(int inp)
    {
        if (txtInPlay != null)
        {
            txtInPlay.text = Convert.ToString(inp);
        }
    }

    // Update Player gamestatus accordingly
    public void UpdateMsg()
    {
        // STOP_BETTING shows the no-more-play text and raises the button blocker; COUNTDOWN shows
        // the place-chips text, plays its sound and lowers the blocker. Other states change
        // nothing.
        switch (this.gameState)
        {
            case GameState.STOP_BETTING:
                {
                    UpdateStatusMsg(Constants.NO_MORE_PLAY);
                    this.ButtonBlocker.gameObject.SetActive(true);
                    break;
                }
            case GameState.COUNTDOWN:
                {
                    UpdateStatusMsg(Constants.PLACE_YOUR_CHIPS);
                    AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
                    this.ButtonBlocker.gameObject.SetActive(false);
                    break;
                }
        }
    }

    public void EnableBlocker(bool enabled)
    {
        if (enabled)
        {
            ButtonBlocker.gameObject.SetActive(true);
        }
        else
        {
            ButtonBlocker.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Stops the countdown still running, if any, and starts a new one, so only one ticks.
    /// </summary>
    void RestartCountdown()
    {
        // StopCoroutine needs the same IEnumerator instance that was started, which is why the
        // handle is kept in countdown.
        if (countdown != null)
        {
            StopCoroutine(countdown);
        }
        countdown = StartCountdown();
        StartCoroutine(countdown);
    }

    public IEnumerator StartCountdown()
    {
        // The condition is checked before each 1-second wait, so a tick happens only while time
        // remains and betting is open or just closed.
        while (this.gameTime > 0 &&
            (this.gameState == GameState.COUNTDOWN || this.gameState == GameState.STOP_BETTING))
        {
            yield return new WaitForSeconds(1f);
            // One second is taken off and shown. Starting from 20, the ticks reach 15
            // (final-chance sound), then 5 (no-more-bets sound and DisableUI), then 0
            // (STOP_COUNTDOWN, which ends the loop).
            UpdateGameTimer(1, false);
            UpdateTimer(this.gameTime);

            if (gameTime == 15)
            {
                AudioManager.Instance.PlayEffects(Effects.FINAL_CHANCE);
            }

            // STOP_BETTING is set on every tick at or below 5 seconds, but DisableUI runs only
            // when the count hits exactly 5. A countdown that starts at 3 never calls it here;
            // UpdateInitResponse calls DisableUI itself in that case.
            if (this.gameTime <= 5)
            {
                this.gameState = GameState.STOP_BETTING;
                if (gameTime == 5)
                {
                    AudioManager.Instance.PlayEffects(Effects.NO_MORE_BET);
                    DisableUI(true);
                }
            }

            if (this.gameTime <= 0)
            {
                this.gameState = GameState.STOP_COUNTDOWN;
            }

        }
    }

    public void UpdateGameTimer(int seconds, bool hide)
    {
        lock (lock_)
        {
            // The subtraction is clamped at 0 so WaitForGameOver, which waits for gameTime to
            // reach 0, still sees the round end after an oversized decrement.
            this.gameTime -= seconds;
            if (this.gameTime < 0)
            { this.gameTime = 0; }
        }
    }

    /// <summary>
    /// The new bet alone is checked against the balance, because balance already excludes what is
    /// on this seat. The limit is checked on the seat total (for a group, the group's total): with
    /// 9800 on a seat, a bet of 500 makes 10300 and throws MaxLimitReachedException.
    /// </summary>
    public void ValidateSingleBet(int bet, string seat, bool Group = false)
    {
        // The balance check comes first, so a bet over the balance throws NotEnoughCoinsException
        // even when it would also pass the limit.
        int totalBets = bet;
        if (totalBets > GameController.Instance.balance)
        {
            throw new NotEnoughCoinsException();
        }
        Dictionary<string, int> stakes = Group ? groupBetDict : seatBetDict;
        if (stakes.ContainsKey(seat))
        {
            totalBets += stakes[seat];
        }
        if (totalBets > 10000)
        {
            throw new MaxLimitReachedException();
        }
        
    }

    public void ValidateDoubleBet()
    {
        // Seat stakes and then group stakes are added to a running total in dictionary order, and
        // each key is kept while the total still fits in the balance. With balance 300 and stakes
        // 200 and 200, only the first fits (200; the second makes 400). The method throws only
        // when no key fits.
        int chipsRequired = 0;
        List<string> seatList = new List<string>();
        foreach (KeyValuePair<string, int> entry in this.seatBetDict)
        {
            chipsRequired += entry.Value;
            if (chipsRequired <= GameController.Instance.balance)
            {
                seatList.Add(entry.Key);
            }
        }
        Debug.Log(chipsRequired + " chip required");
        foreach (KeyValuePair<string, int> entry in this.groupBetDict)
        {
            chipsRequired += entry.Value;
            if (chipsRequired <= GameController.Instance.balance)
            {
                seatList.Add(entry.Key);
            }
        }
        Debug.Log(chipsRequired + " chip required");
        if (seatList.Count <= 0)
        {
            throw new NotEnoughCoinsException();
        }
    }

    void ValidateOEBet(int section, bool row, int tab, String name)
    {
        // All five curChip bets together must fit the balance before each seat is checked alone.
        int netBet = curChip * 5;
        if (netBet > GameController.Instance.balance)
        { throw new NotEnoughCoinsException(); }
        List<string> buttonList = new List<string>();
        buttonList.Clear();
        // Both branches of the name test build the same list, seats "0" to "9".
        for (int i = 0; i < 10; i++)
        {
            String seat = null;
            if (name == "E")
            {
                seat = Convert.ToString(i);
                buttonList.Add(seat);
            }
            else
            {
                seat = Convert.ToString(i);
                buttonList.Add(seat);
            }
        }
        // Each seat is checked with one curChip against its own 10000 limit, and the first failure
        // is logged and rethrown.
        foreach (string seat in buttonList)
        {
            int bet = curChip;
            try
            {
                ValidateSingleBet(bet, seat);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                throw e;
            }
        }
    }

    public void ValidateMultiBet(int section, bool row, int tab, String name)
    {
        // A row bet covers three seats built as digit + tab: tab 2 gives "02", "12" and "22". A
        // column bet covers four seats built as tab + digit: tab 2 gives "20", "21", "22" and
        // "23".
        int netBet = curChip * 10;
        String seat = null;
        if (row)
        {
            for (int i = 0; i < 3; i++)
            {
                netBet = (curChip) * 3;
                // The whole row or column cost (3 or 4 chips) is checked against the balance; the
                // value is the same on every pass of the loop.
                if (netBet > GameController.Instance.balance)
                { throw new NotEnoughCoinsException(); }
                seat = String.Concat(Convert.ToString(i), String.Empty, tab);
                try
                {
                    ValidateSingleBet(curChip, seat);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    throw e;
                }
            }
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                netBet = (curChip) * 4;
                if (netBet > GameController.Instance.balance)
                { throw new NotEnoughCoinsException(); }
                seat = String.Concat(Convert.ToString(tab), String.Empty, Convert.ToString(i));
                try
                {
                    ValidateSingleBet(curChip, seat);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    throw e;
                }
            }
        }
    }

    public void ValidateRandBet(int section, int randBetChip)
    {  
        List<string> slotsList = null;
        List<string> randomSeats = new List<string>();
        int startIndex = 0;
        int endIndex = 0;
        
        // Section 2 uses a copy of all section2Slots. Section 3 uses the 100-entry block chosen by
        // tripleBetTabIndex, turned into strings.
        if (section == 2) {
            startIndex = 0;
            endIndex =  GameController.Instance.section2Slots.Count;
            slotsList = new List<string>(GameController.Instance.section2Slots);
        } else if (section == 3)
        {
            startIndex = tripleBetTabIndex * 100;
            endIndex = (tripleBetTabIndex+ 1) * 100;
            slotsList = new List<string>();

            for (int i = startIndex; i < endIndex; i++)
            {
                slotsList.Add(GameController.Instance.section3Slots[i].ToString());
            }
        }
        
        // Stakes already on these slots count as available, because the random bet replaces them.
        int prevTotalBet = 0;
        foreach (string seat in slotsList) {
            if (this.seatBetDict.ContainsKey(seat))
            {
                prevTotalBet += seatBetDict[seat];
            }
        }

        // Each pick is removed from the list so no slot is picked twice. randBetChip must not
        // exceed the number of slots, or Random.Range(0, 0) returns 0 and indexing the empty list
        // throws.
        for (int i = 0; i < randBetChip; i++)
        {
            var randIndex = UnityEngine.Random.Range(0, slotsList.Count);
            string randSeat = slotsList[randIndex];
            randomSeats.Add(randSeat);
            slotsList.Remove(randSeat);
        }

        int chipsRequired = 0;
        int count = 0;
        ISFSArray betArray = new SFSArray();

        // With balance 250, 100 already on these slots and curChip 100, five picks give running
        // totals 100, 200, 300, 400 and 500. Three fit within 350, so count is 3. The method
        // throws only when count is 0.
        foreach (string seat in randomSeats) {
            chipsRequired += curChip;

            if (chipsRequired <= GameController.Instance.balance + prevTotalBet)
            {
                count++;
            }
        }

        if (count <= 0)
        {
            throw new NotEnoughCoinsException();
        }
    }

    public void ValidateRebet()
    {
        // Current seat and group stakes are added to the balance, because a rebet refunds them
        // before placing the previous round's bets.
        int prevTotalBet = 0;
        foreach (KeyValuePair<string, int> entry in this.seatBetDict)
        {
            prevTotalBet += entry.Value;
        }
        foreach (KeyValuePair<string, int> entry in this.groupBetDict)
        {
            prevTotalBet += entry.Value;
        }

        int chipReq = 0;
        foreach (KeyValuePair<string, int> entry in this.previousBet)
        {
            chipReq += entry.Value;
        }
        foreach (KeyValuePair<string, int> entry in this.previousGroupBet)
        {
            chipReq += entry.Value;
        }

        // With balance 100, current stakes 300 and previous stakes 350, 350 fits within 400 and
        // the rebet is allowed.
        if (chipReq > GameController.Instance.balance + prevTotalBet)
        {
            throw new NotEnoughCoinsException();
        }
    }

    public void SendBetRequest(string seat, Action<Exception> onError)
    {
        // Adds one curChip to a seat, so repeated clicks build up the stake.
        if (this.gameState == GameState.COUNTDOWN)
        {
            try
            {
                int currentBet = curChip;


                // Validation runs before any state changes, so a thrown exception leaves balance,
                // inPlay and seatBetDict untouched and only calls onError.
                ValidateSingleBet(currentBet, seat);

                inPlay += currentBet;
                GameController.Instance.balance -= currentBet;
                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);
                int seatBetChip = 0;
                if (seatBetDict.ContainsKey(seat))
                {
                    seatBetChip = seatBetDict[seat];
                }
                seatBetChip += currentBet;
                seatBetDict[seat] = seatBetChip;
                UpdateChipsOnSeat(seat, seatBetChip);
                

            }

            catch (Exception e)
            {
                
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }

    /// <summary>
    /// Unlike the overload above, this one sets the seat to an absolute amount instead of adding to
    /// it.
    /// </summary>
    public void SendBetRequest(string seat, int currentBet, Action<Exception> onError)
    {
        if (this.gameState == GameState.COUNTDOWN)
        {
            try
            {
                // Only the difference is checked against the balance. For a seat at 300 set to
                // 500, 200 is checked and the total 500 goes against the limit. Setting it to 100
                // gives -200, which always passes the balance check.
                ValidateSingleBet(currentBet - (seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0), seat);

                // The old stake is refunded before the new one is charged, so the net effect is
                // the difference: 300 to 500 costs 200, and 300 to 100 returns 200.
                if (seatBetDict.ContainsKey(seat))
                {
                    GameController.Instance.balance += seatBetDict[seat];
                    inPlay -= seatBetDict[seat];
                }
                inPlay += currentBet;
                GameController.Instance.balance -= currentBet;
                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);
                seatBetDict[seat] = currentBet;
                UpdateChipsOnSeat(seat, currentBet);
            }

            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);

            }
        }
    }



    /// <summary>
    /// Send Group chips for an Odd Even Section
    /// </summary>
    /// <param name="section"> Bet Section number </param>
    /// <param name="row"> Row True or False </param>
    /// <param name="tab"> Tab value </param>
    /// <param name="name"></param>
    public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
    {
        if (this.gameState == GameState.COUNTDOWN)
        {

            try
            {
                int netBet = 0;


                ISFSArray betArray = new SFSArray();
                int seatTotal = curChip;


                // ValidateMultiBet checks the seats derived from row and tab. Chips are then
                // placed on the group button's ConnectButtons, found by name.
                ValidateMultiBet(section, row, tab, name);

                GroupButtonJJ groupbutton = GameObject.Find(name).GetComponent<GroupButtonJJ>();
                groupbutton.GroupbetCount++;
                groupbutton.chipValueHistory.Add(curChip);
                // Each connected seat records this group as its latest parent. lastbetGroup takes
                // the row flag, which picks the first character of the seat name (row) or the
                // second (column) as the group's childBetValue index.
                foreach (string seat in groupbutton.ConnectButtons)
                {
                    ButtonJJ button = GameObject.Find(seat).GetComponent<ButtonJJ>();
                    button.groupBetCount++;
                    button.parentName.Add(name);
                    button.lastbetGroup = row;
                    if (button.lastbetGroup)
                    {
                        GameObject.Find(button.parentName[button.parentName.Count - 1]).GetComponent<GroupButtonJJ>()
                        .childBetValue[int.Parse(button.name.Substring(0, 1))]++;
                    }
                    else
                    {
                        GameObject.Find(button.parentName[button.parentName.Count - 1]).GetComponent<GroupButtonJJ>()
                        .childBetValue[int.Parse(button.name.Substring(1, 1))]++;
                    }

                    // seatTotal restarts at curChip for each seat and then adds any existing stake
                    // on that seat.
                    seatTotal = curChip;
                    if (seatBetDict.ContainsKey(seat))
                    {
                        seatTotal += seatBetDict[seat];     //existing bets
                    }
                    UpdateChipsOnSeat(seat, seatTotal);
                    this.seatBetDict[seat] = seatTotal;
                    netBet += curChip;
                }
                // The charge is curChip times the number of connected seats; four seats at 50 take
                // 200 from the balance in a single update.
                GameController.Instance.balance -= netBet;
                inPlay += netBet;
                // Update balance.

                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);
                UpdateTotalBalanceGroup();
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }


    public void SendAllBetRequest()
    {

        ISFSArray BetArray = new SFSArray();

        // Each single seat is sent as its own group with id "GRP1", one seat and its total stake.
        foreach (KeyValuePair<string, int> entry in this.seatBetDict)
        {
            ISFSObject seatObj = new SFSObject();
            ISFSObject grp = new SFSObject();

            ISFSArray seatArray = new SFSArray();

            grp.PutText("group_id", "GRP1");
            seatObj.PutText("seat", entry.Key);
            seatArray.AddSFSObject(seatObj);
            grp.PutSFSArray("seats", seatArray);

            grp.PutInt("bet", entry.Value);

            BetArray.AddSFSObject(grp);
        }

        if (groupBetDict.Count > 0)
        {
            // Each group stake is sent with id "GRP" plus the number of connected seats ("GRP4"
            // for four) and lists all of them under the group's stake.
            foreach (KeyValuePair<string, int> entry in this.groupBetDict)
            {
                GroupButtonJJ newgp = GameObject.Find(entry.Key).GetComponent<GroupButtonJJ>();
                ISFSObject grp1 = new SFSObject();
                ISFSArray seatArr = new SFSArray();
                grp1.PutText("group_id", "GRP" + newgp.ConnectButtons.Length);
                foreach (string seat in newgp.ConnectButtons)
                {
                    ISFSObject seatObj = new SFSObject();
                    seatObj.PutText("seat", seat);


                    seatArr.AddSFSObject(seatObj);
                }
                grp1.PutSFSArray("seats", seatArr);
                grp1.PutInt("bet", entry.Value);
                BetArray.AddSFSObject(grp1);
            }
        }

        SFSObject ExtraParams = new SFSObject();
        ExtraParams.PutSFSArray("bets", BetArray);
        ExtraParams.PutUtfString("cmd", "bet");
        // UpdateStopBettingResponse calls this after betting closes, so the whole round's stakes
        // go out in a single "bet" extension request.
        SFSConnect.Instance.SendExtensionRequest("bet", ExtraParams);

    }

    //Function to send clear request.
    public void SendClearRequest()
    {
        if (this.gameState == GameState.COUNTDOWN)
        {
            ISFSObject clearP = new SFSObject();
            clearP.PutUtfString("cmd", "clear");
  
            // Everything in play goes back to the balance, then group values, dictionaries and
            // seat buttons are cleared. previousBet is kept, so Repeat stays available.
            GameController.Instance.balance += this.inPlay;
            this.inPlay = 0;
              
            UpdateInPlayChips(inPlay);
            UpdateBalance(GameController.Instance.balance);
            ClearGroupButtonValue();
            Clear();
        }
    }


    //Function to send bet request for group buttons.
    public void SendGroupBetRequest(string seat,string GroupName, Action<Exception> onError)
    {
        // The click sound plays even when betting is closed; the stake changes only during
        // COUNTDOWN.
        AudioManager.Instance.PlayMusic(Music.BUTTON);
        if (this.gameState == GameState.COUNTDOWN)
        {
            try
            {
            
                // The limit is checked against groupBetDict. The stake is stored under seat, but
                // the display is updated under GroupName.
                ValidateSingleBet(curChip, seat, true);
                inPlay += curChip;
                GameController.Instance.balance -= curChip;
                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);
                int netBetChips = 0;
                if (groupBetDict.ContainsKey(seat))
                {
                    netBetChips = groupBetDict[seat];
                    Debug.Log(netBetChips + " c");
                }
                netBetChips += curChip;
                groupBetDict[seat] = netBetChips;
                UpdateChipsOnSeat(GroupName, netBetChips);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }

    //Send a bet undo request for group buttons.
    public void SendUndoGroupBetRequest(ISFSArray betArray)
    {
        ISFSObject bets = new SFSObject();
        bets.PutSFSArray("undobets", betArray);
        bets.PutUtfString("cmd", "clrmb");

        int chip;
        int returnedChips = 0;
        if (betArray != null && betArray.Count > 0)
        {
            // Each undone amount is subtracted from the seat's stake. The seat must already be in
            // seatBetDict, or the indexer throws KeyNotFoundException. Keys stay in the dictionary
            // even when their stake reaches 0.
            foreach (SFSObject obj in betArray)
            {
                int bet = obj.GetInt("bet");
                string seat = obj.GetText("seat");
                returnedChips += bet;
                chip = seatBetDict[seat];
                chip -= bet;
                seatBetDict[seat] = chip;
                OnUndo(seat, chip);
            }
        }


        // The refund is the sum of all undone amounts; a null or empty array refunds nothing and
        // only refreshes the labels.
        GameController.Instance.balance += returnedChips;
        inPlay -= returnedChips;

        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(inPlay);
        UpdateTotalBalanceGroup();
        if (seatBetDict.Count <= 0)
        {
            this.EnablePlayButton(ButtonType.CLEAR, false);
            this.EnablePlayButton(ButtonType.DOUBLE, false);
        }
    }

    public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips,int prevBet)
    {   
        if (this.gameState == GameState.COUNTDOWN)
        {
            
            // When new random bets exist, earlier stakes on the drawn slots are dropped and their
            // displays zeroed, since the random bet replaces them.
            if (betArray.Count > 0)
            {
                foreach (string seat in prevBetSeatList)
                {
                    seatBetDict.Remove(seat);
                    UpdateChipsOnSeat(seat, 0);
                }
            }
            ISFSObject bets = new SFSObject();
            bets.PutSFSArray("bets", betArray);
            bets.PutInt("section", section);
            bets.PutInt("tab_index", tripleBetTabIndex);
            bets.PutUtfString("cmd", "randomBet");
            GameController.Instance.balance += prevRandBets;
            inPlay -= prevRandBets;

            int randBetChips = 0;
            bool limitExceed = false;
            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject obj in betArray)
                {
                    bool limit = false;
                    int bet = obj.GetInt("bet");
                    string seat = obj.GetText("seat");
                    // The per-bet limit depends on the seat name's length: 1 uses singleBetLimit,
                    // 2 doubleBetLimit and 3 tripleBetLimit. Other lengths are not limited.
                    switch (seat.Length)
                    {
                        case 1:
                            if (bet > GameController.Instance.singleBetLimit)
                                limit = true;
                            break;
                        case 2:
                            if (bet > GameController.Instance.doubleBetLimit)
                                limit = true;
                            break;
                        case 3:
                            if (bet > GameController.Instance.tripleBetLimit)
                                limit = true;
                            break;
                    }
                    // Bets over their limit are skipped and not charged, and the max-limit message
                    // is shown once after the loop.
                    if (!limit)
                    {
                        seatBetDict[seat] = bet;
                        UpdateChipsOnSeat(seat, bet);
                        randBetChips += bet;
                    }
                    else
                        limitExceed = limit;
                }
            }

            // Only the accepted bets are charged, after prevRandBets has been refunded above.
            GameController.Instance.balance -= randBetChips;
            inPlay += randBetChips;
            UpdateBalance(GameController.Instance.balance);
            UpdateInPlayChips(inPlay);
            if (limitExceed)
                UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
        }
    }

    public void SendRebetRequest(Action<Exception> onError)
    {
       
        if (this.gameState == GameState.COUNTDOWN)
        {
            try
            {
                ValidateRebet();

                List<string> seatList = new List<string>();

                int currentStakeChips = 0;
                int betChips = 0;


                ValidateRebet();
                // Every current seat and group stake is zeroed on screen and added up for the
                // refund before both dictionaries are emptied.
                foreach (KeyValuePair<string, int> entry in this.seatBetDict)
                {
                    currentStakeChips += entry.Value;
                    seatList.Add(entry.Key);
                }

                foreach (string seat in seatList)
                {
                    this.seatBetDict[seat] = 0;
                    UpdateChipsOnSeat(seat, 0);
                }
                List<string> seatGrpList = new List<string>();
                foreach (KeyValuePair<string, int> entry in this.groupBetDict)
                {
                    currentStakeChips += entry.Value;

                    seatGrpList.Add(entry.Key);
                }

                foreach (string seat in seatGrpList)
                {
                    this.groupBetDict[seat] = 0;
                    UpdateChipsOnSeat(seat, 0);
                }

                GameController.Instance.balance += currentStakeChips;
                inPlay -= currentStakeChips;

                this.seatBetDict.Clear();
                this.groupBetDict.Clear();

                // The previous round's seat and group stakes are restored under the same keys and
                // charged. With balance 100, current stakes 300 and previous stakes 350, the
                // refund makes 400 and the charge leaves 50 with inPlay 350.
                foreach (KeyValuePair<string, int> entry in this.previousBet)
                {

                    int total = entry.Value;
                    string seat = entry.Key;
                    UpdateChipsOnSeat(seat, total);
                    this.seatBetDict[seat] = total;
                    betChips += total;
                }
                foreach (KeyValuePair<string, int> entry in this.previousGroupBet)
                {

                    int total = entry.Value;
                    string seat = entry.Key;
                    UpdateChipsOnSeat(seat, total);
                    this.groupBetDict[seat] = total;
                    betChips += total;

                }

                GameController.Instance.balance -= betChips;
                inPlay += betChips;
               
                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);
              
                // Repeat is turned off after use; ClrAction turns it back on while previous bets
                // exist.
                EnablePlayButton(ButtonType.REPEAT, false);
            }
            catch (Exception e)
            {
                onError(e);
            }
        }
    }
    /// <summary>
    /// Last Chips , Seat No , Primary Section
    /// </summary>
    /// <param name="lastBet"></param>
    /// <param name="seat"></param>
    public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
    {
        ISFSObject lastObj = new SFSObject();
        lastObj.PutText("seatno", seat);
        lastObj.PutInt("lastbet", lastBet);
        lastObj.PutUtfString("cmd", "clrsb");
        // lastBet is refunded before the stake is checked, and the dictionaries change only for a
        // positive lastBet.
        GameController.Instance.balance += lastBet;
        inPlay -= lastBet;
        // Update balance.

        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(inPlay);
        if (lastBet > 0)
        {
            // For a positive lastBet the key must already exist in the chosen dictionary. A stake
            // reduced to 0 keeps its key, and OnUndo updates the button display.
            if (Group)
            {
                int groupBet = groupBetDict[seat];
                Debug.Log(groupBet + " netCHip" +seat+" "+ groupBetDict[seat]);
                groupBet -= lastBet;
                groupBetDict[seat] = groupBet;
                OnUndo(seat, groupBet);
            }
            else
            {
                int chips = seatBetDict[seat];
                chips -= lastBet;
                seatBetDict[seat] = chips;
                OnUndo(seat, chips);
            }
        }
    }

    /// <summary>
    /// Doubling a stake costs the stake once more: 200 becomes 400 and takes 200 from balance.
    /// Seats are picked by the same running-total rule as ValidateDoubleBet. A seat whose doubled
    /// stake would pass 10000 keeps its stake, and the max-limit message is shown.
    /// </summary>
    public void SendDoubleRequest(Action<Exception> onError)
    {

        if (this.gameState == GameState.COUNTDOWN)
        {
            try
            {
            List<string> seatList = new List<string>();

                // ValidateDoubleBet throws before any change when not even the first stake fits
                // the balance.
                ValidateDoubleBet();
                ISFSObject request = new SFSObject();

                request.PutUtfString("cmd", "double");

            int chipsRequired = 0;

            seatList.Clear();

            Debug.Log(seatList.Count + " count");
            Debug.Log(seatBetDict.Count + " seatBet");
            Debug.Log(groupBetDict.Count + " groupbet");

            // The seats are chosen by the same running-total rule as ValidateDoubleBet, so with
            // balance 500 and stakes 300 and 300 only the first is doubled.
            foreach (KeyValuePair<string, int> entry in this.seatBetDict)
            {
                Debug.Log(entry + " single " + seatList.Count);
                chipsRequired += entry.Value;
                if (chipsRequired <= GameController.Instance.balance)
                {
                    seatList.Add(entry.Key);
                }
            }
            foreach (KeyValuePair<string, int> entry in this.groupBetDict)
            {
                Debug.Log(entry + " group " + seatList.Count);
                chipsRequired += entry.Value;
                if (chipsRequired <= GameController.Instance.balance)
                {
                    seatList.Add(entry.Key);
                }
            }
            Debug.Log(seatList.Count + " chipsRequired after: " + chipsRequired);
            int chips = 0;
            bool limitExceed = false;
            foreach (string seat in seatList)
            {
                bool limit = false;
                int bet = 0;

                // A key not found in seatBetDict is read from groupBetDict, and isGroupKey below
                // decides which dictionary gets the doubled value.
                if (seatBetDict.ContainsKey(seat))
                {
                    bet = seatBetDict[seat];
                }
                else
                {
                    bet = groupBetDict[seat];
                }

                int doubledChips = bet * 2;
                Debug.Log("doubledChips: " + doubledChips);
                if (doubledChips > 10000)
                {
                    limit = true;
                }
                Debug.Log("limit : " + limit);
                if (!limit)
                {
                    UpdateChipsOnSeat(seat, doubledChips);
                    if (isGroupKey(seat))
                    {
                        groupBetDict[seat] = doubledChips;
                    }
                    else
                    {
                        seatBetDict[seat] = doubledChips;
                    }
                    // The extra cost is the original stake: doubling 300 to 600 takes 300 more
                    // from the balance.
                    chips += bet;
                }
                else
                    limitExceed = limit;
            }
            GameObject game = UIManager.Instance.game;
            if (game != null)
            {
                // The running total covers every stake, so it exceeds the balance whenever at
                // least one seat was skipped. In the example above, 600 > 500 shows the
                // not-enough-points message.
                if (chipsRequired > GameController.Instance.balance)
                {
                    UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                }
                if (limitExceed)
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);

            }
            GameController.Instance.balance -= chips;
            this.inPlay += chips;
            UpdateBalance(GameController.Instance.balance);
            UpdateInPlayChips(inPlay);
            UpdateTotalBalanceGroup();
        }
            catch (Exception e)
            {
            onError(e);
        }
    }
    }


    private void DisableUI(bool notification = true)
    {
        // Ends betting on the client: input fields off, STOP_BETTING set, and the header
        // close-game button disabled.
        DisableInputFields();
        this.gameState = GameState.STOP_BETTING;
        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(false);
        // With notification, UpdateMsg shows the message and raises the blocker; without it, only
        // the blocker is raised.
        if (notification)
        {
            UpdateMsg();
        }
        else
        { EnableBlocker(true); }
        // Closes the info dialog, disables all four action buttons and play markers, clears the
        // win display, cancels wheel tweens and hides the result cards for the coming spin.
        infoPanel.GetComponent<InfoPanel>().OnCloseInfoDialog();
        this.EnablePlayButton(ButtonType.CLEAR, false);
        this.EnablePlayButton(ButtonType.DOUBLE, false);
        this.EnablePlayButton(ButtonType.INFO, false);
        this.EnablePlayButton(ButtonType.REPEAT, false);
        DisablePlay(true);
        SwitchSpritePlayWin(false);
        EnableWinLabel(false);
        wheel.GetComponent<WheelJJ>().CancelTweens();
        UpdateResult(string.Empty);
    }

    public void Clear()
    {
        // Only the current stakes are emptied. previousBet and previousGroupBet stay, so ClrAction
        // can keep Repeat enabled.
        this.seatBetDict.Clear();
        this.groupBetDict.Clear();
        ClrAction();
    }

    IEnumerator WaitForGameOver(string lucky, int winAmount,int singleWin,int doubleWin,int tripleWin, bool hasWin,int balance)
    {
        // Checks once per frame until the countdown reaches 0, so the spin never starts while
        // betting time remains.
        while (gameTime > 0)
        {
            yield return null;
        }
        if (hasWin)
        {
            UpdateWonChips(winAmount.ToString());
        }
        ResetHighlight();
        StartWheelRotation(lucky, winAmount,singleWin,doubleWin,tripleWin);
    }

    //Reset the Current Highlight
    public void ResetHighlight()
    {
        // The HighLightJJ component does the reset itself.
        highlight.GetComponent<HighLightJJ>().Reset();
    }

    private IEnumerator UpdateWin(int win)
    {
        // After 11 seconds the win is shown with "F" formatting, for example 250 as 250.00 under a
        // culture that uses a dot separator.
        Debug.Log(win + " win");
        yield return new WaitForSeconds(11f);
        UpdateWonChips(win.ToString("F"));
    }

    public RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
    {
        int netBet = 0;
        ISFSArray betArray = new SFSArray();

        int prevTotalBet = 0;

        try
        {

            // Validation draws its own random picks, so the seats chosen below are drawn
            // separately and can differ.
            ValidateRandBet(section, chip);

            List<string> slotsList = null;
            List<string> randomSeats = new List<string>();
            int startIndex = 0;
            int endIndex = 0;

            if (section == 2)
            {
                startIndex = 0;
                endIndex = GameController.Instance.section2Slots.Count;
                slotsList = new List<string>(GameController.Instance.section2Slots);
            }
            else if (section == 3)
            {
                startIndex = tripleBetTabIndex * 100;
                endIndex = (tripleBetTabIndex + 1) * 100;
                slotsList = new List<string>();

                for (int i = startIndex; i < endIndex; i++)
                {
                    slotsList.Add(GameController.Instance.section3Slots[i].ToString());
                }
            }

            // Existing stakes on the slots are recorded with their seat names so
            // SendRandomBetRequest can replace and refund them.
            List<string> prevBetSeatList = new List<string>();
            foreach (string seat in slotsList)
            {
                if (this.seatBetDict.ContainsKey(seat))
                {
                    prevTotalBet += seatBetDict[seat];
                    prevBetSeatList.Add(seat);
                }
            }

            for (int i = 0; i < chip; i++)
            {
                var randIndex = UnityEngine.Random.Range(0, slotsList.Count);
                string randSeat = slotsList[randIndex];
                randomSeats.Add(randSeat);
                slotsList.Remove(randSeat);
            }

            // Each pick costs curChip. Picks are added to the bet array only while the running
            // cost fits within balance plus replaced stakes, so five picks with three fitting
            // yields three bets.
            foreach (string seat in randomSeats)
            {
                netBet += curChip;

                if (netBet <= GameController.Instance.balance + prevTotalBet)
                {
                    ISFSObject randBet = new SFSObject();
                    randBet.PutText("seat", seat);
                    randBet.PutInt("bet", curChip);
                    betArray.AddSFSObject(randBet);
                }
            }
            // netBet is the cost of all picks, including any that did not fit.
            SendRandomBetRequest(section, betArray, tripleBetTabIndex, prevTotalBet, prevBetSeatList, netBet, prevTotalBet);
        }
        catch (Exception e)
        {
            onError(e);
        }

        // The result compares bets placed to picks asked for: all placed is FULL, some is PARTIAL,
        // and none, including after a caught exception, is NONE.
        if (betArray.Count == chip)
        {
            return RandomBet.FULL;
        }
        else if (betArray.Count > 0)
        {
            return RandomBet.PARTIAL;
        }
        return RandomBet.NONE;
    }

    /// <summary>
    /// Revert UI selection change if undo request succeeded 
    /// </summary>
    void revertUISelectionSystem(string seatNo)
    {
        // A seat object with UISetup is cleared directly.
        if (GameObject.Find(seatNo).GetComponent<UISetup>())
        {
            UISetup seat = GameObject.Find(seatNo).GetComponent<UISetup>();
            seat.clear();
        }
        else
        {

            // Otherwise the name selects one of ten notResBtns: "50" is 0, then "100" to "900" are
            // 1 to 9. Any other name uses index 0.
            int index = 0;
            if (seatNo == "50")
            {
                index = 0;
            }
            else if (seatNo == "100")
            {
                index = 1;
            }
            else if (seatNo == "200")
            {
                index = 2;
            }
            else if (seatNo == "300")
            {
                index = 3;
            }
            else if (seatNo == "400")
            {
                index = 4;
            }
            else if (seatNo == "500")
            {
                index = 5;
            }
            else if (seatNo == "600")
            {
                index = 6;
            }
            else if (seatNo == "700")
            {
                index = 7;
            }
            else if (seatNo == "800")
            {
                index = 8;
            }
            else if (seatNo == "900")
            {
                index = 9;
            }
            UISetup bttn = GameController.Instance.notResBtns[index].GetComponent<UISetup>();
            bttn.clear();
        }
    }

    private void OnUndo(string seatNo,int chip)
    {
        // Three-character seats are triple seats inside tabbed panels; all other lengths are
        // single or group buttons found by name.
        int seatLength = seatNo.Length;
        if (seatLength == 3)
        {
            string compareRange_a = Convert.ToString(Math.Floor(Convert.ToInt32(seatNo) / 100f) * 100);
            // The first digit selects the tab, and the seat is found under that tab's
            // "InnerFrame/" path: "347" opens tab 3 and "InnerFrame/347".
            int selectedTabNumber = Convert.ToInt32(seatNo.Substring(0, 1));
            tripleNumberPanelSwitch tabSwitch = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
            GameObject tab = tabSwitch.GetTabById(selectedTabNumber);

            UISetup seat = tab.transform.Find("InnerFrame/" + seatNo).GetComponent<UISetup>();
            seat.OnUndo(chip);

        }
        else
        {
            // ButtonJJ is tried before GroupButtonJJ; a name with neither component is ignored.
            if (GameObject.Find(seatNo).GetComponent<ButtonJJ>())
            {
                ButtonJJ button = GameObject.Find(seatNo).GetComponent<ButtonJJ>();
                button.OnUndo(chip);
            }

            else if (GameObject.Find(seatNo).GetComponent<GroupButtonJJ>())
            {
                GroupButtonJJ button = GameObject.Find(seatNo).GetComponent<GroupButtonJJ>();
                button.OnUndo(chip);
            }
        }

    }

    private void UpdateChipsOnSeat(string seatNo, int chip)
    {
  
        // Any stake change hides last round's win label and resets the play/win background.
        EnableWinLabel(false);
        SwitchSpritePlayWin(false);
        // The seat is looked up by GameObject name, trying ButtonJJ and then GroupButtonJJ. Group
        // totals are refreshed even when neither matches.
        if (GameObject.Find(seatNo).GetComponent<ButtonJJ>())
        {
            ButtonJJ button = GameObject.Find(seatNo).GetComponent<ButtonJJ>();
            button.valueUpdates(chip, false);
        }

        else if (GameObject.Find(seatNo).GetComponent<GroupButtonJJ>())
        {
            GroupButtonJJ button = GameObject.Find(seatNo).GetComponent<GroupButtonJJ>();
            button.valueUpdates(chip, false);
        }
        UpdateTotalBalanceGroup();
    }



    bool isGroupKey(string key)
    {
        bool output = false;
        // Exactly these seven keys count as group stakes; SendDoubleRequest uses this to pick the
        // dictionary the doubled value goes into.
        if (key == "AK" || key == "AQ" || key == "AJ" || key == "AH" || key == "AD" || key == "AC" || key == "AS")
        {
            output = true;
        }
        else
        {
            output = false;
        }
        return output;
    }


    private void UpdateSpinHistory(List<SpinHistory> spinHistory)
    {
        // Replaces the stored history, keyed by list position from 0, without showing it;
        // ShowSpinHistory displays it later.
        spinHistoryDict.Clear();
        int count = 0;
        foreach (SpinHistory sh in spinHistory)
        {

            spinHistoryDict.Add(count, sh);
            count++;
        }
    }


    private string gameID()
    {
        return "JJ";
    }

    public void ShowSpinHistory() {
        string luckyNo = string.Empty;
    // Each entry goes into the gamePlayHis slot with the same index, so the history must not be
    // longer than gamePlayHis.
    foreach (KeyValuePair<int, SpinHistory> entry in spinHistoryDict)
    {
      luckyNo = entry.Value.luckyNo;
      int bonus = entry.Value.bonusSpin;
      UpdateGamePlayHistory(entry.Key, luckyNo, bonus);
    }
  }


    public void StartWheelRotation(string luckyNo, int totalWon, int singleW, int doubleW, int tripleW)
    {
        // Pending wheel tweens are cancelled first so a new spin does not run alongside an old
        // one.
        wheel.GetComponent<WheelJJ>().CancelTweens();
        string digit;
        digit = luckyNo.Substring(0, 1);
        Debug.Log("c1:" + digit);
        int outerSegment = int.Parse(digit);
        
        digit = luckyNo.Substring(1, 1);
        int midSegment = int.Parse(digit);

        AudioManager.Instance.wheelSpinSound.Play();
        UpdateResult(string.Empty);
        
        // The outer wheel uses the first digit mod 3 (0, 3, 6, 9 go to 0; 1, 4, 7 to 1; 2, 5, 8 to
        // 2). The switch below maps the second digit mod 4. For "47" the segments are 1 and 3.
        switch (outerSegment)
        {
            case 0:
            case 3:
            case 6:
            case 9:
                outerSegment = 0;
                break;

            case 1:
            case 4:
            case 7:
                outerSegment = 1;
                break;

            case 2:
            case 5:
            case 8:
                outerSegment = 2;
                break;

        }

        switch (midSegment)
        {
            case 0:
            case 4:
            case 8:
                midSegment = 0;
                break;

            case 1:
            case 5:
            case 9:
                midSegment = 1;
                break;

            case 2:
            case 6:
                midSegment = 2;
                break;

            case 3:
            case 7:
                midSegment = 3;
                break;

        }

        // The raw digits are still passed as drawnDigit, while rotation uses the reduced segment
        // numbers.
        spinScriptCS0.drawnDigit = int.Parse(luckyNo.Substring(0, 1));
        spinScriptCS1.drawnDigit = int.Parse(luckyNo.Substring(1, 1));
        spinScriptCS0.startRotation(outerSegment.ToString(), 1);
        spinScriptCS1.startRotation(midSegment.ToString(), 2);
        wheel.GetComponent<WheelJJ>().StartCenterWheelRotation("2xAnim");
        // mid and inner are empty here, so Highlight works with luckyNo alone.
        StartCoroutine(Highlight(luckyNo, string.Empty, string.Empty, totalWon, singleW, doubleW, tripleW));
    }

  /// <summary>
  /// From the start of the spin: at 5 s the highlight appears; at 6 s the power mode scales; at 8 s
  /// both the result cards (delayed 3 s by ShowResultCards) and the winning button show; the win
  /// dialog opens 3 s after that. Coins are thrown when totalWon is 900 or more. History is
  /// refreshed last so the new result never shows before the wheel stops.
  /// </summary>
  IEnumerator Highlight(string luckyNo,string mid,string inner, int totalWon, int singleWin, int doubleWin, int tripleWin)
  {
      yield return new WaitForSeconds(5f);
    highlight.SetActive(true);
    // ShowResultCards waits 3 seconds itself, so the cards appear 8 seconds into the spin,
    // together with the winning button.
    ShowResultTxt(luckyNo + mid);
    yield return new WaitForSeconds(1f);
    ScalePowerModeOnSpin();
    if (totalWon > 0) {
      SwitchSpritePlayWin(true);
    }
    yield return new WaitForSeconds(2f);
    highlight.GetComponent<HighLightJJ>().frame.SetActive(true);
    highlight.GetComponent<HighLightJJ>().PlayHighlightAnim();
    if (totalWon > 0) {
      highlight.GetComponent<HighLightJJ>().HighLightBG.SetActive(true);
    }
    // This also schedules the win dialog for positive wins.
    HighlightWonNumber(luckyNo + mid + inner, totalWon, singleWin, doubleWin, tripleWin);
    wheel.GetComponent<WheelJJ>().StopCenterWheelRotation("wheelinneranimationidle");
    // Coins are thrown only when the total win is at least 900.
    if (totalWon >= 900)
    {
      wheel.GetComponent<WheelJJ>().ThrowCoins();
    }
    EnableWinLabel(true);
    ShowPowerModeAfterSpin();
    ShowSpinHistory();
  }

  void ShowResultTxt(String number)
  {
    // Runs as a separate coroutine so the caller's timing is not held up by the card delay.
    StartCoroutine(ShowResultCards(number));
  }

  IEnumerator ShowResultCards(string number)
  {
    yield return new WaitForSeconds(3f);
    UpdateResult(number);
  }
  
	IEnumerator RevealResult()
	{
    // WaitForSecondsRealtime ignores Time.timeScale, so the reveal comes after 8 real seconds.
    yield return new WaitForSecondsRealtime(8f);
    AudioManager.Instance.wheelSpinSound.Stop();
		LeanTween.cancel(Result.gameObject);
		// The scale is set to 0 instantly, and in that tween's completion Result is shown and
		// scaled up to full size over 0.3 seconds.
		LeanTween.scale(Result.gameObject, new Vector3(0, 0, 0), 0).setOnComplete(() => {
		Result.gameObject.SetActive(true);
		LeanTween.scale(Result.gameObject, new Vector3(1f, 1f, 1f), 0.3f);
		});

			UpdateBalance(GameController.Instance.balance);

		UpdateInPlayChips(inPlay);
	}

	public void ClearHistory()
  {
    // Slots 0 to 9 are passed empty data. The shared gameHistoryList and the local history are
    // then emptied.
    for (int i = 0; i < 10; i++)
    {
      UpdateGamePlayHistory(i, string.Empty, 1);
    }
    GameController.Instance.gameHistoryList.Clear();
    spinHistoryDict.Clear();
  }

    public void StopGame()
  {
    AudioManager.Instance.Mute(true);
    // STOP_COUNTDOWN makes StartCountdown leave its loop at the next check.
    this.gameState = GameState.STOP_COUNTDOWN;
  }



    public void Reset()
    {
        // Only curChip goes back to the first chip; chip selection flags and chipHighlight are not
        // moved.
        this.curChip = selectedChip[0].GetComponent<HoverButton>().chips;
    }

    //Disable the Play Buttons
    public void DisablePlay(bool disable)
    {
        // Both static button lists are walked, so every registered single and group button gets
        // the same play state.
        foreach (ButtonJJ bttn in betButtons)
        {
            bttn.clearPlay(disable);
        }

        foreach (GroupButtonJJ bttn in grpBetButtons)
        {
            bttn.clearPlay(disable);
        }
    }

    //After Undo Function Call
    public void ClrAction()
    {
        int totalChips = 0;
        foreach (ButtonJJ bttn in betButtons)
        {
                bttn.clear();
            if (seatBetDict.ContainsKey(bttn.seat))
            {
                totalChips += seatBetDict[bttn.seat];
            }
        }

        foreach (GroupButtonJJ bttn in grpBetButtons)
        {
                bttn.clear();
            if (seatBetDict.ContainsKey(bttn.seat))
            {
                totalChips += seatBetDict[bttn.seat];
            }
        }

        // Clear and double stay disabled while nothing is staked. After Clear has emptied the
        // dictionaries the total is always 0 here.
        if (totalChips <= 0)
        {
            this.EnablePlayButton(ButtonType.CLEAR, false);
            this.EnablePlayButton(ButtonType.DOUBLE, false);
        }

        // Repeat is offered only when a previous round's stakes exist; Info is re-enabled every
        // time.
        if (previousBet.Count > 0 || previousGroupBet.Count > 0)
        {
            EnablePlayButton(ButtonType.REPEAT, true);
        }
        else
        {
            EnablePlayButton(ButtonType.REPEAT, false);
        }

        this.EnablePlayButton(ButtonType.INFO, true);
    }

    public void ClearGame()
  {
    // Resets history, current stakes and the chip amount together.
    ClearHistory();
    Clear();
    Reset();
  }

  public void GameHistoryItemClicked(string a)
  {

  }

  public void ShowPowerModeBeforeSpin()
  {
    wheel.GetComponent<WheelJJ>().ShowPowerModeBeforeSpin(powerSpinValue, powerSpinMode);
  }

  public void ShowPowerModeAfterSpin()
  {
    wheel.GetComponent<WheelJJ>().ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);
  }

  public void ShowPowerModeOnReset()
  {
    wheel.GetComponent<WheelJJ>().ShowPowerModeOnReset(powerSpinValue, powerSpinMode);
  }

  public void ScalePowerModeOnSpin()
  {
    wheel.GetComponent<WheelJJ>().ScalePowerModeOnSpin(powerSpinValue,powerSpinMode);
  }

    ///<summary>
    /// Update Balance adjust point request from server.
    /// </summary>
    /// <param name="data">balance points</param>
    public void UpdateAdjustPointResponse(int data)
    {
        // With enough balance, the amount is simply deducted.
        if (GameController.Instance.balance >= data)
        {
            GameController.Instance.balance -= data;
        }
        else if (GameController.Instance.balance < data && GameController.Instance.balance + inPlay >= data)
        {
            UIManager.Instance.ShowAlertDialog("Insufficient Balance..\nContact admin.");
            SendClearRequest();
            GameController.Instance.balance -= data;
        }
        UpdateBalance(GameController.Instance.balance);
        Debug.Log(data);
        UpdateStatusMsg("Rs." + data + " has been deducted from your balance.");
    }

    ///<summary>
    /// Update Balance transfer point request from server.
    /// </summary>
    /// <param name="data">balance points</param>
    public void UpdateTransferPointResponse(int data)
    {
        // Transfers only add to the balance; inPlay is unaffected.
        GameController.Instance.balance += data;
        UpdateBalance(GameController.Instance.balance);
        Debug.Log(data);
        UpdateStatusMsg("Rs." + data + " has been added to your balance.");
    }


    /// <summary>
    /// Update the In the game scene with all requested data from server.
    /// </summary>
    /// <param name="balance">User balance</param>
    /// <param name="inplay">User InPlay balance</param>
    /// <param name="roomID">Table ID</param>
    /// <param name="gameTime">Game time remaining</param>
    /// <param name="rules">Rules</param>
    /// <param name="singleBetLimit">Single bet limit</param>
    /// <param name="doubleBetLimit">Double bet Limit</param>
    /// <param name="tripleBetLimit">Triple bet Limit</param>
    /// <param name="powerSpinM">power spin mode</param>
    /// <param name="powerSpinV">power spin value</param>
    /// <param name="spinHistory">spin history</param>
    /// <param name="gameStarted">game status</param>

    public void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules,
        int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinM, int powerSpinV,
        List<SpinHistory> spinHistory, bool gameStarted)
    {
        powerSpinMode = powerSpinM;
        powerSpinValue = powerSpinV;
        // Joining or rejoining starts with no current or previous stakes and the server's
        // remaining time.
        this.seatBetDict.Clear();
        this.groupBetDict.Clear();
        this.previousBet.Clear();
        this.previousGroupBet.Clear();
        this.gameTime = gameTime;
        spinHistoryDict.Clear();
        int count = 0;
        foreach (SpinHistory sh in spinHistory)
        {

            string luckyNo = sh.luckyNo;
            spinHistoryDict.Add(count, sh);
            // Only the first history entry, the most recent, sets the wheels instantly to its two
            // digits so they show the last result without spinning.
            if (count == 0)
            {
                int outerDigit = Convert.ToInt32(luckyNo.Substring(0,1));
                    int midDigit = Convert.ToInt32(luckyNo.Substring(1, 1));
                spinScriptCS0.drawnDigit = outerDigit;
                    spinScriptCS1.drawnDigit = midDigit;
                    spinScriptCS0.startRotationImmediate(luckyNo.Substring(0, 1), 1);
                    spinScriptCS1.startRotationImmediate(luckyNo.Substring(1, 1), 2);
            }
            count++;
        }
        ShowSpinHistory();


        // The local inPlay is zeroed while the label shows the server's inplay value.
        this.inPlay = 0;
        // With 5 seconds or less left, betting is already closed, so the UI is locked at once. The
        // countdown will not reach exactly 5 and would not lock it.
        if (gameTime <= 5)
        {
            this.gameState = GameState.STOP_BETTING;
            DisableUI();
        }
        else
        {
            this.gameState = GameState.COUNTDOWN;
        }


        UpdateBalance(balance);
        UpdateRoomID(roomID);
        UpdateTimer(gameTime);
        this.UpdateInPlayChips(inplay);
        this.UpdateMsg();
        Debug.Log("powerSpinMode: " + powerSpinMode);
        Debug.Log("powerSpinValue: " + powerSpinValue);
        // Power mode is shown before restarting the countdown, and RestartCountdown makes sure
        // only one countdown runs.
        ShowPowerModeBeforeSpin();
        RestartCountdown();
    }

    /// <summary>
    /// Update the Game with Lucky Number and Power Spin Status.
    /// </summary>
    /// <param name="luckyNumber">Win Number</param>
    /// <param name="hasWin">Flag for Won </param>
    /// <param name="winAmount">Total Won Points</param>
    /// <param name="TWA">Section wise Amount</param>
    /// <param name="spinHistory">Spin History</param>
    /// <param name="bal">Total Balance</param>
    /// <param name="gID">GID</param>
    /// <param name="powerSpinM">Power Spin Status</param>
    /// <param name="powerSpinV">Power Spin Value</param>
    public void UpdateLuckyResponse(string luckyNumber,bool hasWin, int winAmount, TotalWinAmount TWA,
      List<SpinHistory> spinHistory,int bal, string gID,
        bool powerSpinM,int powerSpinV)
    {
        powerSpinMode = powerSpinM;
        powerSpinValue = powerSpinV;
        // The new history is stored now but only displayed at the end of Highlight, after the
        // wheel stops.
        UpdateSpinHistory(spinHistory);
        // WaitForGameOver holds the spin until the countdown reaches 0.
        StartCoroutine(WaitForGameOver(luckyNumber,winAmount,TWA.singleWin,TWA.doubleWin,TWA.tripleWin,hasWin, bal));
    }

    public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
    {
        
    }

    public void UpdateBettingResponse(ISFSObject dt , int bal , int betInplay)
    {
        // Server values overwrite the local balance and in-play labels.
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
    }

    public void UpdateDoubleResponse(int bal , int betInplay , ISFSArray seatsChipsDoubeArr)
    {
        if (seatsChipsDoubeArr != null && seatsChipsDoubeArr.Count > 0)
        {
            // Each element holds one key, which is the seat name, mapped to its new stake. Remove
            // followed by Add replaces the entry, where Add alone would throw on an existing key.
            foreach (SFSObject d in seatsChipsDoubeArr)
            {
                string[] keys = d.GetKeys();
                string seat = keys[0];
                int chips = d.GetInt(seat);
                UpdateChipsOnSeat(seat, chips);
                seatBetDict.Remove(seat);
                seatBetDict.Add(seat, chips);
            }
           
        }
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
    }

    public void UpdateClearResponse(int bal , int betInplay)
    {
        UpdateInPlayChips(betInplay);
        UpdateBalance(bal);
        // Server amounts are shown first, then local stakes and buttons are cleared.
        Clear();
    }

    public void UpdateStopResponse(string cmd, SFSObject obj)
    {
       
    }

    public void UpdateBonusResponse(bool powerMode, int powerValue)
    {
        
    }

    public void UpdateResetResponse(string roomID, int gameTime)
    {
        this.inPlay = 0;
        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
        this.inPlay = 0;
        // The previous dictionaries are emptied and refilled from the stakes just ended, so Repeat
        // replays exactly the last round.
        previousBet.Clear();
        previousGroupBet.Clear();
        if (this.FirstGame)
        {
            this.FirstGame = false;
        }
        if(seatBetDict.Count > 0)
        {
            foreach (KeyValuePair<string, int> entry in this.seatBetDict)
            {
                previousBet.Add(entry.Key, entry.Value);
            }
        }
        if (groupBetDict.Count > 0)
        {
            foreach (KeyValuePair<string, int> entry in this.groupBetDict)
            {
                previousGroupBet.Add(entry.Key, entry.Value);
            }
        }
        // The new round opens in COUNTDOWN before ClrAction runs, and ClrAction enables Repeat
        // when the snapshot is not empty.
        this.gameState = GameState.COUNTDOWN;
        UpdateMsg();
        ShowPowerModeOnReset();
        ClrAction();
        UpdateRoomID(roomID);
        this.gameTime = gameTime;
        UpdateTimer(gameTime);
        GameController.Instance.lagProcessed = false;
        // seatBetDict is cleared here. groupBetDict is emptied by the SendClearRequest at the end,
        // which works because the state is already COUNTDOWN, and it refunds nothing since inPlay
        // was zeroed.
        this.seatBetDict.Clear();
        CloseWinDialog();
        this.UpdateInPlayChips(inPlay);
        // The countdown restarts only after gameTime holds the new round's time.
        RestartCountdown();
        SendClearRequest();
    }

    public void UpdateHistoryResponse(string cmd, SFSObject obj)
    {
        
    }

    public void UpdateBetSavedResponse(string cmd, SFSObject obj)
    {
        
    }

    public void UpdateClaimTicketResponse(string cmd, SFSObject obj)
    {
        
    }

    public void UpdateAutoClaimResponse(string cmd, SFSObject obj)
    {
        
    }

    public void UpdateClaimTodayTicketResponse(string cmd, SFSObject obj)
    {
        
    }

    public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
    {
        
    }

    public void UpdateDeleteResponse(string cmd, SFSObject obj)
    {
       
    }

    public void UpdateRebetResponse(ISFSArray seatsChipsArr , int bal , int betInplay)
    {
        if (seatsChipsArr != null && seatsChipsArr.Count > 0)
        {
            foreach (SFSObject d in seatsChipsArr)
            {
                // The server's list replaces the local stake for each seat it names.
                string seat = d.GetText("seat");
                int chips = d.GetInt("bet");
                UpdateChipsOnSeat(seat, chips);
                seatBetDict.Remove(seat);
                seatBetDict.Add(seat, chips);
            }
        }
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
    }

    public void UpdateClrSbResponse(int bal ,string seatNo ,int lastBet,int betInplay)
    {
        // A remaining lastBet of 0 or less means the seat is empty: its selection UI is reverted
        // and its key removed.
        if (lastBet <= 0)
            revertUISelectionSystem(seatNo);
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
        if(seatBetDict.ContainsKey(seatNo) && lastBet <= 0)
        {
            seatBetDict.Remove(seatNo);
        }
        // A positive value becomes the seat's stake, and OnUndo updates its display.
        if (lastBet > 0)
        {
            seatBetDict.Remove(seatNo);
            seatBetDict.Add(seatNo,lastBet);
            OnUndo(seatNo, lastBet);
        }
    }


    public void UpdateBetArrResponse(ISFSArray bets,int betInplay,int bal)
    {
        if (bets != null && bets.Count > 0)
        {

            foreach (SFSObject d in bets)
            {
                // Each returned seat's stake is replaced with the server's amount.
                int chip = d.GetInt("bet");
                string seat = d.GetText("seat");
                UpdateChipsOnSeat(seat, chip);
                seatBetDict.Remove(seat);
                seatBetDict.Add(seat, chip);
            }
        }
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
    }

    public void UpdateClrMbResponse(ISFSArray undobets,int bal ,int betInplay)
    {
        if (undobets != null && undobets.Count > 0)
        {
            foreach (SFSObject d in undobets)
            {
                int chip = d.GetInt("bet");
                string seat = d.GetText("seat");
                UpdateChipsOnSeat(seat, chip);
                seatBetDict.Remove(seat);
                // A seat returned with 0 is dropped, not stored as 0, so an empty dictionary means
                // nothing is staked and Clear and Double are then disabled.
                if(chip > 0)
                {
                    seatBetDict.Add(seat, chip);
                }
            }
        }
        Debug.Log("OnExtensionResponse : clrmb Ack..... " + betInplay);
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
        if (seatBetDict.Count <= 0)
        {
            this.EnablePlayButton(ButtonType.CLEAR, false);
            this.EnablePlayButton(ButtonType.DOUBLE, false);
        }
    }

    public void UpdateRandomBetResponse(ISFSArray randomBets,int bal, int betInplay)
    {
        if (randomBets != null && randomBets.Count > 0)
        {
            foreach (SFSObject d in randomBets)
            {
                // The server's random bets replace the local stakes on those seats.
                int chip = d.GetInt("bet");
                string seat = d.GetText("seat");
                UpdateChipsOnSeat(seat, chip);
                seatBetDict.Remove(seat);
                seatBetDict.Add(seat, chip);
            }
        }
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
    }

    public void UpdatePaySlipResponse(string cmd, SFSObject obj)
    {
        
    }

    public void UpdateBetResponse(int bal,int betInplay)
    {
    }

    public void UpdateStopBettingResponse()
    {
        // Betting is locked with the blocker only, without the status message, and then every
        // stake is sent in one request.
        DisableUI(false);
        SendAllBetRequest();
    }

    public void UpdateBetNotSavedResponse(int bal)
    {
        // The server's balance is shown, and the local bets are cleared, with inPlay refunded only
        // if the round is still in COUNTDOWN.
        UpdateBalance(bal);
        UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
        SendClearRequest();
    }

    /// <summary>
    /// These lists are static, so every instance of this class shares them; DisableInputFields,
    /// DisablePlay and ClrAction walk them, and other code fills them.
    /// </summary>
    public static List<ButtonJJ> betButtons = new List<ButtonJJ>();
    public static List<GroupButtonJJ> grpBetButtons = new List<GroupButtonJJ>();
    
}
