/*
 * Runs one table of a number-wheel betting game in Unity. It keeps the player's stake per seat in
 * seatBetDict, moves chips between GameController's balance and the inPlay total as bets are
 * placed, doubled, repeated or cleared, and draws each seat's chips through Button_STW controls.
 * Server messages arrive through the Update...Response methods: UpdateInitResponse and
 * UpdateResetResponse set the round time and state and restart the one-second countdown coroutine,
 * which switches COUNTDOWN to STOP_BETTING at five seconds. UpdateStopBettingResponse sends every
 * stake in one "bet" request, and UpdateLuckyResponse waits for the timer to reach zero before the
 * wheel spins, the winning number is highlighted and any win is shown. Most bet actions act only
 * while gameState is COUNTDOWN, and a seat name of one, two or three characters selects the
 * single, double or triple stake limit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Aptitude;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameSpin : MonoBehaviour, GameCentre
{
    /// <summary>
    /// Static, so every GameSpin shares this list; DisableInputFields and ClrAction walk it to
    /// reach every bet button at once.
    /// </summary>
    public static List<Button_STW> betButtons = new List<Button_STW>();
    /// <summary>
    /// Gates the bet methods, which act only in COUNTDOWN, and the keyboard mapping in Update;
    /// StartCountdown moves it on as the timer falls and StopGame ends it.
    /// </summary>
    private GameState gameState;
    /// <summary>
    /// Seconds left in the round. UpdateInitResponse and UpdateResetResponse set it,
    /// UpdateGameTimer lowers it and keeps it at zero or above, and WaitForGameOver polls it for
    /// zero.
    /// </summary>
    private int gameTime;
    /// <summary>
    /// Handle to the running countdown coroutine, kept so RestartCountdown can stop it before
    /// starting another.
    /// </summary>
    private IEnumerator countdown;
    /// <summary>
    /// Guards the read-modify-write of gameTime in UpdateGameTimer.
    /// </summary>
    private readonly object lock_ = new object();
    public GameObject singleBetSlotPrefab;
    public GameObject betSlotInfoLayer;
    public GameObject singleBetContainer;
    public Button clearBtn;
    public Button rebetBtn;
    public Button infoBtn;
    public Button doubleUpBtn;
    public Button oddsBtn;
    public Button evensBtn;
    public Sprite btnEnabled;
    public GameObject wheel;
    public Text winTxt;
    public GameObject highlight;
    public Text txtInPlay;
    public Text txtTimer;
    public Text txtMsg;
    public Text txtRoomID;
    public InstructionPanel InstructionPanel;
    public Image ButtonBlocker;
    public Text Result;
    public GameObject[] gamePlayHis;
    public Color[] scoreCardColors;
    public GameObject[] selectedChip;
    public GameObject chipHighLight;
    public Sprite[] chipImage;
    /// <summary>
    /// Set in Init to the wheel's "innerWheel" child; spinScriptCS3 is the SpinWheelnew on that
    /// same object and receives the drawn digit.
    /// </summary>
    [HideInInspector] public GameObject spinWheelCtrl3;
    [HideInInspector] public SpinWheelnew spinScriptCS3;
    public GameObject infoPanel;
    public GameObject winDialogPrefab;
    public Text balance;
    public Image loadingBar;
    public Text currentDateT;
    public Text gameVersion;

	[HideInInspector]
    public int curChip { get; set; }
    /// <summary>
    /// Chips staked this round, kept in step with GameController.Instance.balance: each local
    /// deduction from the balance is added here and each refund is taken off here.
    /// </summary>
    public int inPlay { get; set; }
    /// <summary>
    /// Reads and writes gameTime directly, outside the lock used by UpdateGameTimer.
    /// </summary>
    public int gameTimeR {
	 	get {
			return gameTime;
		}
		set {
			gameTime = value;
		}
	}

    /// <summary>
    /// These two values are passed to every WheelSTW power-mode call; UpdateInitResponse and
    /// UpdateLuckyResponse overwrite them from the server.
    /// </summary>
    public bool powerSpinMode {get;set;}
    public int powerSpinValue {get;set;}

    /// <summary>
    /// Picks which hundred entries of section3Slots a section-3 random bet draws from, e.g. 2
    /// covers indexes 200 to 299.
    /// </summary>
    private int tripleBetTabIndex;
    /// <summary>
    /// Seat name to the total chips on that seat this round. The key length decides which bet limit
    /// applies, and SendAllBetRequest sends this dictionary to the server.
    /// </summary>
    public Dictionary<string, int> seatBetDict { get; set; }
    /// <summary>
    /// Copy of the last round's stakes with at least one bet. UpdateResetResponse fills it, and
    /// SendRebetRequest places it again.
    /// </summary>
    public Dictionary<string, int> previousBet { get; set; }
    /// <summary>
    /// Keyed by position in the server's history list; ShowSpinHistory uses that key as the index
    /// into gamePlayHis.
    /// </summary>
    private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();
    public GameObject winDialog { get; set; }
    /// <summary>
    /// Single-bet win of the current spin. HighlightWonNumber sets it, and Highlight and
    /// ShowWinDialog read it afterwards.
    /// </summary>
    public int singleBetWinChips { get; set; }

    /// <summary>
    /// Hides the instruction panel and version label at start; the version text is still written so
    /// the label only needs to be activated to show it.
    /// </summary>
    void Start()
    {
        InstructionPanel.gameObject.SetActive(false);

        gameVersion.gameObject.SetActive(false);
        UpdateGameVersion();
    }

    void UpdateGameVersion()
    {
        gameVersion.text = "V " + Application.version;
    }

    /// <summary>
    /// Keyboard shortcuts work only with the keyboard input type, only while something is selected,
    /// and only during COUNTDOWN.
    /// </summary>
    void Update()
    {
        if (UIManager.Instance.inputType == InputType.KEYBOARD)
        {
            if (EventSystem.current.currentSelectedGameObject != null)
            {
                // Any selection other than an InputField switches off the input field on every bet
                // button; with nothing selected the else branch does the same.
                if (!EventSystem.current.currentSelectedGameObject.gameObject.GetComponent<InputField>())
                {
                    DisableInputFields();
                }

                // Arrow and letter shortcuts act only while betting is open, so they stop at five
                // seconds left and stay off until the next reset.
                if (gameState == GameState.COUNTDOWN)
                {
                    UpdateKeyMapping();
                }
            }
            else
            {
                DisableInputFields();
            }
        }

        // Day-month-year followed by 12-hour time with an AM/PM marker, rebuilt every frame from
        // the local clock.
        currentDateT.text = DateTime.Now.ToString("dd-MM-yyyy") + " " + DateTime.Now.ToString("hh:mm:ss tt");
    }

    /// <summary>
    /// Each key uses GetKeyUp, so it fires once per release, and the else-if chain handles at most
    /// one key per frame. The currently selected object must carry a Selectable for the arrow keys.
    /// </summary>
    private void UpdateKeyMapping()
    {
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            // Unity's navigation finds the neighbour; numberSelection runs only when that
            // neighbour is a Button_STW, so moving onto other controls does nothing here.
            Selectable previousSelectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnLeft();
            if (previousSelectable != null)
            {
                if (previousSelectable.GetComponent<Button_STW>())
                {
                    previousSelectable.GetComponent<Button_STW>().numberSelection();
                }
            }
        }
        else if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            Selectable nextSelectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnRight();
            if (nextSelectable != null)
            {
                if (nextSelectable.GetComponent<Button_STW>())
                {
                    nextSelectable.GetComponent<Button_STW>().numberSelection();
                }
            }
        }
        else if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            Selectable upSelectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp();
            
            if (upSelectable != null)
            {
                if (upSelectable.GetComponent<Button_STW>())
                {
                    upSelectable.GetComponent<Button_STW>().numberSelection();
                }
            }
        }
        else if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            Selectable downSelectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
            if (downSelectable != null)
            {
                if (downSelectable.GetComponent<Button_STW>())
                {
                    downSelectable.GetComponent<Button_STW>().numberSelection();
                }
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
            if (infoPanel.activeSelf == true)
            {
                infoPanel.SetActive(false);
            }
            else
            {
                Quit();
            }
        }
    }

    void Quit()
    {
        UIManager.Instance.header.GetComponent<Header>().CloseTripleChance();
    }

    /// <summary>
    /// Creates fresh bet dictionaries, rebuilds the single-number slots and wires each button to a
    /// sound plus its handler. The first chip is marked selected and becomes curChip, the wheel
    /// script is located, and the win dialog is hidden and re-parented.
    /// </summary>
    public void Init(string gid)
    {
        seatBetDict = new Dictionary<string, int>();
        previousBet = new Dictionary<string, int>();

        InitSingleBetContainer();

        infoPanel.SetActive(false);
        // AddListener appends, so each call to Init adds another listener to each of these
        // buttons.
        clearBtn.onClick.AddListener(()=>{AudioManager.Instance.PlayMusic(Music.UNDO); ClearBtnPressed();});
        rebetBtn.onClick.AddListener(()=>{AudioManager.Instance.PlayMusic(Music.BUTTON); RepeatBtnPressed();});
        doubleUpBtn.onClick.AddListener(()=>{AudioManager.Instance.PlayMusic(Music.BUTTON); DoubleBtnPressed();});
        infoBtn.onClick.AddListener(()=>{AudioManager.Instance.PlayMusic(Music.BUTTON); InfoBtnPressed();});
        oddsBtn.onClick.AddListener(()=>{AudioManager.Instance.PlayMusic(Music.BUTTON); OddsPressed();});
        evensBtn.onClick.AddListener(()=>{AudioManager.Instance.PlayMusic(Music.BUTTON); EvensPressed();});

        // Clear, repeat and double start disabled; EnablePlayButton and ClrAction turn them on
        // once there are stakes or a previous round to repeat.
        clearBtn.interactable = false;
        rebetBtn.interactable = false;
        doubleUpBtn.interactable = false;

        highlight.SetActive(false);
        selectedChip[0].GetComponent<HoverButton>().selected = true;
        EnableWinLabel(false);

        ResetHighlight();
        curChip = selectedChip[0].GetComponent<HoverButton>().chips;

        spinWheelCtrl3 = wheel.transform.Find("innerWheel").gameObject;
        spinScriptCS3 = (SpinWheelnew)spinWheelCtrl3.GetComponent(typeof(SpinWheelnew));

        // The object referenced by winDialogPrefab is used itself, not a copy; it is moved under
        // betSlotInfoLayer and destroyed in OnDestroy.
        winDialog = winDialogPrefab;
        winDialog.GetComponent<WindialogSTW>().EnableDialog(false);
        winDialog.transform.SetParent(betSlotInfoLayer.transform);

		DisableInputFields();
    }

	public void DisableInputFields()
	{
        foreach (Button_STW btn in betButtons)
        {
            btn.DisableInputField();
        }
	}

    /// <summary>
    /// fillAmount runs from 0 to 1; UpdateTimer passes seconds divided by 90.
    /// </summary>
    public void UpdateTimerBar(float time)
    {
        loadingBar.fillAmount = time;
    }

    public void UpdateBalance(int data)
    {
        // The "F" format on an int gives two decimals, e.g. 1500 becomes "1500.00" with the
        // current culture's separator.
        balance.text = data.ToString("F");
        UIManager.Instance.UpdateBalance(data);
    }

    /// <summary>
    /// Wires each random-bet button to its chip count. secRandBetChips must be at least as long as
    /// randButtons.
    /// </summary>
    private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
    {
        for (int i = 0; i < randButtons.Length; i++)
        {
            // randomChip and randButton are copied into locals inside the loop body so each
            // closure keeps its own values; capturing i would give every listener the value i has
            // after the loop.
            int randomChip = secRandBetChips[i];
            Button randButton = randButtons[i];
            randButtons[i].onClick.AddListener(delegate ()
            {
                RandBet(section, randomChip, randButton);
            });
        }
    }

    /// <summary>
    /// Plays a click, then runs GenRandomBet with the number of seats to fill. A full placement
    /// shows nothing; a partial or empty one shows the not-enough-points status and alert.
    /// </summary>
    public void RandBet(int section, int randomChip, Button button)
    {
        AudioManager.Instance.PlayMusic(Music.BUTTON);
        RandomBet betResult = GenRandomBet(section, randomChip, OnError);
        bool qualified = false;
        bool partiallyQualified = false;

        switch (betResult)
        {
            case RandomBet.FULL:
                qualified = true;
                break;
            case RandomBet.PARTIAL:
                qualified = true;
                partiallyQualified = true;
                break;
            case RandomBet.NONE:
                qualified = false;
                break;
        }

        // PARTIAL also sets qualified, so the alert appears whenever fewer seats than asked could
        // be afforded. When validation threw inside GenRandomBet, OnError has already filled the
        // alert and this text replaces it.
        if (!qualified || partiallyQualified)
        {
            GameObject game = UIManager.Instance.game;
            if (game != null)
            {
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
            }
        }
    }

    /// <summary>
    /// Receives exceptions from the bet methods. The status line always reads NOT_ENOUGH_POINTS,
    /// while the alert text tells a MaxLimitReachedException apart from any other exception.
    /// </summary>
    public void OnError(Exception e)
    {
        UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
        UIManager.Instance.alertDialog.SetActive(true);

        if (e is MaxLimitReachedException)
        {
            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.MAX_LIMIT_REACHED);
        }
        else
        {
            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.NOT_ENOUGH_POINTS);
        }
    }

    /// <summary>
    /// Destroys the container's children, then creates slots 1 to 9 followed by 0. Each slot is
    /// named after its digit so HighlightWonNumber and the "BetContainer/" lookups can find it by
    /// name.
    /// </summary>
    public void InitSingleBetContainer()
    {
        foreach (Transform child in singleBetContainer.transform)
        {
            // Destroy takes effect at the end of the frame, so the old slots still exist, under
            // the same names, until then.
            GameObject.Destroy(child.gameObject);
        }

        string color = string.Empty;

        for (int i = 1; i < 10; i++)
        {
            if (i % 2 == 0)
            {
                color = color == string.Empty ? "red" : string.Empty;
            }
            var slot = GameObject.Instantiate(singleBetSlotPrefab);

            // Animator and Outline start off; Highlight switches them off again on the winning
            // slot after its effect.
            slot.GetComponent<Animator>().enabled = false;
            slot.GetComponent<Outline>().enabled = false;
	    slot.GetComponent<Button_STW>().DisableInputField();

            slot.transform.SetParent(singleBetContainer.transform);
            slot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            slot.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
            slot.transform.GetChild(0).GetComponent<Outline>().enabled = false;

            // The name is the seat key used in seatBetDict and in GameObject.Find paths.
            slot.name = i.ToString();
        }

        //zero
        var zeroSlot = GameObject.Instantiate(singleBetSlotPrefab);

        zeroSlot.transform.SetParent(singleBetContainer.transform);
        zeroSlot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        zeroSlot.GetComponent<Animator>().enabled = false;
        zeroSlot.GetComponent<Outline>().enabled = false;
	    zeroSlot.GetComponent<Button_STW>().DisableInputField();
        zeroSlot.transform.GetChild(0).GetComponent<Text>().text = 0.ToString();
        zeroSlot.transform.GetChild(0).GetComponent<Outline>().enabled = false;

        zeroSlot.name = 0.ToString();
    }

    /// <summary>
    /// GameObject.Find searches every active object in the scene by name and returns null when none
    /// matches.
    /// </summary>
    public GameObject GetSeatBySeatNo(string seatNo)
    {
        return GameObject.Find(seatNo);
    }

    /// <summary>
    /// Only singleWin, the single-bet win, is used. It is stored before Highlight reads
    /// singleBetWinChips for the coin effect. number must name a child of singleBetContainer.
    /// </summary>
    public void HighlightWonNumber(string number, int totalWin, int singleWin, int doubleWin, int tripleWin)
    {
        singleBetWinChips = 0;

        GameObject wonSeat = singleBetContainer.transform.Find(number).gameObject;

        // Only singleWin is stored; totalWin, doubleWin and tripleWin do not change anything here.
        singleBetWinChips = singleWin;
        if (singleBetWinChips > 0)
        {
            UpdateStatusMsg(Constants.YOU_WIN);
            StartCoroutine(winHighLight(singleBetWinChips));
        }
    }

    /// <summary>
    /// Waits one second before the win sound and dialog. Wins below 900 play the win effect;
    /// Highlight throws coins for 900 or more, so each win gets one of the two.
    /// </summary>
    IEnumerator winHighLight(int winChips)
    {
        yield return new WaitForSeconds(1);

        if (winChips < 900)
        {
            AudioManager.Instance.PlayEffects(Effects.WIN);
        }
        
        ShowWinDialog();
    }

    /// <summary>
    /// Only the second SetWinData field carries a value. The dialog is deactivated before its data
    /// is set; Invoke runs CloseWinDialog by name five and a half seconds later, so that method
    /// name must stay unchanged.
    /// </summary>
    public void ShowWinDialog()
    {
        winDialog.SetActive(false);
        WindialogSTW wd = winDialog.GetComponent<WindialogSTW>();
        wd.SetWinData(string.Empty, singleBetWinChips.ToString(), string.Empty, string.Empty);
        wd.EnableDialog(true);
        winDialog.GetComponent<Animator>().Play("WindialogOpen");

        Invoke("CloseWinDialog", 5.5f);
    }

    /// <summary>
    /// Looks the seat up under the tab's InnerFrame after half a second; a missing child makes Find
    /// return null and the gameObject access throw.
    /// </summary>
    IEnumerator HighlightTripleWon(GameObject panelTab, string number, bool tripleBetWon)
    {
        yield return new WaitForSeconds(.5f);

        GameObject seatObj = panelTab.transform.Find("InnerFrame").Find(number).gameObject;
    }

    public void CloseWinDialog()
    {
        winDialog.GetComponent<Animator>().Play("WindialogClose");
    }

    /// <summary>
    /// Enabling swaps in the btnEnabled sprite; disabling only clears interactable, so the sprite
    /// stays and the button's disabled tint shows. INFO never changes sprite.
    /// </summary>
    public void EnablePlayButton(ButtonType buttonType, bool enable)
    {
        switch (buttonType)
        {
            case ButtonType.CLEAR:
                if (enable)
                {
                    clearBtn.GetComponent<Image>().sprite = btnEnabled;
                }

                clearBtn.interactable = enable;
                break;
            case ButtonType.DOUBLE:
                if (enable)
                {
                    doubleUpBtn.GetComponent<Image>().sprite = btnEnabled;
                }

                doubleUpBtn.interactable = enable;
                break;
            case ButtonType.INFO:
                infoBtn.interactable = enable;
                break;
            case ButtonType.REPEAT:
                if (enable)
                {
                    rebetBtn.GetComponent<Image>().sprite = btnEnabled;
                }

                rebetBtn.interactable = enable;
                break;
            case ButtonType.ODDS:
                if (enable)
                {
                    oddsBtn.GetComponent<Image>().sprite = btnEnabled;
                }

                oddsBtn.interactable = enable;
                break;
            case ButtonType.EVENS:
                if (enable)
                {
                    evensBtn.GetComponent<Image>().sprite = btnEnabled;
                }

                evensBtn.interactable = enable;
                break;
        }
    }

    public void EnableWinLabel(bool enable)
    {

        // Hiding also clears the text, so a later EnableWinLabel(true) shows an empty label until
        // UpdateWonChips writes an amount.
        if (!enable)
        {
            winTxt.text = string.Empty;
        }

        winTxt.gameObject.SetActive(enable);
    }

    /// <summary>
    /// Writes the drawn number into history slot index and colours it with scoreCardColors[number].
    /// Text that does not parse, such as the empty string from ClearHistory, gives 0 and so colour
    /// 0.
    /// </summary>
    public void UpdateGamePlayHistory(int index, string data, int bonus)
    {
        if (gamePlayHis.Length > 0)
        {
            gamePlayHis[index].transform.GetChild(0).GetComponent<Text>().text = data;

            int val;
            int.TryParse(data, out val);

            gamePlayHis[index].GetComponent<Image>().color = scoreCardColors[val];

            // A bonus of 1 means no badge: the text sits at the bottom and child 1 is hidden. Any
            // other value lifts the text by 20 and shows powerValSprite[bonus - 1], with 0 mapped
            // to index 0, e.g. bonus 3 uses sprite 2.
            if(bonus != 1)
            {
                gamePlayHis[index].transform.GetChild(0).GetComponent<RectTransform>().offsetMin = new Vector2(0.0f, 20.0f);
                gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(true);
                gamePlayHis[index].transform.GetChild(1).GetComponent<Image>().sprite = wheel.GetComponent<WheelSTW>().powerValSprite[bonus==0?0:bonus-1];
            }
            else
            {
                gamePlayHis[index].transform.GetChild(0).GetComponent<RectTransform>().offsetMin = new Vector2(0.0f, 0.0f);
                gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same colour lookup as UpdateGamePlayHistory, but always lifts the text as if a badge were
    /// shown and leaves the badge object as it is.
    /// </summary>
    public void UpdatePowerImage(int index, string data){

        if (gamePlayHis.Length > 0)
        {
            gamePlayHis[index].transform.GetChild(0).GetComponent<RectTransform>().offsetMin = new Vector2(0.0f, 20.0f);
            gamePlayHis[index].transform.GetChild(0).GetComponent<Text>().text = data;
            int val;
            int.TryParse(data, out val);

            gamePlayHis[index].GetComponent<Image>().color = scoreCardColors[val];
        }
    }

    public void UpdatePlayForChips(string chips)
    {
        txtInPlay.text = chips;
    }

    public void UpdateWonChips(string chips)
    {
        winTxt.text = chips;
    }

    /// <summary>
    /// SendClearRequest refunds and clears only during COUNTDOWN, but the repeat button is enabled
    /// here whenever a previous round is stored.
    /// </summary>
    public void ClearBtnPressed()
    {
	    DisableInputFields();
	    SendClearRequest();

        if (previousBet.Count > 0)
        {
            EnablePlayButton(ButtonType.REPEAT, true);
        }
    }

    /// <summary>
    /// The button is disabled before the request; SendRebetRequest disables it again on success,
    /// and on failure OnError shows why.
    /// </summary>
    public void RepeatBtnPressed()
    {
        EnablePlayButton(ButtonType.REPEAT, false);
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

    /// <summary>
    /// "O" and "E" are the only names used; ValidateOEBet and SendBetArrayRequest treat any name
    /// other than "E" as odds.
    /// </summary>
    public void OddsPressed()
    {
        SendBetArrayRequest(1, true, 1, "O", OnError);
        EnablePlayButton(ButtonType.REPEAT, false);
    }

    public void EvensPressed()
    {
        SendBetArrayRequest(1, true, 1, "E", OnError);
        EnablePlayButton(ButtonType.REPEAT, false);
    }

    /// <summary>
    /// Every status message goes through here and shows the instruction panel for three seconds.
    /// </summary>
    public void UpdateStatusMsg(string msg)
    {
        txtMsg.text = msg;
        ShowInstructionpanel();
    }

    public void ShowInstructionpanel()
    {
        InstructionPanel.gameObject.SetActive(true);
        // Invoke is not cancelled by later calls, so after several quick messages the panel hides
        // three seconds after the first of them.
        Invoke("hideInstruction", 3f);
    }

    private void hideInstruction()
    {
        InstructionPanel.gameObject.SetActive(false);
        txtMsg.text = string.Empty;
    }

    void OnDestroy()
    {
        Destroy(winDialog);
    }

    /// <summary>
    /// Splits the ID in the middle and inserts "SW", the first half taking the shorter side: "1234"
    /// becomes "12SW34", "12345" becomes "12SW345", and a one-character "7" becomes "7SW".
    /// </summary>
    public void UpdateRoomID(string roomid)
    {
        if (roomid.Length >= 2)
        {
            int half = roomid.Length / 2;
            string firstHalf = roomid.Substring(0, half);
            string secondHalf = roomid.Substring(half, roomid.Length - half);
            roomid = firstHalf + "SW" + secondHalf;
        }
        else
        {
            roomid = roomid + "SW";
        }

        txtRoomID.text = roomid;
    }

    /// <summary>
    /// Shows minutes and seconds and the matching bar. For 75 seconds: 75 / 60 = 1 and 75 % 60 =
    /// 15, giving "01:15", and the bar fills 75 / 90, about 0.83. Image clamps fillAmount to 0..1,
    /// so anything over 90 shows a full bar.
    /// </summary>
    public void UpdateTimer(int sec)
    {
        if (txtTimer != null)
        {
            int minutes = (int)Mathf.Floor(sec / 60);
            int seconds = (int)Mathf.Floor((sec % 60));

            string minText = minutes.ToString("00");
            string secText = seconds.ToString("00");
            txtTimer.text = minText + ":" + secText;
            UpdateTimerBar(sec / 90f);
        }
    }

    public void UpdateInPlayChips(int inp)
    {
        if (txtInPlay != null)
        {
            txtInPlay.text = inp.ToString("F");
        }
    }

    /// <summary>
    /// Only STOP_BETTING and COUNTDOWN have a message; in any other state the blocker keeps its
    /// current setting.
    /// </summary>
    public void UpdateMsg()
    {
        switch (gameState)
        {
            case GameState.STOP_BETTING:
                UpdateStatusMsg(Constants.NO_MORE_PLAY);
                ButtonBlocker.gameObject.SetActive(true);
                break;
            case GameState.COUNTDOWN:
                UpdateStatusMsg(Constants.PLACE_YOUR_CHIPS);
                ButtonBlocker.gameObject.SetActive(false);
                AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
                break;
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
        // StopCoroutine needs the same IEnumerator that was started, which is why it is kept in
        // countdown.
        if (countdown != null)
        {
            StopCoroutine(countdown);
        }
        countdown = StartCountdown();
        StartCoroutine(countdown);
    }

    /// <summary>
    /// Each pass waits one second, then lowers gameTime and redraws. From 12: ticks 11, then 10
    /// shows the last-chance message, 5 switches to STOP_BETTING and runs DisableUI, 4 to 1 stay
    /// there, and 0 sets STOP_COUNTDOWN, which ends the loop.
    /// </summary>
    public IEnumerator StartCountdown()
    {
        // StopGame's STOP_COUNTDOWN also ends the loop, but only after the current one-second wait
        // has run its tick.
        while ((gameTime > 0) && ((gameState == GameState.COUNTDOWN) || (gameState == GameState.STOP_BETTING)))
        {
            yield return new WaitForSeconds(1f);
            UpdateGameTimer(1, false);
            UpdateTimer(gameTime);

            if (gameTime == 10)
            {
                AudioManager.Instance.PlayEffects(Effects.FINAL_CHANCE);
                UpdateStatusMsg(Constants.LAST_CHANCE);
            }
            
            // Entering at 5 seconds or less skips the ==5 branch; UpdateInitResponse covers that
            // case by calling DisableUI itself.
            if (gameTime <= 5)
            {
                gameState = GameState.STOP_BETTING;

                if (gameTime == 5)
                {
                    AudioManager.Instance.PlayEffects(Effects.NO_MORE_BET);
                    DisableUI();
                }
            }

            if (gameTime <= 0)
            {
                gameState = GameState.STOP_COUNTDOWN;
            }
        }
    }

    /// <summary>
    /// Subtracts and floors at zero, e.g. 3 - 5 gives 0, so a late tick never shows a negative
    /// time.
    /// </summary>
    public void UpdateGameTimer(int seconds, bool hide)
    {
        lock (lock_)
        {
            gameTime -= seconds;

            if (gameTime < 0)
            {
                gameTime = 0;
            }
        }
    }

    /// <summary>
    /// Throws before any state changes, so callers can update balance and seats after it returns.
    /// The new chips alone are checked against the balance; the seat's total after the bet is
    /// checked against the limit for its length.
    /// </summary>
    public void ValidateSingleBet(int bet, string seat, bool Group = false)
    {
        int requiredChipsForBet = bet;
        if (requiredChipsForBet > GameController.Instance.balance)
        {
            throw new NotEnoughCoinsException();
        }

        // Example: seat "7" already holds 40, bet is 20, singleBetLimit is 50; the total 60
        // exceeds 50 and MaxLimitReachedException is thrown. Seat names longer than three
        // characters get no limit check.
        if (seatBetDict.ContainsKey(seat))
        {
            requiredChipsForBet = requiredChipsForBet + seatBetDict[seat];
        }

        switch (seat.Length)
        {
            case 1:

                if (requiredChipsForBet > GameController.Instance.singleBetLimit)
                {
                    throw new MaxLimitReachedException();
                }
                break;

            case 2:
                if (requiredChipsForBet > GameController.Instance.doubleBetLimit)
                {
                    throw new MaxLimitReachedException();
                }
                break;

            case 3:

                if (requiredChipsForBet > GameController.Instance.tripleBetLimit)
                {
                    throw new MaxLimitReachedException();
                }
                break;
        }
    }

    /// <summary>
    /// Keeps a running sum of stakes in the dictionary's enumeration order; a seat counts as
    /// doublable while the sum stays within the balance. It throws only when no seat qualifies,
    /// which includes an empty seatBetDict.
    /// </summary>
    public void ValidateDoubleBet()
    {
        int chipsRequired = 0;
        List<string> validSeat = new List<string>();

        foreach (KeyValuePair<string, int> kv in seatBetDict)
        {
            chipsRequired += kv.Value;

            if (chipsRequired <= GameController.Instance.balance)
            {
                validSeat.Add(kv.Key);
            }
        }

        Debug.Log(chipsRequired + " chip required");

        if (validSeat.Count <= 0)
        {
            throw new NotEnoughCoinsException();
        }
    }

    void ValidateOEBet(int section, bool row, int tab, string name)
    {
        // Odds and evens each stake curChip on five seats, so five chips must be covered by the
        // balance before any limit is checked.
        int chipsRequired = (curChip * 5);
        if (chipsRequired > GameController.Instance.balance)
        {
            throw new NotEnoughCoinsException();
        }

        List<string> validSeat = new List<string>();
        validSeat.Clear();

        // Evens checks seats 0, 2, 4, 6, 8 and Odds 1, 3, 5, 7, 9, the seats that get the chip.
        for (int i = 0; i < 10; i++)
        {
            string seat = null;
            if (name == "E")
            {
                seat = i.ToString();
                if (i % 2 == 0)
                    validSeat.Add(seat);
            }
            else
            {
                seat = i.ToString();
                if (i % 2 != 0)
                    validSeat.Add(seat);
            }
        }

        // Each seat is checked against its limit with its existing stake; the first failure is
        // logged and thrown on, so nothing is placed unless all five pass.
        foreach (string seat in validSeat)
        {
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

    /// <summary>
    /// Mirrors GenRandomBet's selection to decide whether any seat can be afforded. Section 2 draws
    /// from every section2Slots entry, section 3 from one hundred of section3Slots; any other
    /// section leaves seatList null and the foreach throws.
    /// </summary>
    public void ValidateRandBet(int section, int randBetChip)
    {
        List<string> seatList = null;
        List<string> selectedSeatList = new List<string>();
        int startIndex = 0;
        int endIndex = 0;
        if (section == 2)
        {
            startIndex = 0;
            endIndex = GameController.Instance.section2Slots.Count;

            seatList = new List<string>(GameController.Instance.section2Slots);
        }
        else if (section == 3)
        {
            startIndex = tripleBetTabIndex * 100;
            endIndex = (tripleBetTabIndex + 1) * 100;

            seatList = new List<string>();
            for (int i = startIndex; i < endIndex; i++)
            {
                seatList.Add(GameController.Instance.section3Slots[i].ToString());
            }
        }

        // Stakes already on this section's seats count as available, because SendRandomBetRequest
        // refunds them before placing the new bets.
        int prevRandBets = 0;

        foreach (string seat in seatList)
        {
            if (seatBetDict.ContainsKey(seat))
            {
                prevRandBets += seatBetDict[seat];
            }
        }

        // Draws randBetChip distinct seats by removing each pick. When more picks are asked than
        // seats remain, Random.Range(0, 0) returns 0 and the index into the empty list throws.
        for (int j = 0; j < randBetChip; j++)
        {
            int randIndex = UnityEngine.Random.Range(0, seatList.Count);
            string seat = seatList[randIndex];

            selectedSeatList.Add(seat);
            seatList.Remove(seat);
        }

        int chipsRequired = 0;
        int validBetNumber = 0;

        // Which seats are drawn does not change the result, only how many picks there are. With
        // curChip 10, balance 25, prevRandBets 10 and five picks, the running totals 10, 20, 30
        // fit within 35 and 40, 50 do not, so three are valid and nothing is thrown.
        foreach (string seat in selectedSeatList)
        {
            chipsRequired += curChip;

            if (chipsRequired <= GameController.Instance.balance + prevRandBets)
            {
                validBetNumber++;
            }
        }

        if (validBetNumber <= 0)
        {
            throw new NotEnoughCoinsException();
        }
    }

    /// <summary>
    /// The previous round's total is compared with the balance plus the stakes now on the table,
    /// which SendRebetRequest gives back before placing it.
    /// </summary>
    public void ValidateRebet()
    {
        int sum = 0;
        foreach (KeyValuePair<string, int> kv in seatBetDict)
        {
            sum += kv.Value;
        }
        int rebetSum = 0;
        foreach (KeyValuePair<string, int> kv in previousBet)
        {
            rebetSum += kv.Value;
        }
        // Example: previous round 300, balance 100, table 250; 300 is not above 350, so the rebet
        // goes ahead.
        if (rebetSum > GameController.Instance.balance + sum)
        {
            throw new NotEnoughCoinsException();
        }
    }

    /// <summary>
    /// Adds one curChip to a seat. Validation runs before any change, so a rejected bet leaves
    /// balance, inPlay and the seat untouched and only reaches onError.
    /// </summary>
    public void SendBetRequest(string seat, Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {

                int chipsLastBet = curChip;
                ValidateSingleBet(chipsLastBet, seat);

                inPlay += chipsLastBet;
                GameController.Instance.balance -= chipsLastBet;

                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);

                int bet = 0;

                if (seatBetDict.ContainsKey(seat))
                {
                    bet = seatBetDict[seat];
                }

                bet += chipsLastBet;
                seatBetDict[seat] = bet;

                UpdateChipsOnSeat(seat, bet);
                
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError.Invoke(e);
            }
        }
    }

    /// <summary>
    /// Sets the seat to the absolute amount currentBet rather than adding to it. Only the
    /// difference is checked against the balance, e.g. 30 on the seat and currentBet 50 checks 20;
    /// the old 30 is refunded and 50 deducted, a net change of -20.
    /// </summary>
    public void SendBetRequest(string seat, int currentBet, Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                // ValidateSingleBet adds the existing stake back onto the difference, so the limit
                // is checked against currentBet itself. A lower currentBet makes the difference
                // negative, which passes the balance check.
                ValidateSingleBet(currentBet - (seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0), seat);

                if (seatBetDict.ContainsKey(seat))
                {                    
                    inPlay -= seatBetDict[seat];
                    GameController.Instance.balance += seatBetDict[seat];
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
                onError.Invoke(e);
            }
        }
    }

    /// <summary>
    /// Stakes curChip on each of the five odd or even seats in one action. With curChip 10 and
    /// evens, seats 0, 2, 4, 6 and 8 each gain 10, the balance falls by 50 and inPlay rises by 50,
    /// applied once after the loop.
    /// </summary>
    public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                int totalRequiredChips = 0;
                string seat = null;
                int bet = curChip;

                ValidateOEBet(section, row, tab, name);

                for (int i = 0; i < 10; i++)
                {    
                    seat = null;
                    if (name == "E")
                    {
                        if (i % 2 == 0)
                        {
                            seat = i.ToString();
                            bet = curChip;

                            if (seatBetDict.ContainsKey(seat))
                            {
                                bet += seatBetDict[seat];
                            }

                            UpdateChipsOnSeat(seat, bet);
                            seatBetDict[seat] = bet;
                            totalRequiredChips += curChip;
                        }
                    }
                    else
                    {
                        if (i % 2 != 0)
                        {
                            seat = i.ToString();
                            bet = curChip;

                            if (seatBetDict.ContainsKey(seat))
                            {
                                bet += seatBetDict[seat];
                            }
                            
                            UpdateChipsOnSeat(seat, bet);
                            seatBetDict[seat] = bet;

                            totalRequiredChips += curChip;
                        }
                    }
                }
                GameController.Instance.balance -= totalRequiredChips;
                inPlay += totalRequiredChips;

                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError.Invoke(e);
            }
        }
    }

    /// <summary>
    /// Sends the whole table as one "bet" extension request: every seatBetDict entry becomes a
    /// {seat, bet} object in the "bets" array, and an empty table sends an empty array.
    /// UpdateStopBettingResponse calls it when betting closes.
    /// </summary>
    public void SendAllBetRequest()
    {
        ISFSArray betsArray = new  SFSArray();

        foreach (KeyValuePair<string, int> kv in seatBetDict)
        {
            ISFSObject seatChips = new SFSObject();
            seatChips.PutText("seat", kv.Key);
            seatChips.PutInt("bet", kv.Value);

            betsArray.AddSFSObject(seatChips);
        }

        ISFSObject dataObj = new SFSObject();
        dataObj.PutSFSArray("bets", betsArray);
        dataObj.PutUtfString("cmd", "bet");

        SFSConnect.Instance.SendExtensionRequest("bet", dataObj);
    }

    /// <summary>
    /// Refunds everything in play to the balance and empties the table, only during COUNTDOWN.
    /// Clear runs last, so ClrAction sees an empty seatBetDict and turns off the clear and double
    /// buttons.
    /// </summary>
    public void SendClearRequest()
    {
        if (gameState == GameState.COUNTDOWN)
        {
            ISFSObject dataObj = new SFSObject();
            dataObj.PutUtfString("cmd", "clear");

            GameController.Instance.balance += inPlay;

            inPlay = 0;
            UpdateInPlayChips(inPlay);

            UpdateBalance(GameController.Instance.balance);

            Clear();
        }
    }

    /// <summary>
    /// Replaces the stakes on one section with a new random set. When called from GenRandomBet,
    /// betArray always has entries, because ValidateRandBet has already thrown when no pick fits.
    /// </summary>
    public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            if (betArray.Count > 0)
            {
                foreach (string seat in prevBetSeatList)
                {
                    seatBetDict.Remove(seat);
                    UpdateChipsOnSeat(seat, 0);
                }
            }
            
            ISFSObject dataObj = new SFSObject();
            dataObj.PutSFSArray("bets", betArray);
            dataObj.PutInt("section", section);
            dataObj.PutInt("tab_index", tripleBetTabIndex);
            dataObj.PutUtfString("cmd", "randomBet");
            
            // Old stakes on the section come back first and the new total is taken after the loop,
            // so the net balance change is prevRandBets minus the accepted bets.
            GameController.Instance.balance += prevRandBets;
            inPlay -= prevRandBets;
            int totalRequiredChips = 0;
            bool limitReached = false;

            if (betArray != null)
            {
                if (betArray.Count > 0)
                {
                    foreach (SFSObject obj in betArray)
                    {
                        bool maxlimit = false;
                        int bet = obj.GetInt("bet");
                        string seat = obj.GetText("seat");

                        // Each entry is checked alone against its limit; an entry over the limit
                        // is skipped, counted in no total, and only raises the max-limit message
                        // below.
                        switch (seat.Length)
                        {
                            case 1:

                                if (bet > GameController.Instance.singleBetLimit)
                                {
                                    maxlimit = true;
                                }
                                break;
                            case 2:
                                if (bet > GameController.Instance.doubleBetLimit)
                                {
                                    maxlimit = true;
                                }
                                break;
                            case 3:
                                if (bet > GameController.Instance.tripleBetLimit)
                                {
                                    maxlimit = true;
                                }
                                break;
                        }
                        
                        if (!maxlimit)
                        {
                            seatBetDict[seat] = bet;
                            UpdateChipsOnSeat(seat, bet);
                            totalRequiredChips += bet;
                        }
                        else
                        {
                            limitReached = maxlimit;
                        }
                    }
                }
            }

            GameController.Instance.balance -= totalRequiredChips;
            inPlay += totalRequiredChips;
            UpdateBalance(GameController.Instance.balance);
            UpdateInPlayChips(inPlay);
            GameObject game = UIManager.Instance.game;

            if (game != null)
            {
                if (limitReached)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }
            }
        }
    }

    /// <summary>
    /// Refunds every current stake, empties the table, then places previousBet as it was. Example:
    /// 40 on the table, 100 to repeat, balance 200: the balance becomes 240, then 140, and inPlay
    /// ends 60 higher than before.
    /// </summary>
    public void SendRebetRequest(Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                ValidateRebet();
                List<string> clearSeatList = new List<string>();
                int prevBetChips = 0;
                int newBetChips = 0;

                ValidateRebet();

                foreach (KeyValuePair<string, int> kv in seatBetDict)
                {
                    prevBetChips += kv.Value;
                    clearSeatList.Add(kv.Key);
                }

                // Each current seat is drawn at zero before the repeat, so seats missing from
                // previousBet end up empty while the repeated seats are redrawn below.
                foreach (string seat in clearSeatList)
                {
                    seatBetDict[seat] = 0;
                    UpdateChipsOnSeat(seat, 0);
                }

                GameController.Instance.balance += prevBetChips;
                inPlay -= prevBetChips;
                seatBetDict.Clear();

                foreach (KeyValuePair<string, int>kv in previousBet)
                {
                    int bet = kv.Value;
                    string seat = kv.Key;

                    UpdateChipsOnSeat(seat, bet);
                    seatBetDict[seat] = bet;
                    newBetChips += bet;
                }

                GameController.Instance.balance -= newBetChips;
                inPlay += newBetChips;
                
                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);
                EnablePlayButton(ButtonType.REPEAT, false);
            }
            catch (Exception e)
            {
                onError.Invoke(e);
            }
        }
    }

    /// <summary>
    /// Returns lastBet chips from a seat to the balance without checking the game state. When
    /// lastBet is above zero the seat must already be in seatBetDict; its stake is reduced and kept
    /// in the dictionary even when it reaches zero.
    /// </summary>
    public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
    {
        SFSObject dataObj = new SFSObject();
        dataObj.PutText("seatno", seat);
        dataObj.PutInt("lastbet", lastBet);
        dataObj.PutUtfString("cmd", "clrsb");

        GameController.Instance.balance += lastBet;
        inPlay -= lastBet;
        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(inPlay);

        if (lastBet > 0)
        {
            int bet = seatBetDict[seat];
            bet -= lastBet;
            seatBetDict[seat] = bet;
            OnUndo(seat, bet);
        }
    }

    /// <summary>
    /// Each entry's bet is taken off its seat and the total is refunded once. Every seat named in
    /// betArray must already be in seatBetDict.
    /// </summary>
    public void SendUndoGroupBetRequest(ISFSArray betArray)
    {
        SFSObject dataObj = new SFSObject();
        int bet = 0;
        dataObj.PutSFSArray("undobets", betArray);
        dataObj.PutUtfString("cmd", "clrmb");

        int lastBetGroup = 0;
        if (betArray != null)
        {
            if (betArray.Count > 0)
            {
                foreach (SFSObject obj in betArray)
                {
                    int lastBet = obj.GetInt("bet");
                    string seat = obj.GetText("seat");
                    lastBetGroup += lastBet;

                    bet = seatBetDict[seat];
                    bet -= lastBet;
                    seatBetDict[seat] = bet;
                    OnUndo(seat, bet);
                }
            }
        }

        GameController.Instance.balance += lastBetGroup;
        inPlay -= lastBetGroup;
        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(inPlay);
        GroupBtnScript.RefreshInfoUI();

        // Entries are never removed here, so the clear and double buttons are turned off only when
        // seatBetDict held no seats.
        if (seatBetDict.Count <= 0)
        {
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
        }
    }

    /// <summary>
    /// Doubling adds each seat's current stake again, so the affordability test uses the running
    /// sum of current stakes. Example: A 30, B 50, balance 60: A fits (30) and B does not (80); A
    /// becomes 60 if within its limit and the balance falls by 30.
    /// </summary>
    public void SendDoubleRequest(Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                List<string> validSeat = new List<string>();
                ValidateDoubleBet();

                SFSObject dataObj = new SFSObject();
                dataObj.PutUtfString("cmd", "double");

                int chipsRequired = 0;
                validSeat.Clear();
                Debug.Log(validSeat.Count + " count");
                Debug.Log(seatBetDict.Count + " seatBet");

                foreach (KeyValuePair<string, int> kv in seatBetDict)
                {
                    Debug.Log(kv + " single " + validSeat.Count);
                    chipsRequired += kv.Value;

                    if (chipsRequired <= GameController.Instance.balance)
                    {
                        validSeat.Add(kv.Key);
                    }
                }
                Debug.Log(validSeat.Count + " chipsRequired after: " + chipsRequired);

                int addedChips = 0;
                bool limitReached = false;


                // Seats are taken from validSeat rather than from seatBetDict, so the loop can
                // write seatBetDict while walking the list.
                foreach (string seat in validSeat)
                {
                    bool overLimit = false;
                    int currBetOnSeat = 0;
                    
                    if (seatBetDict.ContainsKey(seat))
                    {
                        currBetOnSeat = seatBetDict[seat];
                    }
                    
                    int doubledChips = currBetOnSeat*2;
                    
                    Debug.Log("doubledChips: " + doubledChips);
                    switch(seat.Length)
                    {
                        case 1:
                            if ( doubledChips > GameController.Instance.singleBetLimit)
                            {
                                overLimit = true;
                            }
                             break;
                        case 2:
                            if (doubledChips > GameController.Instance.doubleBetLimit)
                            {
                                overLimit = true;
                            }
                            break;
                        case 3:
                            if (doubledChips > GameController.Instance.tripleBetLimit)
                            {
                                overLimit = true;
                            }
                            break;
                    }

                    Debug.Log("limit : " + overLimit);
                    if (!overLimit)
                    {
                        UpdateChipsOnSeat(seat, doubledChips);
                        seatBetDict[seat] = doubledChips;
                        addedChips += currBetOnSeat;
                    }
                    else{
                        limitReached = overLimit;
                    }
                }

                // chipsRequired still holds the sum over all seats, so any seat left out prompts
                // this message. When the limit message follows, it replaces this text.
                if (chipsRequired > GameController.Instance.balance)
                {
                    UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                }

                if(limitReached)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }

                GameController.Instance.balance -= addedChips;
                inPlay += addedChips;

                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);
            }
            catch (Exception e)
            {
                onError.Invoke(e);
            }
        }
    }

    /// <summary>
    /// Closes betting locally. With notification, UpdateMsg shows the no-more-play message and
    /// raises the blocker; without, only the blocker is raised. All six play buttons are disabled
    /// and wheel tweens are cancelled.
    /// </summary>
    void DisableUI(bool notification = true)
    {
	DisableInputFields();
        gameState = GameState.STOP_BETTING;

        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(false);
        if (notification)
        {
            UpdateMsg();
        }
        else
        {
            EnableBlocker(true);
        }
        infoPanel.GetComponent<InfoPanel>().OnCloseInfoDialog();
        EnablePlayButton(ButtonType.CLEAR, false);
        EnablePlayButton(ButtonType.DOUBLE, false);
        EnablePlayButton(ButtonType.INFO, false);
        EnablePlayButton(ButtonType.REPEAT, false);
        EnablePlayButton(ButtonType.ODDS, false);
        EnablePlayButton(ButtonType.EVENS, false);

        wheel.GetComponent<WheelSTW>().CancelTweens();

        Result.text = string.Empty;
    }

    /// <summary>
    /// The dictionary is emptied before ClrAction, so ClrAction's total is 0 and it always turns
    /// off the clear and double buttons here.
    /// </summary>
    public void Clear()
    {
        seatBetDict.Clear();
        ClrAction();
    }

    IEnumerator WaitForGameOver(string lucky, int winAmount, int singleWin, int doubleWin, int tripleWin, bool hasWin, int balance)
    {
        // Polls every frame until the countdown has brought gameTime to zero; if no countdown is
        // running and gameTime stays above zero, it keeps waiting.
        while (gameTime > 0)
            yield return null;

        // UpdateWin starts just before the wheel spins, so its 11-second delay writes the amount
        // about one second after Highlight shows the label at the ten-second mark.
        if (hasWin)
        {
            StartCoroutine(UpdateWin(winAmount));
        }

        ResetHighlight();
        StartWheelRotation(lucky, winAmount, singleWin, doubleWin, tripleWin);
    }

    public void ResetHighlight()
    {
        highlight.GetComponent<HighlightSTW>().Reset();
    }

    IEnumerator UpdateWin(int win)
    {
        Debug.Log(win + " win");

        yield return new WaitForSeconds(11f);

        UpdateWonChips(win.ToString("F"));
    }

    /// <summary>
    /// chip is the number of seats to fill, each with curChip. After validation it draws the seats,
    /// keeps those whose running total fits the balance plus this section's current stakes, and
    /// hands them to SendRandomBetRequest.
    /// </summary>
    public RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
    {
        int chipsRequired = 0;
        ISFSArray betArray = new SFSArray();
        int prevBet = 0;

        try
        {
            ValidateRandBet(section, chip);

            List<string> seatList = null;
            List<string> selectedSeatList = new List<string>();
            int startIndex = 0;
            int endIndex = 0;

            if(section == 2)
            {
                startIndex = 0;
                endIndex = GameController.Instance.section2Slots.Count;

                seatList = new List<string>(GameController.Instance.section2Slots);
            }     
            else if (section == 3)
            {
                startIndex = tripleBetTabIndex * 100;
                endIndex = (tripleBetTabIndex + 1) * 100;

                seatList = new List<string>();
                for (int i = startIndex; i < endIndex; i++)
                {
                    seatList.Add(GameController.Instance.section3Slots[i].ToString());                    
                }
            }

            List<string> prevBetSeatList = new List<string>();

            foreach (string seat in seatList)
            {
                if (seatBetDict.ContainsKey(seat))
                {
                    prevBet += seatBetDict[seat];
                    prevBetSeatList.Add(seat);
                }
            }

            for (int j = 0; j < chip; j++)
            {
                int randIndex = UnityEngine.Random.Range(0, seatList.Count);
                string seat = seatList[randIndex];

                selectedSeatList.Add(seat);
                seatList.Remove(seat);
            }

            foreach (string seat in selectedSeatList)
            {
                chipsRequired += curChip;

                if (chipsRequired <= GameController.Instance.balance + prevBet)
                {
                    ISFSObject betObj = new SFSObject();
                    betObj.PutText("seat", seat);
                    betObj.PutInt("bet", curChip);

                    betArray.AddSFSObject(betObj);
                }
            }

            SendRandomBetRequest(section, betArray, tripleBetTabIndex, prevBet, prevBetSeatList, chipsRequired, prevBet);
        }
        catch (Exception e)
        {
            onError.Invoke(e);
        }

        // Example: curChip 10, balance 25, no current stakes, four seats asked: totals 10 and 20
        // fit and 30, 40 do not, so two bets go in and PARTIAL is returned. An exception leaves
        // betArray empty and gives NONE.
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
    /// Clears the selection on the object named seatNo when it has a UISetup. Otherwise the name
    /// picks a notResBtns entry: "50" gives 0 and "100" to "900" give 1 to 9, e.g. "300" gives 3;
    /// any other name falls back to 0.
    /// </summary>
    private void revertUISelectionSystem(string seatNo)
    {
        if (GameObject.Find(seatNo).GetComponent<UISetup>())
        {
            UISetup ui = GameObject.Find(seatNo).GetComponent<UISetup>();
            ui.clear();
        }
        else
        {
            int btnNumber = 0;
            if (seatNo == "50")
                btnNumber = 0;
            else if (seatNo == "100")
                btnNumber = 1;

            else if (seatNo == "200")
                btnNumber = 2;
            else if (seatNo == "300")
                btnNumber = 3;
            else if (seatNo == "400")
                btnNumber = 4;
            else if (seatNo == "500")
                btnNumber = 5;
            else if (seatNo == "600")
                btnNumber = 6;
            else if (seatNo == "700")
                btnNumber = 7;
            else if (seatNo == "800")
                btnNumber = 8;
            else if (seatNo == "900")
                btnNumber = 9;

            UISetup ui = GameController.Instance.notResBtns[btnNumber].GetComponent<UISetup>();
            ui.clear();
        }
    }

    /// <summary>
    /// Three-character seats live on the triple-number tabs: the first digit picks the tab, e.g.
    /// "347" uses tab 3 and then "InnerFrame/347". Other seats are found under "BetContainer"; both
    /// lookups expect the object to exist.
    /// </summary>
    private void OnUndo(string seatNo, int chip)
    {
        if (seatNo.Length == 3)
        {
            string tabNo = System.Convert.ToString(Math.Floor(System.Convert.ToInt32(seatNo) / 100f) * 100f);
            int tabInt = System.Convert.ToInt32(seatNo.Substring(0, 1));

            tripleNumberPanelSwitch tripleNumberPanelSwitchScr = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
            GameObject tab = tripleNumberPanelSwitchScr.GetTabById(tabInt);

            UISetup ui = tab.transform.Find("InnerFrame/" + seatNo).GetComponent<UISetup>();
            ui.OnUndo(chip);
        }
        else
        {
            if (GameObject.Find("BetContainer/" + seatNo).GetComponent<Button_STW>())
            {                
                Button_STW ui = GameObject.Find("BetContainer/" + seatNo).GetComponent<Button_STW>();
                ui.OnUndo(chip);
            }
        }
    }

    /// <summary>
    /// Any change to a seat hides and empties the win label. The check on seatPanelUI covers an
    /// object without Button_STW; when the object itself is missing, GetComponent on null throws
    /// first.
    /// </summary>
    private void UpdateChipsOnSeat(string seatNo, int chip)
    {
        EnableWinLabel(false);

        Button_STW seatPanelUI = GameObject.Find("BetContainer/" + seatNo).GetComponent<Button_STW>();

        if (seatPanelUI)
        {
            seatPanelUI.valueUpdates(chip, false);
        }

    }

    /// <summary>
    /// Rebuilds the history from scratch with keys 0, 1, 2… in list order, matching the gamePlayHis
    /// slots that ShowSpinHistory fills.
    /// </summary>
    private void UpdateSpinHistory(List<SpinHistory> dt)
    {
        spinHistoryDict.Clear();
        int i = 0;
        foreach (SpinHistory s in dt)
        {
            spinHistoryDict.Add(i, s);
            i++;
        }
    }

    private string gameID()
    {
        return "SW";
    }

    /// <summary>
    /// Each history entry goes to the gamePlayHis slot of its key, so the list must not hold more
    /// entries than there are slots.
    /// </summary>
    public void ShowSpinHistory()
    {
        foreach (KeyValuePair<int, SpinHistory> kv in spinHistoryDict)
        {
            string lucky = kv.Value.luckyNo;
            int bonus = kv.Value.bonusSpin;
            UpdateGamePlayHistory(kv.Key, lucky, bonus);
        }
    }

    /// <summary>
    /// Applies one server bet update: the balance is replaced by the server's value, the seat is
    /// set to the absolute bet, and the seat's control is redrawn. As in OnUndo, three-character
    /// seats are drawn on the tab of their first digit, e.g. "512" on tab 5.
    /// </summary>
    public void uiUpdate(ISFSObject dt)
    {
        int bet = dt.GetInt("bet");
        int section = dt.GetInt("section");
        string seatno = dt.GetText("seatno");

        GameController.Instance.balance = dt.GetInt("balance");
        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(dt.GetInt("inplay"));

        seatBetDict[seatno] = bet;

        if (seatno.Length == 3)
        {
            string tabNo = System.Convert.ToString(Math.Floor(System.Convert.ToInt32(seatno) / 100f) * 100f);
            int tabInt = System.Convert.ToInt32(seatno.Substring(0, 1));

            tripleNumberPanelSwitch tripleNumberPanelSwitchScr = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
            GameObject tab = tripleNumberPanelSwitchScr.GetTabById(tabInt);

            UISetup ui = tab.transform.Find("InnerFrame/" + seatno).GetComponent<UISetup>();
            ui.valueUpdates(bet, false);
        }
        else
        {
            Button_STW seatNumberUI = GameObject.Find("BetContainer/" + seatno).GetComponent<Button_STW>();


            if (seatNumberUI)
            {
                seatNumberUI.valueUpdates(bet, false);
            }

        }
    }

    /// <summary>
    /// luckyNo must be a whole number or int.Parse throws. drawnDigit is set before startRotation,
    /// ShowResultTxt starts the eight-second result reveal, and Highlight runs the win sequence
    /// alongside the spin.
    /// </summary>
    public void StartWheelRotation(string luckyNo, int totalWon, int singleW, int doubleW, int tripleW)
    {
        wheel.GetComponent<WheelSTW>().CancelTweens();

        int luckyDigit = int.Parse(luckyNo);

        AudioManager.Instance.wheelSpinSound.Play();

        Result.text = " ";
        spinScriptCS3.drawnDigit = luckyDigit;

        ShowResultTxt(luckyNo);

        spinScriptCS3.startRotation(luckyDigit.ToString(), 3);

        wheel.GetComponent<WheelSTW>().StartCenterWheelRotation("2xAnim");
        StartCoroutine(Highlight(string.Empty, string.Empty, luckyDigit.ToString(), totalWon, singleW, doubleW, tripleW));

    }

    /// <summary>
    /// Timeline from the spin: at 5 s the highlight appears, at 6 s power mode scales, at 10 s the
    /// frame and animation start and the win is shown along with the history, and at 16 s the
    /// effects stop. outer and mid arrive empty, so the number checked is inner alone.
    /// </summary>
    private IEnumerator Highlight(string outer, string mid, string inner, int totalWon, int singleWin, int doubleWin, int tripleWin)
    {
        yield return new WaitForSeconds(5f);
        highlight.SetActive(true);
        AudioManager.Instance.PlayEffects(Effects.WHEEL2);
        yield return new WaitForSeconds(1f);
        AudioManager.Instance.PlayEffects(Effects.WHEEL2);

        ScalePowerModeOnSpin();

        yield return new WaitForSeconds(4f);
        AudioManager.Instance.PlayEffects(Effects.WHEEL2);

        highlight.GetComponent<HighlightSTW>().frame.SetActive(true);
        highlight.GetComponent<HighlightSTW>().PlayHighlightAnim();
        highlight.GetComponent<HighlightSTW>().HighLightBG.SetActive(true);

        HighlightWonNumber(outer + mid + inner, totalWon, singleWin, doubleWin, tripleWin);
        
        // HighlightWonNumber has just stored this spin's single win, so the coin shower and
        // winHighLight's win sound split at the same 900.
        if (singleBetWinChips >= 900)
        {
            wheel.GetComponent<WheelSTW>().ThrowCoins();
        }


        EnableWinLabel(true);
        ShowPowerModeAfterSpin();
        ShowSpinHistory();
        yield return new WaitForSeconds(6f);
        highlight.GetComponent<HighlightSTW>().HighLightBG.SetActive(false);
        highlight.GetComponent<HighlightSTW>().StopHighlightAnim();

        // GameObject.Find returns the first active object named with the digit; the Animator and
        // Outline switched off here belong to that object.
        GameObject.Find(inner).GetComponent<Animator>().enabled = false;
        GameObject.Find(inner).GetComponent<Outline>().enabled = false;
    }

    /// <summary>
    /// The result text is written at once but stays hidden, together with the power-spin image,
    /// until RevealResult.
    /// </summary>
    private void ShowResultTxt(string number)
    {
        Result.gameObject.SetActive(false);
        wheel.GetComponent<WheelSTW>().powerSpinImg.gameObject.SetActive(false);
        Result.text = number;
        StartCoroutine(RevealResult());
    }

    /// <summary>
    /// WaitForSecondsRealtime ignores Time.timeScale. ClearBtnPressed then clears the table only if
    /// the state is COUNTDOWN again; the text is shrunk to zero at once, then activated and grown
    /// to full size over 0.3 s.
    /// </summary>
    IEnumerator RevealResult()
    {
        yield return new WaitForSecondsRealtime(8f);

        ClearBtnPressed();

        EnablePlayButton(ButtonType.REPEAT, false);
        AudioManager.Instance.wheelSpinSound.Stop();
        LeanTween.cancel(Result.gameObject);
        LeanTween.scale(Result.gameObject, new Vector3(0, 0, 0), 0).setOnComplete(() =>
        {
            Result.gameObject.SetActive(true);
            LeanTween.scale(Result.gameObject, new Vector3(1, 1, 1), 0.3f);
        });
        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(inPlay);
    }

    /// <summary>
    /// Writes ten empty entries with bonus 1, which hides the badges and sets colour 0, so
    /// gamePlayHis needs at least ten slots whenever it is not empty.
    /// </summary>
    public void ClearHistory()
    {
        for(int i = 0; i < 10; i++)
        {
            UpdateGamePlayHistory(i, string.Empty, 1);
        }

        GameController.Instance.gameHistoryList.Clear();
        spinHistoryDict.Clear();
    }

    /// <summary>
    /// STOP_COUNTDOWN ends the countdown loop and makes every COUNTDOWN-gated bet method do
    /// nothing.
    /// </summary>
    public void StopGame()
    {
        AudioManager.Instance.Mute(true);
        gameState = GameState.STOP_COUNTDOWN;
    }

    /// <summary>
    /// Only curChip is reset; the selected flags on the chip buttons keep their current state.
    /// </summary>
    public void Reset()
    {
        curChip = selectedChip[0].GetComponent<HoverButton>().chips;
    }

    /// <summary>
    /// Clears each bet button's chips and adds up what seatBetDict still holds for those seats.
    /// Clear and double turn off only when that sum is zero, repeat follows whether previousBet has
    /// entries, and info is always turned back on.
    /// </summary>
    public void ClrAction()
    {
        int totalChips = 0;
        foreach (Button_STW btn in betButtons)
        {
            btn.clear();

            if (seatBetDict.ContainsKey(btn.seat))
            {
                totalChips += seatBetDict[btn.seat];
            }
        }

        if(totalChips <= 0 )
        {
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
        }
        if (previousBet.Count > 0)
        {
            EnablePlayButton(ButtonType.REPEAT, true);
        }
        else
        {
            EnablePlayButton(ButtonType.REPEAT, false);
        }

        EnablePlayButton(ButtonType.INFO, true);
    }

    public void ClearGame()
    {
        ClearHistory();
        Clear();
        Reset();
    }

    public void GameHistoryItemClicked(string a)
    {

    }

	/// <summary>
	/// These wrappers pass the latest powerSpinValue and powerSpinMode to the wheel, at start, on
	/// the spin, after the spin and on reset.
	/// </summary>
	public void ShowPowerModeBeforeSpin(){
        wheel.GetComponent<WheelSTW>().ShowPowerModeBeforeSpin(powerSpinValue, powerSpinMode);
	}

	public void ShowPowerModeAfterSpin(){
        wheel.GetComponent<WheelSTW>().ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);
	}

    public void ShowPowerModeOnReset()
    {
        wheel.GetComponent<WheelSTW>().ShowPowerModeOnReset(powerSpinValue, powerSpinMode);
    }

	public void ScalePowerModeOnSpin()
    {
        wheel.GetComponent<WheelSTW>().ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
	}

    /// <summary>
    /// Example: balance 100 and data 30 leave 70. Balance 20 with 50 in play shows the alert and
    /// SendClearRequest refunds the 50 during COUNTDOWN, leaving 70 and then 40 after the
    /// deduction. When balance plus inPlay is below data, the balance is left as it is and the same
    /// status text is still shown.
    /// </summary>
    public void UpdateAdjustPointResponse(int data)
    {
        if (GameController.Instance.balance >= data)
        {
            GameController.Instance.balance = GameController.Instance.balance - data;
        }
        else if (GameController.Instance.balance < data && (GameController.Instance.balance + inPlay) >= data)
        {
            UIManager.Instance.ShowAlertDialog("Insufficient Balance..\nContact admin.");
            SendClearRequest();
            GameController.Instance.balance -= data;
        }

        UpdateBalance(GameController.Instance.balance);
        Debug.Log(data);
        UpdateStatusMsg("Rs." + data + " has been deducted from your balance.");
    }

    public void UpdateTransferPointResponse(int data)
    {
        GameController.Instance.balance = GameController.Instance.balance + data;
        UpdateBalance(GameController.Instance.balance);
        Debug.Log(data);
        UpdateStatusMsg("Rs." + data + " has been added to your balance.");
    }

    /// <summary>
    /// Syncs the table with the server at join time: local stakes and the previous round are
    /// dropped, the history is rebuilt, and the state is chosen from the time left before the
    /// countdown restarts.
    /// </summary>
    public void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit
                                    , bool powerSpinM, int powerSpinV, List<SpinHistory> spinHistory, bool gameStarted)
    {
        powerSpinMode = powerSpinM;
        powerSpinValue = powerSpinV;

        seatBetDict.Clear();
        previousBet.Clear();
        this.gameTime = gameTime;

        spinHistoryDict.Clear();
        int i = 0;

        foreach (SpinHistory s in spinHistory)
        {
            string luckyno = s.luckyNo;
            int bonus = s.bonusSpin;
            spinHistoryDict.Add(i, s);
            Debug.Log(bonus + " bonus");

            // Only the newest history entry, at index 0, sets the wheel, which snaps straight to
            // that number without animating.
            if (i == 0)
            {
                int val = Convert.ToInt32(luckyno);
                spinScriptCS3.drawnDigit = val;
                spinScriptCS3.startRotationImmediate(luckyno, 3);
            }
            i++;
        }

        ShowSpinHistory();
        // Local inPlay restarts at zero while the display below shows the server's inplay figure.
        inPlay = 0;

        // With five seconds or less left, betting is already closed, so the UI is disabled at
        // once; StartCountdown would not reach its own five-second step.
        if (gameTime <= 5)
        {
            gameState = GameState.STOP_BETTING;
            DisableUI();
        }
        else
        {
            gameState = GameState.COUNTDOWN;
        }

        UpdateBalance(balance);
        UpdateRoomID(roomID);
        UpdateTimer(gameTime);
        UpdateInPlayChips(inplay);
        UpdateMsg();
        Debug.Log("powerSpinMode: " + powerSpinMode);
        Debug.Log("powerSpinValue: " + powerSpinValue);
        ShowPowerModeBeforeSpin();

        // Started last so the coroutine sees the new gameTime and state; a countdown still running
        // from before is stopped first.
        RestartCountdown();
    }

    public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {
        powerSpinMode = powerSpinM;
        powerSpinValue = powerSpinV;

        // The history is stored now but displayed by Highlight after the spin, so the panel does
        // not reveal the number early.
        UpdateSpinHistory(spinHistory);
        StartCoroutine(WaitForGameOver(luckyNumber, winAmount, TWA.singleWin, TWA.doubleWin, TWA.tripleWin, hasWin, bal));

    }

    public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
    {
    }

    /// <summary>
    /// uiUpdate already writes the server's balance and seat; the bal and betInplay passed here
    /// then take over the displayed figures.
    /// </summary>
    public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
    {
        uiUpdate(dt);
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);

    }

    /// <summary>
    /// Each row carries a single key, the seat, whose int is the doubled stake; Remove then Add
    /// replaces the seat's entry. A row without keys makes keys[0] throw.
    /// </summary>
    public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr)
    {
        if (seatsChipsDoubeArr != null)
        {
            if (seatsChipsDoubeArr.Count > 0)
            {
                foreach (SFSObject row in seatsChipsDoubeArr)
                {
                    string[] keys = row.GetKeys();
                    string seatNumber = keys[0];
                    int doubleChip = row.GetInt(seatNumber);
                    UpdateChipsOnSeat(seatNumber, doubleChip);
                    seatBetDict.Remove(seatNumber);
                    seatBetDict.Add(seatNumber, doubleChip);
                }
            }
        }
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);

    }

    public void UpdateClearResponse(int bal, int betInplay)
    {
        UpdateInPlayChips(betInplay);
        UpdateBalance(bal);
        Clear();
    }

    public void UpdateStopResponse(string cmd, SFSObject obj)
    {
    }

    public void UpdateBonusResponse(bool powerMode, int powerValue)
    {
    }

    /// <summary>
    /// Starts a new round. The last table is saved into previousBet only when it held bets, so a
    /// round without bets keeps the older one for repeat.
    /// </summary>
    public void UpdateResetResponse(string roomID, int gameTime)
    {
        inPlay = 0;
        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);

        inPlay = 0;
        EnablePlayButton(ButtonType.EVENS, true);
        EnablePlayButton(ButtonType.ODDS, true);

        if (seatBetDict.Count > 0)
        {
            previousBet.Clear();

            foreach (KeyValuePair<string, int> kv in seatBetDict)
            {
                previousBet.Add(kv.Key, kv.Value);
            }
        }
        
        ShowPowerModeOnReset();
        ClrAction();
        UpdateRoomID(roomID);
        // The state is set to COUNTDOWN before SendClearRequest, which acts only in that state;
        // since inPlay is already 0, it refunds nothing and its Clear turns off the clear and
        // double buttons.
        gameState = GameState.COUNTDOWN;

        UpdateMsg();
        this.gameTime = gameTime;

        GameController.Instance.lagProcessed = false;

        highlight.GetComponent<HighlightSTW>().StopHighlightAnim();
        seatBetDict.Clear();
        CloseWinDialog();
        UpdateInPlayChips(inPlay);

        SendClearRequest();

        RestartCountdown();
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

    /// <summary>
    /// Each server row replaces the stake on its seat and redraws it; seats not listed keep their
    /// local stake.
    /// </summary>
    public void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay)
    {
        if (seatsChipsArr != null)
        {
            if (seatsChipsArr.Count > 0)
            {
                foreach (SFSObject row in seatsChipsArr)
                {
                    string seatNumber = row.GetText("seat");
                    int betAmount = row.GetInt("bet");
                    UpdateChipsOnSeat(seatNumber, betAmount);
                    seatBetDict.Remove(seatNumber);
                    seatBetDict.Add(seatNumber, betAmount);
                }
            }
        }

        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
    }

    /// <summary>
    /// A lastBet of zero or less means the seat is empty: its selection is reverted and the entry
    /// removed. A positive lastBet is stored as the seat's whole stake, whereas
    /// SendClearSingleBetRequest subtracts its lastBet from the stake.
    /// </summary>
    public void UpdateClrSbResponse(int bal, string seatNo, int lastBet, int betInplay)
    {
        if (lastBet <= 0)
        {
            revertUISelectionSystem(seatNo);
        }

        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);

        if (seatBetDict.ContainsKey(seatNo) && lastBet <= 0)
        {
            seatBetDict.Remove(seatNo);
        }

        if (lastBet > 0)
        {
            seatBetDict.Remove(seatNo);

            seatBetDict.Add(seatNo, lastBet);
            OnUndo(seatNo, lastBet);
        }
    }

    public void UpdateBetArrResponse(ISFSArray bets, int betInplay, int bal)
    {        
        if (bets != null)
        {
            if (bets.Count > 0)
            {
                foreach (SFSObject row in bets)
                {
                    int betAmount = row.GetInt("bet");
                    string seatno = row.GetText("seat");
                    UpdateChipsOnSeat(seatno, betAmount);
                    seatBetDict.Remove(seatno);
                    seatBetDict.Add(seatno, betAmount);
                }
            }
        }

        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
        GroupBtnScript.RefreshInfoUI();
    }

    /// <summary>
    /// A seat whose returned amount is zero or less is dropped from seatBetDict, so the count check
    /// below turns the buttons off once the last seat is undone.
    /// </summary>
    public void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay)
    {
        if (undobets != null)
        {
            if (undobets.Count > 0)
            {
                foreach (SFSObject sf in undobets)
                {
                    int betAmount = sf.GetInt("bet");
                    string seatno = sf.GetText("seat");

                    UpdateChipsOnSeat(seatno, betAmount);

                    seatBetDict.Remove(seatno);

                    if (betAmount > 0)
                    {
                        seatBetDict.Add(seatno, betAmount);
                    }
                }
            }
        }

        Debug.Log("OnExtensionResponse : clrmb Ack..... " + betInplay);


        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
        GroupBtnScript.RefreshInfoUI();

        if (seatBetDict.Count <= 0)
        {
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
        }
    }

    public void UpdateRandomBetResponse(ISFSArray randomBets, int bal, int betInplay)
    {
        if (randomBets != null)
        {
            if (randomBets.Count > 0)
            {
                foreach (SFSObject row in randomBets)
                {
                    int betAmount = row.GetInt("bet");
                    string seatno = row.GetText("seat");
                    UpdateChipsOnSeat(seatno, betAmount);
                    seatBetDict.Remove(seatno);
                    seatBetDict.Add(seatno, betAmount);

                }
            }
        }

        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
    }

    public void UpdatePaySlipResponse(string cmd, SFSObject obj)
    {
    }

    public void UpdateBetResponse(int bal, int betInplay)
    {
    }

    /// <summary>
    /// Closes betting without a status message, then sends every stake in seatBetDict to the server
    /// in one request.
    /// </summary>
    public void UpdateStopBettingResponse()
    {
        DisableUI(false);
        SendAllBetRequest();
    }

    /// <summary>
    /// After the message, SendClearRequest refunds inPlay to GameController's balance and empties
    /// the table, but only while the state is still COUNTDOWN.
    /// </summary>
    public void UpdateBetNotSavedResponse(int bal)
    {
        UpdateBalance(bal);
        UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
        SendClearRequest();
    }
}
