/*
 * Runs the client side of a three-ring number wheel betting round. It builds the single (0–9),
 * double (00–99) and triple (000–999, in ten tabs) bet grids and keeps each seat's stake in
 * seatBetDict. It moves chips between GameController.Instance.balance and inPlay as bets are
 * placed, doubled, repeated, cleared or randomised. The local bet methods only validate and update
 * this state and the grid; the full stake map goes to the server in SendAllBetRequest once betting
 * stops. Server replies arrive through the Update...Response methods, which overwrite balance,
 * in-play and seat stakes. A countdown coroutine moves gameState from COUNTDOWN to STOP_BETTING to
 * STOP_COUNTDOWN, and the spin and win display wait for it to reach zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.EventSystems;
using Sfs2X.Entities.Data;
using Aptitude;
using UnityEngine.SceneManagement;

public class Game : MonoBehaviour, GameCentre
{
    /// <summary>
    /// Static, so the list is shared by every Game instance; DisableInputFields and ClrAction walk
    /// it to reach every bet slot at once.
    /// </summary>
    public static List<UISetup> betButtons = new List<UISetup>();

    /// <summary>
    /// Last received spins keyed 0..n-1 in arrival order; ShowSpinHistory writes them into the
    /// gamePlayHis labels.
    /// </summary>
    private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();

    [HideInInspector]
    public int curChip { get; set; }

    /// <summary>
    /// Chips currently staked this round; every change here is mirrored by the opposite change to
    /// GameController.Instance.balance.
    /// </summary>
    public int inPlay { get; set; }

    public UnityEngine.Sprite redImg, greenImg;
    public UnityEngine.Sprite redSelectedImg, greenSelectedImg;

    public UnityEngine.Sprite wonImg, myNumberWonImg;

    public UnityEngine.GameObject singleBetSlotPrefab, doubleBetSlotPrefab, tripleBetSlotPrefab;
    public UnityEngine.GameObject betSlotInfoPrefab, totalPlayInfoPrefab;
    public UnityEngine.GameObject betSlotInfoRPrefab, totalPlayInfoRPrefab;
    public UnityEngine.GameObject rowSelectRightPrefab, rowSelectLeftPrefab, colSelectUpPrefab;

    public UnityEngine.GameObject rightPanel, betSlotInfoLayer;
    public UnityEngine.GameObject singleBetContainer, doubleBetContainer, tripleBetContainer;
    public UnityEngine.Sprite[] randSpritesDisabled, randSpritesEnabled;

    public UnityEngine.UI.Button  clearBtn;
    public UnityEngine.Sprite  clearBtnEnabled;

    public UnityEngine.UI.Button rebetBtn;
    public UnityEngine.Sprite rebetBtnEnabled;

    public UnityEngine.UI.Button infoBtn;
    public UnityEngine.Sprite infoBtnEnabled;

    public UnityEngine.UI.Button doubleUpBtn;
    public UnityEngine.Sprite doubleUpBtnEnabled;

    public Button[] secLeftRandom, secRightRandom;

    public GameObject insuffBalanceBox, insuffBalanceBoxR;
    public GameObject wheel;
    public Text winTxt;
    public GameObject highlight;
    private Animator infoAnimator;

    public Text txtInPlay, txtTimer, txtMsg, txtRoomID;
    public Image ButtonBlocker, leftTxt;
    public Text Result, gameVersion;
    public Text[] gamePlayHis;

    public UnityEngine.GameObject[] selectedChip;

    public UnityEngine.GameObject lastGameHistoryPrefab;

    [HideInInspector]
    public UnityEngine.GameObject lastGameHistory;

    [HideInInspector]
    public GameObject spinWheelCtrl;
    [HideInInspector]
    public SpinWheelnew spinScriptCS;
    [HideInInspector]
    public GameObject spinWheelCtrl2;
    [HideInInspector]
    public SpinWheelnew spinScriptCS2;
    [HideInInspector]
    public GameObject spinWheelCtrl3;
    [HideInInspector]
    public SpinWheelnew spinScriptCS3;

    public UnityEngine.Animator blinkAnimator;

    public GameObject infoPanel, winDialogPrefab;

    /// <summary>
    /// Guards gameTime in UpdateGameTimer so a decrement and its clamp to zero happen together for
    /// any caller taking this lock.
    /// </summary>
    private object lock_ = new object();

    private int gameTime;
    /// <summary>
    /// The running StartCountdown enumerator, kept so RestartCountdown can stop it before starting
    /// another.
    /// </summary>
    private IEnumerator countdown;
    public int gameTimeR
    {
        get
        {
            return gameTime;
        }
        set
        {
            gameTime = value;
        }
    }

    /// <summary>
    /// Bets are only accepted in COUNTDOWN; StartCountdown and DisableUI move it to STOP_BETTING,
    /// and a countdown that reaches zero sets STOP_COUNTDOWN.
    /// </summary>
    private GameState gameState;
    /// <summary>
    /// Each value is how many distinct numbers one left-side random button bets on, by button
    /// index; the values also pick the lit sprite in RandBet.
    /// </summary>
    private int[] sec2RandBetChips = {5, 10, 15, 20, 25, 50, 75 };
    /// <summary>
    /// Same as the left set but for the triple section; index 6 is 100, whose sprite sits at index
    /// 7 in the sprite arrays.
    /// </summary>
    private int[] sec3RandBetChips = {5, 10, 15, 20, 25, 50, 100 };
    public bool powerSpinMode { get; set; }
    public int powerSpinValue { get; set; }
    /// <summary>
    /// Currently shown triple tab (0–9); Tab-key navigation jumps to its first slot and section-3
    /// random bets pick numbers only from its 100 seats.
    /// </summary>
    public int tripleBetTabIndex;
    /// <summary>
    /// Seat name to total stake; the key's length (1, 2 or 3) selects the section and which
    /// per-seat limit applies.
    /// </summary>
    public Dictionary<string, int> seatBetDict { get; set; }
    /// <summary>
    /// Stakes of the last round that had any bet, copied in UpdateResetResponse; the Repeat action
    /// replays them.
    /// </summary>
    public Dictionary<string, int> previousBet { get; set; }
    // to show player choice and won amount on wheel
    public GameObject betSlotInfoUI { get; private set; }
    public GameObject totalPlayInfoUI { get; private set; }
    public GameObject betSlotInfoRUI { get; private set; }
    public GameObject totalPlayInfoRUI { get; private set; }
    public GameObject winSingleBetSlotInfoUI { get; private set; }
    public GameObject winDoubleBetSlotInfoUI { get; private set; }
    public GameObject winTripleBetSlotInfoRUI { get; private set; }
    public GameObject winDialog { get; set; }

    public int singleBetWinChips {get;set;}
    public int doubleBetWinChips { get; set; }
    public int tripleBetWinChips { get; set;}
    public int totalBetWinChips { get; set;}

    //Start function
    void Start()
    {
        // Hides the win label and version text at start; the version string is filled in anyway so
        // it is ready if shown later.
        EnableWinLabel(false);
        gameVersion.gameObject.SetActive(false);
        UpdateGameVersion();
    }

    void UpdateGameVersion()
    {
        gameVersion.text = "V " + Application.version;
    }

    // Update function of unity
    private void Update()
    {
        // Keyboard handling only runs in keyboard input mode, and grid navigation only while
        // something is selected during COUNTDOWN.
        if (UIManager.Instance.inputType == InputType.KEYBOARD)
        {
            if (EventSystem.current.currentSelectedGameObject != null)
            {
                // Any selection that is not an InputField, or no selection at all, turns every
                // slot's input field off so typed keys go to navigation.
                if (!EventSystem.current.currentSelectedGameObject.GetComponent<InputField>())
                {
                    DisableInputFields();
                }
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


    }

    /// <summary>
    /// Maps keys to grid moves and actions; it assumes a current selection exists, which Update
    /// checks before calling.
    /// </summary>
    private void UpdateKeyMapping()
    {
        if (Input.GetKeyUp(KeyCode.Tab))
        {
            if (EventSystem.current.currentSelectedGameObject.transform.parent.GetComponent<UISetup>())
            {
                UISetup uiSetup = EventSystem.current.currentSelectedGameObject.transform.parent.GetComponent<UISetup>();


                // Tab cycles sections by the selected seat's length: single goes to the first slot
                // of the current triple tab, double goes to single "0", triple goes to double
                // "00".
                switch (uiSetup.seat.Length)
                {
                    case 1:
                        rightPanel.GetComponent<tripleNumberPanelSwitch>().panSwitcher(this.tripleBetTabIndex);
                        // Format "000" gives the tab's first seat name, e.g. tab 3 gives "300" and
                        // tab 0 gives "000".
                        GameObject.Find((this.tripleBetTabIndex * 100).ToString("000")).GetComponent<UISetup>().numberSelection();
                        break;
                    case 2:
                        GameObject.Find("0").GetComponent<UISetup>().numberSelection();
                        break;
                    case 3:
                        GameObject.Find("00").GetComponent<UISetup>().numberSelection();
                        break;
                }
            }
        }
        else if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            // Arrow keys follow Unity's navigation links and select the neighbour only if it is a
            // bet slot with UISetup.
            Selectable sb = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnLeft();

            if (sb != null)
            {
                if (sb.GetComponent<UISetup>())
                {
                    sb.GetComponent<UISetup>().numberSelection();
                }
            }
        }
        else if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            Selectable sb = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnRight();

            if (sb != null)
            {
                if (sb.GetComponent<UISetup>())
                {
                    sb.GetComponent<UISetup>().numberSelection();
                }
            }
        }
        else if (Input.GetKeyUp(KeyCode.UpArrow))
        {

            Selectable sb = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp();

            if (sb != null)
            {
                if (sb.GetComponent<UISetup>())
                {
                    sb.GetComponent<UISetup>().numberSelection();
                }
            }
        }
        else if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            Selectable sb = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();

            if (sb != null)
            {
                if (sb.GetComponent<UISetup>())
                {
                    sb.GetComponent<UISetup>().numberSelection();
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
            // Escape first closes an open info panel; only when it is already closed does it leave
            // the game.
            if (infoPanel.activeSelf)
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
    /// Turns off typed input on every slot in the shared betButtons list.
    /// </summary>
    public void DisableInputFields()
    {
        foreach (UISetup us in betButtons)
        {
            us.DisableInputField();
        }
    }

    /// <summary>
    /// Sets up the table; it must run before any bet or response method, because it creates
    /// seatBetDict and previousBet and looks up the three wheel scripts by child name.
    /// </summary>
    public void Init(string gid)
    {
        this.seatBetDict = new Dictionary<string, int>();
        this.previousBet = new Dictionary<string, int>();

        // Add slots to Single Bet
        InitSingleBetContainer();

        // Add slots to Double Bet
        InitDoubleBetContainer();

        // Add Tabs to Triple Bet
        InitTripleBetContainer();

        // disable info panel on init
        infoPanel.SetActive(false);

        // Add button action for clear, repeat, info and double
        clearBtn.onClick.AddListener(() => {
            AudioManager.Instance.PlayMusic(Music.UNDO);
            ClearBtnPressed();
        });

        rebetBtn.onClick.AddListener(() => {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            RepeatBtnPressed();
        });

        doubleUpBtn.onClick.AddListener(() => {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            DoubleBtnPressed();
        });

        infoBtn.onClick.AddListener(() => {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            InfoBtnPressed();
        });

        // The first chip button is the default selection, so curChip starts at its value and the
        // same chip is enlarged and marked selected below.
        this.curChip = this.selectedChip[0].GetComponent<HoverButton>().chips;

        // Initialize play buttons
        clearBtn.interactable = false;
        rebetBtn.interactable = false;
        doubleUpBtn.interactable = false;

        highlight.SetActive(false);
        ResetHighlight();

        EnableWinLabel(false);

        this.infoAnimator = infoBtn.GetComponent<Animator>();

        InitSlotInfo();
        
        initRandomBetUI(secLeftRandom, sec2RandBetChips, 2);
        initRandomBetUI(secRightRandom, sec3RandBetChips, 3);

        selectedChip[0].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        selectedChip[0].GetComponent<HoverButton>().selected = true;
        // The three rings are found by the child names outerWheel, midWheel and innerWheel;
        // StartWheelRotation feeds them the first, second and third digit of the result.
        this.spinWheelCtrl = wheel.transform.Find("outerWheel").gameObject;
        this.spinScriptCS = (SpinWheelnew)spinWheelCtrl.GetComponent(typeof(SpinWheelnew));
        this.spinWheelCtrl2 = wheel.transform.Find("midWheel").gameObject;
        this.spinScriptCS2 = (SpinWheelnew)spinWheelCtrl2.GetComponent(typeof(SpinWheelnew));
        this.spinWheelCtrl3 = wheel.transform.Find("innerWheel").gameObject;
        this.spinScriptCS3 = (SpinWheelnew)spinWheelCtrl3.GetComponent(typeof(SpinWheelnew));

        // instantiate win dialog
        this.winDialog = Instantiate(winDialogPrefab);
        this.winDialog.GetComponent<WinDialog>().EnableDialog(false);
        this.winDialog.transform.SetParent(this.betSlotInfoLayer.transform);
        this.winDialog.transform.localScale = new Vector3(1f, 1f, 1f);

        this.lastGameHistory = Instantiate(lastGameHistoryPrefab);
        this.lastGameHistory.transform.SetParent(this.transform);
        this.lastGameHistory.transform.localPosition = new Vector3(0f, 0f, 0f);
        this.lastGameHistory.transform.localScale = new Vector3(1f, 1f, 1f);
        this.lastGameHistory.SetActive(false);

        DisableInputFields();
    }

    /// <summary>
    /// Creates the seven info overlays once, all hidden and parented to betSlotInfoLayer; the three
    /// win overlays are positioned beside the winning slots in HighlightWonNumber.
    /// </summary>
    public void InitSlotInfo()
    {
        this.betSlotInfoUI = Instantiate(this.betSlotInfoPrefab);
        this.betSlotInfoUI.SetActive(false);
        this.betSlotInfoUI.transform.SetParent(this.betSlotInfoLayer.transform);
        // Scale is reset to 1 after parenting because SetParent keeps the world transform by
        // default, which can leave the copy scaled to its new parent.
        this.betSlotInfoUI.GetComponent < RectTransform > ().localScale = new Vector3(1f, 1f, 1f);

        this.winSingleBetSlotInfoUI = Instantiate(this.betSlotInfoPrefab);
        this.winSingleBetSlotInfoUI.SetActive(false);
        this.winSingleBetSlotInfoUI.transform.SetParent(this.betSlotInfoLayer.transform);
        this.winSingleBetSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

        this.winDoubleBetSlotInfoUI = Instantiate(this.betSlotInfoPrefab);
        this.winDoubleBetSlotInfoUI.SetActive(false);
        this.winDoubleBetSlotInfoUI.transform.SetParent(this.betSlotInfoLayer.transform);
        this.winDoubleBetSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

        this.winTripleBetSlotInfoRUI = Instantiate(this.betSlotInfoRPrefab);
        this.winTripleBetSlotInfoRUI.SetActive(false);
        this.winTripleBetSlotInfoRUI.transform.SetParent(this.betSlotInfoLayer.transform);
        this.winTripleBetSlotInfoRUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

        this.totalPlayInfoUI = Instantiate(this.totalPlayInfoPrefab);
        this.totalPlayInfoUI.SetActive(false);
        this.totalPlayInfoUI.transform.SetParent(this.betSlotInfoLayer.transform);
        this.totalPlayInfoUI.GetComponent < RectTransform > ().localScale = new Vector3(1f, 1f, 1f);

        this.betSlotInfoRUI = Instantiate(this.betSlotInfoRPrefab);
        this.betSlotInfoRUI.SetActive(false);
        this.betSlotInfoRUI.transform.SetParent(this.betSlotInfoLayer.transform);
        this.betSlotInfoRUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

        this.totalPlayInfoRUI = Instantiate(this.totalPlayInfoRPrefab);
        this.totalPlayInfoRUI.SetActive(false);
        this.totalPlayInfoRUI.transform.SetParent(this.betSlotInfoLayer.transform);
        this.totalPlayInfoRUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

    }

    /// <summary>
    /// Wires each random button to RandBet with its own count and section; the count comes from the
    /// array at the same index, so the array must have at least as many entries as buttons.
    /// </summary>
    private void initRandomBetUI(UnityEngine.UI.Button[] randButtons, int[] secRandBetChips, int section)
    {
        for (int i = 0; i < randButtons.Length; i++)
        {
            // Copied into locals so each lambda captures its own value; capturing i directly would
            // give every listener the final loop value.
            int randomChip = secRandBetChips[i];
            UnityEngine.UI.Button randButton = randButtons[i];
            randButtons[i].onClick.AddListener(() => RandBet(section, randomChip, randButton));

        }
    }

    /// <summary>
    /// Runs a random bet and then updates the button art: on a full or partial placement the side's
    /// buttons are reset and the pressed one lit; a partial or empty result also shows the
    /// not-enough-points status.
    /// </summary>
    public void RandBet(int section, int randomChip, Button button)
    {
        AudioManager.Instance.PlayMusic(Music.BUTTON);
        RandomBet betResult = GenRandomBet(section, randomChip, OnError);

        bool shouldHighlight = false, partialBet = false;
        switch (betResult)
        {
            case RandomBet.FULL:
                shouldHighlight = true;
                break;
            case RandomBet.PARTIAL:
                shouldHighlight = true;
                partialBet = true;
                break;
            case RandomBet.NONE:
                shouldHighlight = false;
                break;
        }
        if (shouldHighlight)
        {
            if (section == 2)
            {
                OnClearLeftRandom();
            }
            else
            {
                OnClearRightRandom();
            }
            // Chip counts map to sprite indices 0–7 in the order 5, 10, 15, 20, 25, 50, 75, 100,
            // so both sides share one sprite array.
            switch (randomChip)
            {
                case 5:
                    button.GetComponent<Image>().sprite = randSpritesEnabled[0];
                    break;
                case 10:
                    button.GetComponent<Image>().sprite = randSpritesEnabled[1];
                    break;
                case 15:
                    button.GetComponent<Image>().sprite = randSpritesEnabled[2];
                    break;
                case 20:
                    button.GetComponent<Image>().sprite = randSpritesEnabled[3];
                    break;
                case 25:
                    button.GetComponent<Image>().sprite = randSpritesEnabled[4];
                    break;
                case 50:
                    button.GetComponent<Image>().sprite = randSpritesEnabled[5];
                    break;
                case 75:
                    button.GetComponent<Image>().sprite = randSpritesEnabled[6];
                    break;
                case 100:
                    button.GetComponent<Image>().sprite = randSpritesEnabled[7];
                    break;
            }
        }
        if (!shouldHighlight || partialBet)
        {
            Debug.Log("show warning");
            UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
        }
    }

    /// <summary>
    /// Shared error callback for bet actions; a max-limit exception gets its own text, and every
    /// other exception is reported as not enough points.
    /// </summary>
    public void OnError(Exception e)
    {
        // show error dialog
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
    /// Resets the left random buttons to their unlit sprites, button i to sprite i.
    /// </summary>
    public void OnClearLeftRandom()
    {
        int i = 0;
        foreach (UnityEngine.UI.Button btn in secLeftRandom)
        {
            btn.GetComponent<Image>().sprite = randSpritesDisabled[i];
            i++;
        }
    }

    public void OnClearRightRandom()
    {
        int i = 0;
        foreach (UnityEngine.UI.Button btn in secRightRandom)
        {
            btn.GetComponent<Image>().sprite = randSpritesDisabled[i];
            // The right set's seventh button stands for 100, whose sprite is at index 7, so index
            // 6 is overwritten with sprite 7.
            if(i == 6)
            {
                btn.GetComponent<Image>().sprite = randSpritesDisabled[7];
            }
            i++;
        }
    }

    /// <summary>
    /// Rebuilds the ten single slots named "0"–"9"; even numbers are red and odd numbers green.
    /// Destroy only takes effect at frame end, so old and new children coexist until then.
    /// </summary>
    public void InitSingleBetContainer()
    {
        // destroy all child items
        foreach (Transform child in singleBetContainer.transform)
        {
            Destroy(child.gameObject);
        }
        // create new items
        for (int i = 0; i < 10; i++)
        {
            GameObject obj = Instantiate(singleBetSlotPrefab);
            obj.transform.SetParent(singleBetContainer.transform);
            obj.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

            if (i % 2 == 0)
            {
                obj.GetComponent<UISetup>().redBtn = true;
                obj.GetComponent<Image>().sprite = redImg;
            }
            else
            {
                obj.GetComponent<Image>().sprite = greenImg;
            }

            obj.GetComponent<UISetup>().DisableInputField();
            obj.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
            obj.transform.GetChild(0).GetComponent<Outline>().enabled = false;
            obj.name = i.ToString();
        }
    }

    /// <summary>
    /// Rebuilds the 100 double slots named "00"–"99" in a checkerboard: redRow flips at each
    /// multiple of 10, so i = 0 is green, 1 red, 10 red and 11 green.
    /// </summary>
    public void InitDoubleBetContainer()
    {
        // destroy all child items
        foreach (Transform child in doubleBetContainer.transform)
        {
            Destroy(child.gameObject);
        }
        // create new items
        string redRow = string.Empty;
        for (int i = 0; i < 100; i++)
        {
            if (i % 10 == 0)
            {
                redRow = (redRow == string.Empty) ? "red" : string.Empty;
            }

            GameObject obj = Instantiate(doubleBetSlotPrefab);
            obj.transform.SetParent(doubleBetContainer.transform);
            obj.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

            if (redRow == string.Empty)
            {
                if (i % 2 == 0)
                {
                    obj.GetComponent<UISetup>().redBtn = true;
                    obj.GetComponent<Image>().sprite = redImg;
                }
                else
                {
                    obj.GetComponent<Image>().sprite = greenImg;
                }
            }
            else
            {
                if (i % 2 == 0)
                {
                    obj.GetComponent<Image>().sprite = greenImg;
                }
                else
                {
                    obj.GetComponent<UISetup>().redBtn = true;
                    obj.GetComponent<Image>().sprite = redImg;
                }
            }

            obj.GetComponent<UISetup>().DisableInputField();
            obj.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
            obj.transform.GetChild(0).GetComponent<Outline>().enabled = false;
            // D2 pads the name to two digits, e.g. 7 becomes "07", matching the seat strings built
            // in SendBetArrayRequest and looked up in HighlightWonNumber.
            obj.name = i.ToString("D2");
        }
    }

    /// <summary>
    /// Fills each of the ten triple tabs with 100 slots using the same checkerboard; tab 0's panel
    /// is "000Pan" and the others are "100Pan" to "900Pan".
    /// </summary>
    public void InitTripleBetContainer()
    {
        for (int j = 0; j < 10; j++)
        {
            string tabId = (j == 0 ? "000" : (j * 100).ToString());
            GameObject innerFrame = tripleBetContainer.transform.Find( tabId + "Pan/InnerFrame").gameObject;


            string redRow = string.Empty;

            // destroy all child items
            foreach (Transform child in innerFrame.transform)
            {
                Destroy(child.gameObject);
            }
            // create new items
            for (int i = 0; i < 100; i++)
            {

                if (i % 10 == 0)
                {
                    redRow = (redRow == string.Empty) ? "red" : string.Empty;
                }

                GameObject obj = Instantiate(tripleBetSlotPrefab);
                obj.transform.SetParent(innerFrame.transform);
                obj.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

                if (redRow == string.Empty)
                {
                    if (i % 2 == 0)
                    {
                        obj.GetComponent<UISetup>().redBtn = true;
                        obj.GetComponent<Image>().sprite = redImg;
                    }
                    else
                    {
                        obj.GetComponent<Image>().sprite = greenImg;
                    }
                }
                else
                {
                    if (i % 2 == 0)
                    {
                        obj.GetComponent<Image>().sprite = greenImg;
                    }
                    else
                    {
                        obj.GetComponent<UISetup>().redBtn = true;
                        obj.GetComponent<Image>().sprite = redImg;
                    }
                }

                obj.GetComponent<UISetup>().DisableInputField();
                obj.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
                obj.transform.GetChild(0).GetComponent<Outline>().enabled = false;
                // The name adds the tab offset, so slot 47 on tab 4 is named "447" and tab 0 slots
                // run "000"–"099".
                obj.name = (j * 100 + i).ToString("D3");
            }
        }
    }

    /// <summary>
    /// Triple seats are looked up under their tab, since GameObject.Find only returns active
    /// objects and a triple slot's tab may be hidden; shorter names use a scene-wide Find.
    /// </summary>
    public GameObject GetSeatBySeatNo(string seatNo)
    {
        if (seatNo.Length == 3)
        {
            int panelIndex = System.Convert.ToInt32(seatNo.Substring(0, 1));
            tripleNumberPanelSwitch tripleNumberPanel = tripleBetContainer.GetComponent<tripleNumberPanelSwitch>();
            GameObject panelTab = tripleNumberPanel.GetTabById(panelIndex);
            GameObject seat = panelTab.transform.Find("InnerFrame/" + seatNo).gameObject;
            return seat;
        }
        else
        {
            return GameObject.Find(seatNo);
        }
    }

    /// <summary>
    /// Marks the winning slot in each section for a three-digit result such as "472": single "2",
    /// double "72", and "472" on tab 4. A section with a positive win gets the win sprite, an info
    /// overlay and an effect; others get the plain won sprite.
    /// </summary>
    public void HighlightWonNumber(string number, int totalWin, int singleWin, int doubleWin, int tripleWin)
    {
        this.singleBetWinChips = 0;
        this.doubleBetWinChips = 0;
        this.tripleBetWinChips = 0;
        this.totalBetWinChips = 0;

        string doubleResStr = number.Substring(1, 2);
        string singleResStr = number.Substring(2, 1);
        GameObject doubleWon = doubleBetContainer.transform.Find(doubleResStr).gameObject;
        GameObject singleWon = singleBetContainer.transform.Find(singleResStr).gameObject;

        GameController gameData = GameController.Instance;
        Vector3 pos = new Vector3(0.5f, 0.7f, 0);

        this.singleBetWinChips = singleWin;
        this.doubleBetWinChips = doubleWin;
        this.tripleBetWinChips = tripleWin;
        this.totalBetWinChips = totalWin;

        /* item won in single bet filed */
        if (this.singleBetWinChips > 0)
        {
            string wonSingleBetSlotNumber = singleWon.GetComponent<UISetup>().seat;
            // A positive win implies a stake on this seat, so the indexer assumes the key exists
            // in seatBetDict.
            int playAmount = this.seatBetDict[wonSingleBetSlotNumber];

            singleWon.GetComponent<Image>().sprite = this.myNumberWonImg;

            // The overlay is shown only if the price map has an entry for this seat length (1 for
            // single, 2 for double, 3 for triple).
            if (gameData.betPriceMap.ContainsKey(wonSingleBetSlotNumber.Length))
            {
                this.winSingleBetSlotInfoUI.SetActive(true);
                this.winSingleBetSlotInfoUI.transform.position = singleWon.transform.position + pos;

                this.winSingleBetSlotInfoUI
                    .transform
                    .Find("NumberTxt")
                    .GetComponent<Text>().text = wonSingleBetSlotNumber;

                this.winSingleBetSlotInfoUI
                    .transform
                    .Find("PlayForTxt")
                    .GetComponent<Text>()
                    .text = playAmount.ToString();

                this.winSingleBetSlotInfoUI
                    .transform
                    .Find("WinTxt")
                    .GetComponent<Text>()
                    .text = this.singleBetWinChips.ToString();
            }
            // Play 1x win power station effect
            UIManager.Instance.PlayWinPS(singleWon.transform, 1);
        }
        else
        {
            singleWon.GetComponent<Image>().sprite = this.wonImg;
        }
        /* item won in double bet field */
        if (this.doubleBetWinChips > 0)
        {
            string wonDoubleBetSlotNumber = doubleWon.GetComponent<UISetup>().seat;
            int playAmount = this.seatBetDict[wonDoubleBetSlotNumber];

            doubleWon.GetComponent<Image>().sprite = this.myNumberWonImg;
            if (gameData.betPriceMap.ContainsKey(wonDoubleBetSlotNumber.Length))
            {
                this.winDoubleBetSlotInfoUI.SetActive(true);
                this.winDoubleBetSlotInfoUI.transform.position = doubleWon.transform.position + pos;

                this.winDoubleBetSlotInfoUI
                    .transform
                    .Find("NumberTxt")
                    .GetComponent<Text>()
                    .text = wonDoubleBetSlotNumber;

                this.winDoubleBetSlotInfoUI
                    .transform
                    .Find("PlayForTxt")
                    .GetComponent<Text>()
                    .text = playAmount.ToString();

                this.winDoubleBetSlotInfoUI
                    .transform
                    .Find("WinTxt")
                    .GetComponent<Text>()
                    .text = this.doubleBetWinChips.ToString();
            }
            // Play 2x win power station effect
            UIManager.Instance.PlayWinPS(doubleWon.transform, 2);
        }
        else
        {
            doubleWon.GetComponent<Image>().sprite = this.wonImg;
        }

        /* item won in triple bet field */
        int tabVal = System.Convert.ToInt32(number.Substring(0, 1));
        tripleNumberPanelSwitch tripleNumberPanel = tripleBetContainer.GetComponent<tripleNumberPanelSwitch>();
        tripleNumberPanel.Switch(tabVal);
        GameObject triplePanelTab = tripleNumberPanel.GetTabById(tabVal);

        // Timer - triple bet slot
        StartCoroutine(HighlightTripleWon(triplePanelTab, number, this.tripleBetWinChips > 0));

        /* to show status message of won */
        if (totalBetWinChips > 0)
        {
            UpdateStatusMsg(Constants.YOU_WIN);
            AudioManager.Instance.PlayEffects(Effects.WIN);

            // show dialog after 3 seconds
            Invoke("ShowWinDialog", 3);
        }
    }

    /// <summary>
    /// Waits 0.5 s, then marks the triple slot like the single and double ones, placing its overlay
    /// to the left of the slot instead of the right.
    /// </summary>
    IEnumerator HighlightTripleWon(GameObject panelTab, string number, bool tripleBetWon)
    {
        yield return new WaitForSeconds(0.5f);

        GameObject tripleWon = panelTab.transform.Find("InnerFrame").Find(number).gameObject;
        GameController gameData = GameController.Instance;

        if (tripleBetWon)
        {
            string wonTripleBetSlotNumber = tripleWon.GetComponent<UISetup>().seat;
            int playAmount = this.seatBetDict[wonTripleBetSlotNumber];

            tripleWon.GetComponent<Image>().sprite = this.myNumberWonImg;
            if (gameData.betPriceMap.ContainsKey(wonTripleBetSlotNumber.Length))
            {
                this.winTripleBetSlotInfoRUI.SetActive(true);
                this.winTripleBetSlotInfoRUI.transform.position = tripleWon.transform.position + new Vector3(-0.5f, 0.7f, 0);

                this.winTripleBetSlotInfoRUI
                    .transform
                    .Find("NumberTxt")
                    .GetComponent<Text>()
                    .text = wonTripleBetSlotNumber;

                this.winTripleBetSlotInfoRUI
                    .transform
                    .Find("PlayForTxt")
                    .GetComponent<Text>()
                    .text = playAmount.ToString();

                this.winTripleBetSlotInfoRUI
                    .transform
                    .Find("WinTxt")
                    .GetComponent<Text>()
                    .text = this.tripleBetWinChips.ToString();
            }
            // Play 3x win power station effect
            UIManager.Instance.PlayWinPS(tripleWon.transform, 3);
        }
        else
        {
            tripleWon.GetComponent<Image>().sprite = this.wonImg;
        }
    }
    /// <summary>
    /// Fills the dialog from the win totals stored by HighlightWonNumber, so it must run after that
    /// call in the same round.
    /// </summary>
    public void ShowWinDialog()
    {
        WinDialog dialogController = this.winDialog.GetComponent<WinDialog>();
        dialogController.EnableDialog(true);
        dialogController.SetWinData(this.totalBetWinChips.ToString(),
            this.singleBetWinChips.ToString(),
            this.doubleBetWinChips.ToString(),
            this.tripleBetWinChips.ToString());

        Invoke("CloseWinDialog", 2);
    }

    public void CloseWinDialog()
    {
        this.winDialog.GetComponent<WinDialog>().EnableDialog(false);
    }

    /// <summary>
    /// Sets a play button's interactable state; the enabled sprite is set only when enabling, and
    /// disabling leaves the sprite as it is.
    /// </summary>
    public void EnablePlayButton(ButtonType buttonType, bool enable)
    {
        switch (buttonType)
        {
            case ButtonType.CLEAR:

                if (enable)
                {
                    clearBtn.GetComponent<Image>().sprite = clearBtnEnabled;
                }

                clearBtn.interactable = enable;
                break;
            case ButtonType.DOUBLE:

                if (enable)
                {
                    doubleUpBtn.GetComponent<Image>().sprite = doubleUpBtnEnabled;
                }

                doubleUpBtn.interactable = enable;
                break;
            case ButtonType.INFO:

                if (enable)
                {
                    infoBtn.GetComponent<Image>().sprite = infoBtnEnabled;
                }

                infoBtn.interactable = enable;
                break;
            case ButtonType.REPEAT:

                if (enable)
                {
                    rebetBtn.GetComponent<Image>().sprite = rebetBtnEnabled;
                }

                rebetBtn.interactable = enable;
                break;
            default:
                break;
        }
    }

    public void EnableInfoAnimation(bool enable)
    {
        if (enable)
        {
            // A cross-fade of 0 switches the animator state at once.
            infoAnimator.CrossFade("InfoBtnAnimation", 0);
        }
        else
        {
            infoAnimator.CrossFade("InfoIdleAnimation", 0);
        }
    }

    /// <summary>
    /// Hiding the win label also empties it, so a stale amount never shows when it is next enabled.
    /// </summary>
    public void EnableWinLabel(bool enable)
    {
        if (!enable)
        {
            winTxt.text = string.Empty;
        }

        this.winTxt.gameObject.SetActive(enable);
    }

    /// <summary>
    /// Index follows the layout used in ShowSpinHistory: 0–5 full results, 6–11 last two digits,
    /// 12–17 last digit.
    /// </summary>
    public void UpdateGamePlayHistory(int index, string data)
    {
        gamePlayHis[index].text = data;
    }

    public void UpdatePlayForChips(string chips)
    {
        txtInPlay.text = chips;
    }

    public void UpdateWonChips(string chips)
    {
        winTxt.text = chips;
    }

    //********************BUTTON WISE HELPER*****************//
    /* Button press actions */
    public void ClearBtnPressed()
    {
        DisableInputFields();
        this.SendClearRequest();
    }

    public void RepeatBtnPressed()
    {
        this.SendRebetRequest(OnError);
    }

    public void InfoBtnPressed()
    {
        this.infoPanel.GetComponent<InfoPanel>().OnInfoPressed();
    }

    public void DoubleBtnPressed()
    {
        SendDoubleRequest(OnError);
    }

    public void UpdateStatusMsg(String msg)
    {
        txtMsg.text = msg;
        Blink();
    }

    public void Blink()
    {
        blinkAnimator.gameObject.SetActive(true);
        blinkAnimator.Play("blinkanim");
    }

    private void OnDestroy()
    {
        Destroy(this.winDialog);

        // Destroy Bet Slot Info prefab instance
        Destroy(this.betSlotInfoUI);
        Destroy(this.winSingleBetSlotInfoUI);
        Destroy(this.winDoubleBetSlotInfoUI);
        Destroy(this.winTripleBetSlotInfoRUI);

        // Destroy Total Bet Slot Info prefab instance
        Destroy(this.totalPlayInfoUI);

        // Destroy Bet Slot Info Right prefab instance
        Destroy(this.betSlotInfoRUI);

        // Destroy Total Bet Slot Info Right prefab instance
        Destroy(this.totalPlayInfoRUI);

        // Destroy Last Game History
        Destroy(this.lastGameHistory);

    }

    public void UpdateBalance(int v)
    {
        UIManager.Instance.UpdateBalance(v);
    }

    /// <summary>
    /// Inserts "TC" into the middle of the room ID, with the shorter half first, e.g. "12345"
    /// becomes "12TC345" and "1234" becomes "12TC34"; a one-character ID gets it appended.
    /// </summary>
    public void UpdateRoomID(string roomid)
    {
        if (roomid.Length >= 2)
        {
            int half = roomid.Length / 2;
            string firstHalf = roomid.Substring(0, half);
            string secondHalf = roomid.Substring(half, roomid.Length - half);
            roomid = firstHalf + "TC" + secondHalf;
        }
        else
        {
            roomid = roomid + "TC";
        }

        txtRoomID.text = roomid;
    }

    /// <summary>
    /// Colours the timer by band: 5 s or less, 6–15 s and 16–90 s each get their own colour, and
    /// above 90 the colour is left unchanged. For example, 10 falls in the second band.
    /// </summary>
    public void UpdateTimer(int sec)
    {
        if(txtTimer != null)
        {
            txtTimer.text = sec.ToString("D2");

            if (sec <= 15 && sec > 5)
            {
                txtTimer.color = new Color32(0xff, 0x9d, 0x06, 0xff);
            }
            else if (sec <= 5)
            {
                txtTimer.color = new Color32(0xff, 0x00, 0x00, 0xff);
            }
            else if (sec <= 90)
            {
                txtTimer.color = new Color32(0xf4, 0xd0, 0x10, 0xff);
            }
        }
        
    }

    public void UpdateInPlayChips(int inp)
    {
        if(txtInPlay != null)
        {
            txtInPlay.text = Convert.ToString(inp);
        }
        
    }

    /// <summary>
    /// Shows the status text and blocker for the two betting states; any other state changes
    /// nothing here.
    /// </summary>
    public void UpdateMsg()
    {
        switch (gameState)
        {
            case GameState.STOP_BETTING:

                UpdateStatusMsg(Constants.NO_MORE_PLAY);
                txtTimer.color = Color.red;
                ButtonBlocker.gameObject.SetActive(true);
                Debug.Log("blocker active: ");
                break;
            case GameState.COUNTDOWN:

                UpdateStatusMsg(Constants.PLACE_YOUR_CHIPS);
                txtTimer.color = new Color32(0xf4, 0xd0, 0x10, 0xff);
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
        if (countdown != null)
        {
            StopCoroutine(countdown);
        }
        countdown = StartCountdown();
        StartCoroutine(countdown);
    }

    /// <summary>
    /// Ticks once a second while time remains and the round is in a betting state. At 15 s it plays
    /// the final-chance effect, at 5 s or less it stops betting (locking the UI once, at exactly
    /// 5), and at 0 it ends in STOP_COUNTDOWN, which ends the loop.
    /// </summary>
    public IEnumerator StartCountdown()
    {
        while (gameTime > 0 && (gameState == GameState.COUNTDOWN || gameState == GameState.STOP_BETTING))
        {
            yield return new WaitForSeconds(1f);
            UpdateGameTimer(1, false);

            UpdateTimer(gameTime);

            // play final chance music
            if(gameTime == 15)
            {
                AudioManager.Instance.PlayEffects(Effects.FINAL_CHANCE);
            }
            // Stop betting by showing empty place
            if (gameTime <= 5)
            {
                gameState = GameState.STOP_BETTING;

                // The UI lock only fires when 5 s is hit exactly; a round joined with 5 s or less
                // is locked directly in UpdateInitResponse.
                if (gameTime == 5)
                {
                    // play no more play
                    AudioManager.Instance.PlayEffects(Effects.NO_MORE_BET);
                    DisableUI(true);
                }
            }

            if (gameTime <= 0)
            {
                gameState = GameState.STOP_COUNTDOWN;
            }
        }
    }

    /// <summary>
    /// Subtracts and clamps at zero, so gameTime never goes negative: 1 minus 1 gives 0, and 0
    /// minus 1 also gives 0.
    /// </summary>
    public void UpdateGameTimer(int seconds, bool hide)
    {
        lock(lock_)
        {
            gameTime -= seconds;
            if( gameTime < 0 )
            {
                gameTime = 0;
            }
        }
    }

    /// <summary>
    /// Checks one added stake: the bet alone must fit the balance, and the seat's existing stake
    /// plus the bet must not exceed that section's limit. For example, seat "42" holding 80 plus 30
    /// exceeds a double limit of 100.
    /// </summary>
    public void ValidateSingleBet(int bet, string seat, bool Group = false)
    {

        int total = bet;
        if (total > GameController.Instance.balance)
            throw new NotEnoughCoinsException();

        if (seatBetDict.ContainsKey(seat))
            total += seatBetDict[seat];

        switch (seat.Length)
        {
            case 1:
                if (total > GameController.Instance.singleBetLimit)
                    throw new MaxLimitReachedException();
                break;
            case 2:
                if (total > GameController.Instance.doubleBetLimit)
                    throw new MaxLimitReachedException();
                break;
            case 3:
                if (total > GameController.Instance.tripleBetLimit)
                    throw new MaxLimitReachedException();
                break;
            default:
                break;
        }
    }



    /// <summary>
    /// Adds up stakes in dictionary order and counts seats whose running total still fits the
    /// balance; it throws only when not even the first fits. With stakes 10, 20, 30 and a balance
    /// of 25, one seat qualifies.
    /// </summary>
    public void ValidateDoubleBet()
    {
        int chipsRequired = 0;

        List<string> seatsWithinBalance = new List<string>();

        foreach (KeyValuePair<string, int> pair in seatBetDict)
        {
            chipsRequired += pair.Value;

            if (chipsRequired <= GameController.Instance.balance)
            {
                seatsWithinBalance.Add(pair.Key);
            }
        }

        Debug.Log(chipsRequired + " chip required");

        if (seatsWithinBalance.Count <= 0)
            throw new NotEnoughCoinsException();
    }

    private void ValidateOEBet(int section, bool row, int tab, string name)
    {
        int total = this.curChip * 5;

        if (total > GameController.Instance.balance)
            throw new NotEnoughCoinsException();

        List<string> keys = new List<string>();
        keys.Clear();


        for (int i = 0; i < 10; i++)
        {
            String seat = null;
            if (name == "E")
            {
                seat = i.ToString();
                keys.Add(seat);
            }
            else
            {
                seat = i.ToString();
                keys.Add(seat);
            }
        }

        foreach (string seat in keys)
        {
            int chip = this.curChip;
            try
            {
                ValidateSingleBet(chip, seat, false);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                throw e;
            }
        }
    }

    /// <summary>
    /// Checks a row or column of ten seats. The total of ten chips must fit the balance, and each
    /// seat must pass the single-bet check.
    /// </summary>
    public void ValidateMultiBet(int section, bool row, int tab, string name)
    {
        int total = this.curChip * 10;
        string seat = null;


        if (total > GameController.Instance.balance)
            throw new NotEnoughCoinsException();


        for (int i = 0; i < 10; i++)
        {
            int chip = this.curChip;
            seat = null;
            // Row bets fix the tens digit and column bets fix the units digit: for name "3" in
            // section 2, a row is 30–39 and a column is 03, 13, … 93. Section 3 adds the tab
            // offset, e.g. tab 4 row 3 is 430–439.
            if (row)
            {
                if (section == 2)
                {
                    seat = (i + Convert.ToInt32(name) * 10).ToString("D2");
                }
                else if (section == 3)
                {
                    int tabValue = tab == 0 ? 0 : (tab * 100);
                    seat = (tabValue + (i + Convert.ToInt32(name) * 10)).ToString("D3");
                }
            }
            else
            {
                if (section == 2)
                {
                    seat = (i * 10 + Convert.ToInt32(name)).ToString("D2");
                }
                else if (section == 3)
                {
                    int tabValue = tab == 0 ? 0 : (tab * 100);
                    seat = (tabValue + (i * 10 + Convert.ToInt32(name))).ToString("D3");
                }
            }

            try
            {
                ValidateSingleBet(chip, seat, false);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                throw e;
            }
        }
    }

    /// <summary>
    /// Checks that at least one of randBetChip random numbers can be staked. Earlier stakes on the
    /// same section count as available funds, because SendRandomBetRequest refunds them before
    /// placing the new ones.
    /// </summary>
    public void ValidateRandBet(int section, int randBetChip)
    {
        List<string> AllNumbers = null;
        List<string> selectedItems = new List<string>();
        int lowerRange = 0;
        int upperRange = 0;
        if (section == 2)
        {
            lowerRange = 0;
            upperRange = GameController.Instance.section2Slots.Count;
            AllNumbers = new List<string>(GameController.Instance.section2Slots);
        }
        else if(section == 3)
        {
            // Section 3 draws only from the current tab's hundred slots, e.g. tab 2 covers
            // section3Slots[200] to [299].
            lowerRange = tripleBetTabIndex * 100;
            upperRange = (tripleBetTabIndex+1) * 100;
            AllNumbers = new List<string>();
            for (int i = lowerRange; i < upperRange; i++)
                AllNumbers.Add(GameController.Instance.section3Slots[i] + "");
        }

        int prevChipsUsed = 0;
        foreach (string NumberKey in AllNumbers)
        {
            if (seatBetDict.ContainsKey(NumberKey))
            {
                prevChipsUsed += seatBetDict[NumberKey];
            }
        }

        
        // These picks only decide how many stakes fit, which depends on the count and not on which
        // numbers are drawn; GenRandomBet draws its own set.
        for (int i = 0; i < randBetChip; i++)
        {
            int index = UnityEngine.Random.Range(0, AllNumbers.Count);
            string str = AllNumbers[index];
            selectedItems.Add(str);
            AllNumbers.Remove(str);
        }
        int chipsUsed = 0;
        int acceptedNumberCount = 0;
        foreach (string item in selectedItems)
        {
            chipsUsed += this.curChip;
            if (chipsUsed <= GameController.Instance.balance + prevChipsUsed)
            {
                acceptedNumberCount++;
            }
        }
        if (acceptedNumberCount <= 0)
            throw new NotEnoughCoinsException();
    }

    /// <summary>
    /// The previous round's stakes must fit the balance plus the current stake, since Repeat
    /// refunds the current bets first. With 50 staked, 60 balance and 120 to repeat, 120 exceeds
    /// 110 and it throws.
    /// </summary>
    public void ValidateRebet()
    {
        int chipsRequired = 0;
        foreach (KeyValuePair<string, int> pair in seatBetDict)
        {
            chipsRequired += pair.Value;
        }

        int prevChipsRequired = 0;
        foreach (KeyValuePair<string, int> pair in previousBet)
        {
            prevChipsRequired += pair.Value;
        }

        if (prevChipsRequired > GameController.Instance.balance + chipsRequired)
            throw new NotEnoughCoinsException();
    }

    /// <summary>
    /// Adds one chip of curChip to a seat during COUNTDOWN: validate, move chips from balance to
    /// inPlay, then store and show the new total. A failed check changes nothing and goes to
    /// onError.
    /// </summary>
    public void SendBetRequest(string seat, System.Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                int bet = this.curChip;
                ValidateSingleBet(bet, seat);
                inPlay += bet;
                GameController.Instance.balance -= bet;
                UIManager.Instance.UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);

                int total = 0;
                if (seatBetDict.ContainsKey(seat))            // if seat previously has betted on..
                    total = seatBetDict[seat];

                total += bet;
                seatBetDict[seat] = total;

                UpdateChipsOnSeat(seat, total);

            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }

    /// <summary>
    /// Sets a seat to an absolute stake. Only the difference is validated, the old stake is
    /// refunded before the new one is charged, and the net change is the difference: from 20 to 50,
    /// inPlay rises by 30.
    /// </summary>
    public void SendBetRequest(string seat, int currentBet, System.Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                ValidateSingleBet(currentBet - (seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0), seat);

                if ( seatBetDict.ContainsKey(seat) )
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
                onError(e);
            }
        }
    }

    /// <summary>
    /// Places curChip on each of the ten seats of a row or column after ValidateMultiBet, then
    /// charges ten chips at once; seat names are built exactly as in ValidateMultiBet.
    /// </summary>
    public void SendBetArrayRequest(int section, bool row, int tab, string name, System.Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                int chipsRequired = 0;
                string seat = null;
                int total = curChip;

                ValidateMultiBet(section, row, tab, name);

                for (int i = 0; i < 10; i++)
                {
                    seat = null;
                    if (row)
                    {
                        if (section == 2)
                        {
                            seat = (i + Convert.ToInt32(name) * 10).ToString("D2");
                        }
                        else if (section == 3)
                        {
                            int tabValue = tab == 0 ? 0 : (tab * 100);
                            seat = (tabValue + (i + Convert.ToInt32(name) * 10)).ToString("D3");
                        }
                    }
                    else
                    {
                        if (section == 2)
                            seat = (i * 10 + Convert.ToInt32(name)).ToString("D2");
                        else if (section == 3)
                        {
                            int tabValue = tab == 0 ? 0 : (tab * 100);
                            seat = (tabValue + (i * 10 + Convert.ToInt32(name))).ToString("D3");
                        }
                    }
                    total = this.curChip;
                    // seat was previously betted on
                    if (seatBetDict.ContainsKey(seat))
                    {
                        total += seatBetDict[seat];
                    }

                    UpdateChipsOnSeat(seat, total);
                    seatBetDict[seat] = total;
                    chipsRequired += curChip;
                }

                GameController.Instance.balance -= chipsRequired;
                inPlay += chipsRequired;
                UIManager.Instance.UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);
                GroupBtnScript.RefreshInfoUI();
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }

    /// <summary>
    /// Sends every stake in seatBetDict as a "bets" array of seat/bet pairs with cmd "bet"; it is
    /// called when betting stops, so the server gets the final map in one request.
    /// </summary>
    public void SendAllBetRequest()
    {
        ISFSArray betArray = new SFSArray();
        foreach (KeyValuePair<string, int> pair in seatBetDict)
        {
            ISFSObject betArrObject = new SFSObject();
            betArrObject.PutText("seat", pair.Key);
            betArrObject.PutInt("bet", pair.Value);
            betArray.AddSFSObject(betArrObject);
        }
        ISFSObject data = new SFSObject();
        data.PutSFSArray("bets", betArray);
        data.PutUtfString("cmd", "bet");

        SFSConnect.Instance.SendExtensionRequest("bet", data);
    }

    /// <summary>
    /// Refunds the whole inPlay to the balance and clears all seats, but only during COUNTDOWN;
    /// outside it nothing changes.
    /// </summary>
    public void SendClearRequest()
    {
        if (gameState == GameState.COUNTDOWN)
        {
            ISFSObject data = new SFSObject();
            data.PutUtfString("cmd", "clear");
            GameController.Instance.balance += inPlay;
            inPlay = 0;
            UpdateInPlayChips(inPlay);

            UIManager.Instance.UpdateBalance(GameController.Instance.balance);

            // invokes to revert back ui and variables.
            Clear();
        }
    }

    /// <summary>
    /// Charges one chip for a group bet validated against the given seat, and shows it on the
    /// group's display; seatBetDict is not updated here.
    /// </summary>
    public void SendGroupBetRequest(string seat, string GroupName, System.Action<Exception> onError)
    {
        AudioManager.Instance.PlayMusic(Music.BUTTON);

        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                int bet = this.curChip;
                ValidateSingleBet(this.curChip, seat, true);
                inPlay += bet;
                GameController.Instance.balance -= bet;
                UIManager.Instance.UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);

                UpdateChipsOnSeat(GroupName, bet);

            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }


    /// <summary>
    /// Replaces the earlier stakes on the section with the random picks. The old stakes are
    /// refunded, and each pick within its section limit is applied and charged; picks over the
    /// limit are skipped and raise a status message.
    /// </summary>
    public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            if (betArray.Count > 0)
            {
                // Old stakes on the section are dropped only when there is a new set to place, so
                // a failed draw leaves the grid as it was.
                foreach (string key in prevBetSeatList)
                {
                    seatBetDict.Remove(key);
                    UpdateChipsOnSeat(key, 0);
                }
            }
            ISFSObject data = new SFSObject();
            data.PutSFSArray("bets", betArray);

            data.PutInt("section", section);
            data.PutInt("tab_index", tripleBetTabIndex);
            data.PutUtfString("cmd", "randomBet");

            GameController.Instance.balance += prevRandBets;
            inPlay -= prevRandBets;

            int total = 0;
            bool maxLimitReached = false;

            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject pair in betArray)
                {
                    bool maxLimitReachedOfEachNumber = false;

                    int bet = pair.GetInt("bet");
                    string key = pair.GetText("seat");

                    switch (key.Length)
                    {
                        case 1:
                            if (bet > GameController.Instance.singleBetLimit)
                                maxLimitReachedOfEachNumber = true;
                            break;
                        case 2:
                            if (bet > GameController.Instance.doubleBetLimit)
                                maxLimitReachedOfEachNumber = true;
                            break;
                        case 3:
                            if (bet > GameController.Instance.tripleBetLimit)
                                maxLimitReachedOfEachNumber = true;
                            break;
                        default:
                            break;
                    }
                    if (!maxLimitReachedOfEachNumber)
                    {
                        seatBetDict[key] = bet;
                        UpdateChipsOnSeat(key, bet);
                        total += bet;
                    }
                    else
                    {
                        maxLimitReached = maxLimitReachedOfEachNumber;
                    }
                }
            }

            GameController.Instance.balance -= total;
            inPlay += total;
            UIManager.Instance.UpdateBalance(GameController.Instance.balance);
            UpdateInPlayChips(inPlay);

            GameObject game = UIManager.Instance.game;
            if (game != null && maxLimitReached)
            {
                UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
        }
    }

    /// <summary>
    /// Repeats the previous round: after ValidateRebet, every current stake is zeroed on screen and
    /// refunded, then each previousBet entry is placed and charged. Repeat is then disabled until
    /// the next reset.
    /// </summary>
    public void SendRebetRequest(System.Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                ValidateRebet();

                // Keys are gathered first so seatBetDict is not written while it is being
                // enumerated.
                List<string> keys = new List<string>();

           
                int chipsRequired = 0;
                foreach (KeyValuePair<string, int> pair in seatBetDict)
                {
                            
                    chipsRequired += pair.Value;
                    keys.Add(pair.Key);
                }

                foreach (string key in keys)
                {
                    seatBetDict[key] = 0;
                    UpdateChipsOnSeat(key, 0);
                }

                GameController.Instance.balance += chipsRequired;
                inPlay -= chipsRequired;

                seatBetDict.Clear();
                int chipsSentInReq = 0;
                /// rebet with previous wagers
                foreach (var pair in previousBet)
                {
                    int prevBet = pair.Value;
                    string seat = pair.Key;
                    UpdateChipsOnSeat(seat, prevBet);
                    seatBetDict[seat] = prevBet;
                    chipsSentInReq += prevBet;
                }

                GameController.Instance.balance -= chipsSentInReq;
                inPlay += chipsSentInReq;

                UIManager.Instance.UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);

                EnablePlayButton(ButtonType.REPEAT, false);
            }
            catch (Exception e)
            {
                onError(e);
            }
        }
    }

    /// <summary>
    /// Undoes the last chip on one seat: lastBet is refunded and the seat's stake reduced by it,
    /// e.g. 30 with lastBet 10 becomes 20. The indexer assumes the seat is in seatBetDict when
    /// lastBet is positive.
    /// </summary>
    public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
    {
        SFSObject undoBetObj = new SFSObject();
        undoBetObj.PutText("seatno", seat);
        undoBetObj.PutInt("lastbet", lastBet);
        undoBetObj.PutUtfString("cmd", "clrsb");

        GameController.Instance.balance += lastBet;

        inPlay -= lastBet;
        UIManager.Instance.UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(inPlay);

        Debug.Log("lastbet: " + lastBet + " undo");

        if (lastBet > 0)
        {
            int bet = seatBetDict[seat];
            bet -= lastBet;
            seatBetDict[seat] = bet;
            OnUndo(seat, bet);
        }
    }

    /// <summary>
    /// Undoes a group bet given as seat/bet pairs: each seat's stake is reduced and redrawn, and
    /// the sum is refunded. The clear and double buttons turn off when no seat entry remains.
    /// </summary>
    public void SendUndoGroupBetRequest(ISFSArray betArray)
    {
        SFSObject data = new SFSObject();

        int oldChip = 0;

        data.PutSFSArray("undobets", betArray);
        data.PutUtfString("cmd", "clrmb");
        int total = 0;
        if (betArray != null && betArray.Count > 0)
        {
            foreach (SFSObject pair in betArray)
            {

                int bet = pair.GetInt("bet");
                string key = pair.GetText("seat");
                total += bet;

                oldChip = seatBetDict[key];
                oldChip -= bet;
                seatBetDict[key] = oldChip;


                OnUndo(key, oldChip);
            }
        }

        GameController.Instance.balance += total;

        inPlay -= total;
        UIManager.Instance.UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(inPlay);
        GroupBtnScript.RefreshInfoUI();
        if (seatBetDict.Count <= 0)
        {
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
        }
    }

    /// <summary>
    /// Doubles as many stakes as the balance allows, in dictionary order. A seat qualifies while
    /// the running sum of original stakes fits the balance, and is skipped if its doubled stake
    /// exceeds the section limit.
    /// </summary>
    public void SendDoubleRequest(System.Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                List<string> keysWithinLimit = new List<string>();

                ValidateDoubleBet();

                SFSObject data = new SFSObject();
                data.PutUtfString("cmd", "double");

                int chipsRequired = 0;
                keysWithinLimit.Clear();
                Debug.Log(keysWithinLimit.Count + " count");
                Debug.Log(seatBetDict.Count + " seatBet");
                // temporary saving bets
                foreach (KeyValuePair<string, int> pair in seatBetDict)
                {
                    Debug.Log(pair + " single " + keysWithinLimit.Count);
                    chipsRequired += pair.Value;

                    if (chipsRequired <= GameController.Instance.balance)
                    {
                        keysWithinLimit.Add(pair.Key);
                    }
                }

                Debug.Log(keysWithinLimit.Count + " chipsRequired after: " + chipsRequired);

                int prevChipsRequired = 0;
                bool maxLimitReached = false;
                foreach (string seat in keysWithinLimit)
                {
                    bool maxLimitOfEachNumber = false;

                    int prevBet = 0;
                    if (seatBetDict.ContainsKey(seat))
                    {
                        prevBet = seatBetDict[seat];
                    }

                    // Doubling adds the original stake again, so prevBet, not doubleChip, is what
                    // gets charged below. With stakes 10 and 20 and a balance of 25, only the
                    // first seat is doubled, to 20, at a cost of 10.
                    int doubleChip = prevBet * 2;

                    Debug.Log("doubledChips: "+ doubleChip);

                    switch (seat.Length)
                    {
                        case 1:
                            if (doubleChip > GameController.Instance.singleBetLimit)
                                maxLimitOfEachNumber = true;
                            break;
                        case 2:
                            if (doubleChip > GameController.Instance.doubleBetLimit)
                                maxLimitOfEachNumber = true;
                            break;
                        case 3:
                            if (doubleChip > GameController.Instance.tripleBetLimit)
                                maxLimitOfEachNumber = true;
                            break;
                        default:
                            break;
                    }

                    Debug.Log("limit : " + maxLimitOfEachNumber);
                    if (!maxLimitOfEachNumber)
                    {
                        UpdateChipsOnSeat(seat, doubleChip);
                        seatBetDict[seat] = doubleChip;
                        prevChipsRequired += prevBet;
                    }
                    else
                    {
                        maxLimitReached = maxLimitOfEachNumber;
                    }
                }
                // A running sum above the balance means some seats were left undoubled, so the
                // not-enough-points message is shown.
                if (chipsRequired > GameController.Instance.balance)
                {
                    UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                }

                if (maxLimitReached)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }

                GameController.Instance.balance -= prevChipsRequired;
                inPlay += prevChipsRequired;

                UIManager.Instance.UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);
            }
            catch (Exception e)
            {
                onError(e);
            }
        }
    }

    /// <summary>
    /// Locks betting: sets STOP_BETTING, disables close, the input fields and all play buttons,
    /// closes the info dialog and cancels wheel tweens. With notification it shows the stop message
    /// through UpdateMsg; without, it only raises the blocker.
    /// </summary>
    private void DisableUI(bool notification = true)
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
        UpdateTxtColor(leftTxt, new Color32(0xff, 0x00, 0x00, 0xff));
        this.infoPanel.GetComponent<InfoPanel>().OnCloseInfoDialog();

        EnablePlayButton(ButtonType.CLEAR, false);
        EnablePlayButton(ButtonType.DOUBLE, false);
        EnablePlayButton(ButtonType.INFO, false);
        EnablePlayButton(ButtonType.REPEAT, false);
        wheel.GetComponent<Wheel>().CancelTweens();
        EnableInfoAnimation(false);
        Result.text = string.Empty;
    }

    public void UpdateTxtColor(Image image, Color32 color)
    {
        if (image != null)
        {
            // Tweens the colour of the image's RectTransform over 0.3 s; a null image is ignored.
            LeanTween.color(image.GetComponent<RectTransform>(), color, 0.3f);
        }
    }


    /// <summary>
    /// The dictionary is emptied before ClrAction, so ClrAction sums no stake and always disables
    /// clear and double; the triple panel is then reset to tab 0.
    /// </summary>
    public void Clear()
    {
        seatBetDict.Clear();
        ClrAction();

        rightPanel.GetComponent<tripleNumberPanelSwitch>().ResetTabs();
        rightPanel.GetComponent<tripleNumberPanelSwitch>().Switch(0);
    }

    /// <summary>
    /// The result can arrive before the countdown ends, so this polls every frame until gameTime
    /// reaches zero before spinning.
    /// </summary>
    private IEnumerator WaitForGameOver(string lucky, int winAmount, int singleWin, int doubleWin, int tripleWin, bool hasWin, int balance)
    {
        while (gameTime > 0)
        {
            yield return null;
        }
        // Reset any highlights
        ResetHighlight();
        StartWheelRotation(lucky, winAmount, singleWin, doubleWin, tripleWin);

        if (hasWin)
        {
            UpdateWonChips("WIN: " + winAmount.ToString());
        }
    }


    public void ResetHighlight()
    {
        highlight.GetComponent<Highlight>().Reset();
    }

    private IEnumerator UpdateWin(int win)
    {
        Debug.Log(win + " win");
        yield return new WaitForSeconds(11f);
        UpdateWonChips(win.ToString("F"));
    }

    /// <summary>
    /// Picks `chip` distinct numbers in the section and stakes curChip on each while the running
    /// cost fits the balance plus the section's earlier stakes. The result is FULL if all picks
    /// were placed, PARTIAL if some were, NONE if none were or validation failed.
    /// </summary>
    public RandomBet GenRandomBet(int section, int chip, System.Action<Exception> onError)
    {
        int chipsRequired = 0;
        ISFSArray betArray = new SFSArray();
        int prevBetOnSlots = 0;
        try
        {
            ValidateRandBet(section, chip);

            List<string> AllNumbers = null;
            List<string> selectedItems = new List<string>();
            List<string> seatNos = new List<string>();
            int lowerRange = 0;
            int upperRange = 0;
            if (section == 2)
            {
                lowerRange = 0;
                upperRange = GameController.Instance.section2Slots.Count;
                AllNumbers = new List<string>(GameController.Instance.section2Slots);
            }
            else if (section == 3)
            {
                lowerRange = tripleBetTabIndex * 100;
                upperRange = (tripleBetTabIndex + 1) * 100;
                AllNumbers = new List<string>();
                for (int i = lowerRange; i < upperRange; i++)
                    AllNumbers.Add(GameController.Instance.section3Slots[i] + "");
            }

            foreach (string NumberKey in AllNumbers)
            {
                if (seatBetDict.ContainsKey(NumberKey))
                {
                    prevBetOnSlots += seatBetDict[NumberKey];
                    seatNos.Add(NumberKey);
                }
            }

            for (int i = 0; i < chip; i++)
            {
                int index = UnityEngine.Random.Range(0, AllNumbers.Count);
                string str = AllNumbers[index];
                selectedItems.Add(str);
                AllNumbers.Remove(str);
            }


            foreach (string item in selectedItems)
            {
                chipsRequired += this.curChip;
                if (chipsRequired <= GameController.Instance.balance + prevBetOnSlots)
                {
                    ISFSObject data = new SFSObject();
                    data.PutText("seat", item);
                    data.PutInt("bet", this.curChip);
                    betArray.AddSFSObject(data);
                }
            }

            SendRandomBetRequest(section, betArray, this.tripleBetTabIndex, prevBetOnSlots, seatNos, chipsRequired, prevBetOnSlots);
        }
        catch (Exception e)
        {
            onError(e);
        }
        // Counted after the try block, so an exception leaves betArray empty and the result is
        // NONE, with the error already reported.
        if (betArray.Count == chip)
        {
            return RandomBet.FULL;
        }
        else if (betArray.Count > 0)
        {
            return RandomBet.PARTIAL;
        }
        else
        {
            return RandomBet.NONE;
        }
    }

    /// <summary>
    /// Clears a slot found by name; names without a UISetup map "50", "100" … "900" to notResBtns
    /// indices 0–9, and any other name falls back to index 0.
    /// </summary>
    private void revertUISelectionSystem(String seatNo)
    {
        if (GameObject.Find(seatNo).GetComponent<UISetup>())
        {
            UISetup uiscript = GameObject.Find(seatNo).GetComponent<UISetup>();
            uiscript.clear();

        }
        else
        {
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

            UISetup uiscript = GameController.Instance.notResBtns[index].GetComponent<UISetup>();
            uiscript.clear();
        }

    }

    /// <summary>
    /// Redraws a seat's chip display after an undo; triple seats are found through their tab,
    /// because the tab may be inactive and a scene-wide Find would miss them.
    /// </summary>
    private void OnUndo(String seatNo, int chip)
    {
        int length = seatNo.Length;

        if (length == 3)
        {
            string conv = Convert.ToString(Math.Floor(Convert.ToInt32(seatNo) / 100f) * 100);
            int tabId = System.Convert.ToInt32(seatNo.Substring(0, 1));
            tripleNumberPanelSwitch tripleNumberPanel = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
            GameObject panelTab = tripleNumberPanel.GetTabById(tabId);
            UISetup uiscript = panelTab.transform.Find("InnerFrame/" + seatNo).GetComponent<UISetup>();
            uiscript.OnUndo(chip);

        }
        else
        {
            if (GameObject.Find(seatNo).GetComponent<UISetup>())
            {
                UISetup uiscript = GameObject.Find(seatNo).GetComponent<UISetup>();
                uiscript.OnUndo(chip);
            }
        }
    }

    /// <summary>
    /// Shows a stake on a seat and hides the win label. Triple seats are located through the
    /// RightPanel tab given by the first digit; other names are found scene-wide, and only if they
    /// carry UISetup.
    /// </summary>
    private void UpdateChipsOnSeat(String seatNo, int chip)
    {
        EnableWinLabel(false);
        int length = seatNo.Length;
        if (length == 3)
        {
            string conv = Convert.ToString(Math.Floor(Convert.ToInt32(seatNo) / 100f) * 100);
            int tabId = System.Convert.ToInt32(seatNo.Substring(0, 1));

            tripleNumberPanelSwitch tripleNumberPanel = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
            GameObject panelTab = tripleNumberPanel.GetTabById(tabId);
            UISetup uiscript = panelTab.transform.Find("InnerFrame/" + seatNo).GetComponent<UISetup>();
            uiscript.valueUpdates(chip, false);
        }

        else
        {
            if (GameObject.Find(seatNo).GetComponent<UISetup>())
            {
                UISetup uiscript = GameObject.Find(seatNo).GetComponent<UISetup>();
                uiscript.valueUpdates(chip, false);
            }
        }

    }
    /// <summary>
    /// Replaces the stored history with the given list, keyed by position.
    /// </summary>
    private void UpdateSpinHistory(List<SpinHistory> dt)
    {
        spinHistoryDict.Clear();

        for (int i = 0; i < dt.Count; i++)
        {
            spinHistoryDict.Add(i, dt[i]);
        }

    }

    private string gameID()
    {
        return "TC";
    }

    /// <summary>
    /// Each entry k writes its full number to label k, its last two digits to k+6 and its last
    /// digit to k+12, so the labels form three groups of six.
    /// </summary>
    public void ShowSpinHistory()
    {
        // foreach KeyValuePair
        foreach (KeyValuePair<int, SpinHistory> spinPair in spinHistoryDict)
        {
            string histItem = spinPair.Value.luckyNo;
            string histItemDoubleBetString = histItem.Substring(1, 2);
            string histItemSingleBetString = histItem.Substring(2, 1);

            UpdateGamePlayHistory(spinPair.Key, histItem);
            UpdateGamePlayHistory(spinPair.Key + 6, histItemDoubleBetString);
            UpdateGamePlayHistory(spinPair.Key + 12, histItemSingleBetString);
        }
    }

    /// <summary>
    /// Applies a server update for one seat: balance and in-play come from the message, the seat's
    /// stake is overwritten, and the slot is redrawn as in UpdateChipsOnSeat.
    /// </summary>
    public void uiUpdate(ISFSObject dt)
    {
        int bet = dt.GetInt("bet");
        int section = dt.GetInt("section");

        string seatno = dt.GetText("seatno");
        GameController.Instance.balance = dt.GetInt("balance");
        UIManager.Instance.UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(dt.GetInt("inplay"));

        seatBetDict[seatno] = bet;

        int length = seatno.Length;
        {

            if (length == 3)
            {
                string conv = Convert.ToString(Math.Floor(Convert.ToInt32(seatno) / 100f) * 100);
                int tabId = System.Convert.ToInt32(seatno.Substring(0, 1));
                tripleNumberPanelSwitch tripleNumberPanel = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
                GameObject panelTab = tripleNumberPanel.GetTabById(tabId);
                UISetup uiscript = panelTab.transform.Find("InnerFrame/" + seatno).GetComponent<UISetup>();
                uiscript.valueUpdates(bet, false);
            }

            else
            {
                if (GameObject.Find(seatno).GetComponent<UISetup>())
                {
                    UISetup uiscript = GameObject.Find(seatno).GetComponent<UISetup>();
                    uiscript.valueUpdates(bet, false);
                }
            }
        }
    }

    /// <summary>
    /// Splits the three-digit result into outer, middle and inner digits, spins each ring to its
    /// digit, and starts the centre animation. The timed highlight sequence then ends with
    /// HighlightWonNumber.
    /// </summary>
    public void StartWheelRotation(string luckyNo, int totalWon, int singleW, int doubleW, int tripleW)
    {
        wheel.GetComponent<Wheel>().CancelTweens();

        string temp = luckyNo.Substring(0, 1);

		int outerDigit = int.Parse(temp);
		temp = luckyNo.Substring(1, 1);
		int midDigit = int.Parse(temp);
		temp = luckyNo.Substring(2, 1);
		int innerDigit = int.Parse(temp);

        AudioManager.Instance.wheelSpinSound.Play();

        Result.text = " ";

		spinScriptCS.drawnDigit = outerDigit;
		spinScriptCS2.drawnDigit = midDigit;
		spinScriptCS3.drawnDigit = innerDigit;
        ShowResultTxt(luckyNo);
        spinScriptCS.startRotation(outerDigit.ToString(), 1);           //highlight
		spinScriptCS2.startRotation(midDigit.ToString(), 2);
		spinScriptCS3.startRotation(innerDigit.ToString(), 3);

        wheel.GetComponent<Wheel>().StartCenterWheelRotation("twoxthreexanim");


        StartCoroutine(Highlight(outerDigit.ToString(), midDigit.ToString(), innerDigit.ToString(), totalWon, singleW, doubleW, tripleW));
    }

    /// <summary>
    /// Reveals the digits one by one: outer after 5 s, middle 1 s later, inner 1.6 s after that.
    /// The win grid, coin throw (for a total win of 900 or more), win label and history update then
    /// follow.
    /// </summary>
    private IEnumerator Highlight(string outer, string mid, string inner, int totalWon, int singleWin, int doubleWin, int tripleWin)
    {
        yield return new WaitForSeconds(5.0f);
        highlight.SetActive(true);
        AudioManager.Instance.PlayEffects(Effects.WHEEL2);

        highlight.GetComponent<Highlight>().outerHighlight.SetActive(true);
        highlight.GetComponent<Highlight>().outerHighlight.transform.GetChild(0).GetComponent<Text>().text = outer;
        yield return new WaitForSeconds(1.0f);
        highlight.GetComponent<Highlight>().midHighlight.SetActive(true);
        AudioManager.Instance.PlayEffects(Effects.WHEEL2);

        highlight.GetComponent<Highlight>().midHighlight.transform.GetChild(0).GetComponent<Text>().text = mid;

        ScalePowerModeOnSpin();

        yield return new WaitForSeconds(1.6f);
        highlight.GetComponent<Highlight>().innerHighlight.SetActive(true);
        AudioManager.Instance.PlayEffects(Effects.WHEEL2);

        highlight.GetComponent<Highlight>().innerHighlight.transform.GetChild(0).GetComponent<Text>().text = inner;
        highlight.GetComponent<Highlight>().frame.SetActive(true);
        HighlightWonNumber(outer + mid + inner, totalWon, singleWin, doubleWin, tripleWin);
        wheel.GetComponent<Wheel>().StopCenterWheelRotation("wheelinneranimationidle");

        if (totalBetWinChips >= 900)
        {
            wheel.GetComponent<Wheel>().ThrowCoins();
        }

        EnableWinLabel(true);
        this.ShowPowerModeAfterSpin();
        ShowSpinHistory();
    }

    /// <summary>
    /// Hides the result text now and schedules its reveal; the label stays hidden while the wheels
    /// spin.
    /// </summary>
    private void ShowResultTxt(string number)
    {
        Result.gameObject.SetActive(false);
        Result.text = number;
        EnableWinLabel(false);
        StartCoroutine(RevealResult());
    }

    private IEnumerator RevealResult()
    {
        // Realtime wait, so the 8 s reveal is unaffected by time scale. The clear call only
        // changes bets if a new countdown has begun; otherwise it just disables input fields.
        yield return new WaitForSecondsRealtime(8f);
        ClearBtnPressed();
        AudioManager.Instance.wheelSpinSound.Stop();

        LeanTween.cancel(Result.gameObject);
        // Scaling to zero over 0 s and activating in its completion makes the text grow from
        // nothing over 0.3 s.
        LeanTween.scale(Result.gameObject, new Vector3(0, 0, 0), 0f).setOnComplete(() => {
            Result.gameObject.SetActive(true);

            LeanTween.scale(Result.gameObject, new Vector3(1f, 1f, 1f), 0.3f);
        });
        UIManager.Instance.UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(inPlay);
    }

    /// <summary>
    /// Empties all 18 history labels and both history stores.
    /// </summary>
    public void ClearHistory()
    {
        for (int i = 0; i < 18; i++)
        {
            UpdateGamePlayHistory(i, string.Empty);
        }

        GameController.Instance.gameHistoryList.Clear();
        this.spinHistoryDict.Clear();
    }

    public void StopGame()
    {
        AudioManager.Instance.Mute(true);
        this.gameState = GameState.STOP_COUNTDOWN;

    }

    /// <summary>
    /// Sets curChip back to the first chip's value; the chip buttons' own selection visuals are
    /// left unchanged.
    /// </summary>
    public void Reset()
    {
        this.curChip = selectedChip[0].GetComponent<HoverButton>().chips;
    }

    /// <summary>
    /// Clears every slot's display, resets both random button sets, and sets the play buttons:
    /// clear and double go off when no stake remains on any listed seat, repeat follows whether
    /// previousBet has entries, and info is always enabled.
    /// </summary>
    public void ClrAction()
    {
        int inplay = 0;
        foreach (UISetup uiSetup in betButtons)
        {
            uiSetup.clear();

            if (seatBetDict.ContainsKey(uiSetup.seat))
            {
                inplay += seatBetDict[uiSetup.seat];
            }
        }

        OnClearLeftRandom();
        OnClearRightRandom();

        if (inplay <= 0)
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

    /// <summary>
    /// Full table reset: history, then bets and tabs, then the selected chip.
    /// </summary>
    public void ClearGame()
    {
        ClearHistory();
        Clear();
        Reset();
    }

    public void GameHistoryItemClicked(string a)
    {

    }

    public void ShowPowerModeBeforeSpin()
    {
        wheel.GetComponent<Wheel>().ShowPowerModeBeforeSpin(powerSpinValue, powerSpinMode);
    }

    public void ShowPowerModeAfterSpin()
    {
        wheel.GetComponent<Wheel>().ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);
    }

    public void ShowPowerModeOnReset()
    {
        wheel.GetComponent<Wheel>().ShowPowerModeOnReset(powerSpinValue, powerSpinMode);
    }
    public void ScalePowerModeOnSpin()
    {
        wheel.GetComponent<Wheel>().ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
    }

    /// <summary>
    /// Deducts `data` from the balance. If the balance is too small but balance plus inPlay covers
    /// it, the bets are cleared first (refunding inPlay during COUNTDOWN) and then deducted. For
    /// example, balance 30, inPlay 50 and data 60 leaves 20.
    /// </summary>
    public void UpdateAdjustPointResponse(int data)
    {
        if (GameController.Instance.balance >= data)
        {
            GameController.Instance.balance -= data;
        }
        else if (GameController.Instance.balance < data && (GameController.Instance.balance + inPlay) >= data)
        {
            UIManager.Instance.ShowAlertDialog("Insufficient Balance..\nContact admin.");
            SendClearRequest();
            GameController.Instance.balance -= data;
        }

        UpdateBalance(GameController.Instance.balance);
        Debug.Log(data);
        UpdateStatusMsg("Rs." + data +" has been deducted from your balance.");

    }

    public void UpdateTransferPointResponse(int data)
    {
        GameController.Instance.balance += data;
        UpdateBalance(GameController.Instance.balance);
        Debug.Log(data);
        UpdateStatusMsg("Rs." + data + " has been added to your balance.");

    }

    /// <summary>
    /// Loads a full table state on joining: power mode, empty stakes, remaining time and history.
    /// Betting is locked straight away if 5 s or less remain, and the countdown restarts.
    /// </summary>
    public void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinM, int powerSpinV, List<SpinHistory> spinHistory, bool gameStarted)
    {
        this.powerSpinMode = powerSpinM;
        this.powerSpinValue = powerSpinV;

        this.seatBetDict.Clear();
        this.previousBet.Clear();

        this.gameTime = gameTime;

        spinHistoryDict.Clear();

        int sp = 0;
        foreach (SpinHistory spin in spinHistory)
        {
            string num = spin.luckyNo;

            spinHistoryDict.Add(sp, spin);

            //update wheel only the first time
            if (sp == 0)
            {
				int outerDigit = System.Convert.ToInt32(num.Substring(0, 1));
				int midDigit = System.Convert.ToInt32(num.Substring(1, 1));
				int innerDigit = System.Convert.ToInt32(num.Substring(2, 1));

				spinScriptCS.drawnDigit = outerDigit;
				spinScriptCS2.drawnDigit = midDigit;
				spinScriptCS3.drawnDigit = innerDigit;
				spinScriptCS.startRotationImmediate(num.Substring(0, 1), 1);           //highlight
				spinScriptCS2.startRotationImmediate(num.Substring(1, 1), 2);
				spinScriptCS3.startRotationImmediate(num.Substring(2, 1), 3);
            }

            sp++;
        }
        ShowSpinHistory();
        inPlay = 0;

        if (gameTime <= 5)
        {
            gameState = GameState.STOP_BETTING;
            DisableUI(true);
        }
        else
        {
            EnableInfoAnimation(true);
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
            
        RestartCountdown();



    }

    /// <summary>
    /// Stores the new history and the power mode, then defers the spin until the countdown has
    /// reached zero.
    /// </summary>
    public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {
        this.powerSpinMode = powerSpinM;
        this.powerSpinValue = powerSpinV;

        UpdateSpinHistory(spinHistory);
        StartCoroutine(WaitForGameOver(luckyNumber, winAmount, TWA.singleWin, TWA.doubleWin, TWA.tripleWin, hasWin, bal));
    }

    public void UpdateCheckNetworkResponse(String cmd, SFSObject obj)
    {
    }

    public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
    {
        uiUpdate(dt);
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
    }

    /// <summary>
    /// Each element holds one key, the seat, mapped to its new doubled stake; remove-then-add
    /// overwrites existing entries and inserts new ones.
    /// </summary>
    public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr)
    {
        if (seatsChipsDoubeArr != null && seatsChipsDoubeArr.Count > 0)
        {
            foreach (SFSObject obj in seatsChipsDoubeArr)
            {
                string[] keys = obj.GetKeys();
                string key = keys[0];
                int value = obj.GetInt(key);
                UpdateChipsOnSeat(key, value);
                seatBetDict.Remove(key);
                seatBetDict.Add(key, value);
            }
        }
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
    }

    /// <summary>
    /// Takes balance and in-play from the server, then clears all seats locally.
    /// </summary>
    public void UpdateClearResponse(int bal, int betInplay)
    {
        UpdateInPlayChips(betInplay);

        UpdateBalance(bal);
        Clear();
    }

    public void UpdateStopResponse(String cmd, SFSObject obj)
    {
    }

    public void UpdateBonusResponse(bool powerMode, int powerValue)
    {
    }

    /// <summary>
    /// Starts a new round. A round that had stakes is copied into previousBet first, so an empty
    /// round keeps the older bets available for Repeat. The win overlays and highlights are then
    /// reset, state returns to COUNTDOWN, and the countdown restarts.
    /// </summary>
    public void UpdateResetResponse(String roomID, int gameTime)
    {
        inPlay = 0;

        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
        //-------------------Save info data for revert back actions------------
        if (seatBetDict.Count > 0)
        {
            previousBet.Clear();

            foreach (KeyValuePair<string, int> pair in seatBetDict)
            {
                previousBet.Add(pair.Key, pair.Value);
            }
        }

        ShowPowerModeOnReset();
        ClrAction();


        winSingleBetSlotInfoUI.SetActive(false);
        winDoubleBetSlotInfoUI.SetActive(false);
        winTripleBetSlotInfoRUI.SetActive(false);

        rightPanel.GetComponent<tripleNumberPanelSwitch>().Reset();

        UpdateTxtColor(leftTxt, new Color32(0xff, 0xff, 0xff, 0xff));

        UpdateRoomID(roomID);
        gameState = GameState.COUNTDOWN;
        UpdateMsg();
        this.gameTime = gameTime;
        UpdateTimer(gameTime);
        GameController.Instance.lagProcessed = false;
        EnableInfoAnimation(true);
        highlight.GetComponent<Highlight>().StopHighlightAnim();
        seatBetDict.Clear();
        CloseWinDialog();
        UpdateInPlayChips(inPlay);

        RestartCountdown();

    }

    public void UpdateHistoryResponse(String cmd, SFSObject obj)
    {
    }

    public void UpdateBetSavedResponse(String cmd, SFSObject obj)
    {

    }

    public void UpdateClaimTicketResponse(String cmd, SFSObject obj)
    {

    }
    public void UpdateAutoClaimResponse(String cmd, SFSObject obj)
    {

    }

    public void UpdateClaimTodayTicketResponse(String cmd, SFSObject obj)
    {

    }

    public void UpdateNotClaimedResponse(String cmd, SFSObject obj)
    {

    }

    public void UpdateDeleteResponse(String cmd, SFSObject obj)
    {
    }

    /// <summary>
    /// Overwrites each listed seat with the server's repeated stake and shows it; balance and
    /// in-play come from the server.
    /// </summary>
    public void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay)
    {
        if (seatsChipsArr != null && seatsChipsArr.Count > 0)
        {
            foreach (SFSObject obj in seatsChipsArr)
            {
                string seat = obj.GetText("seat");
                int bet = obj.GetInt("bet");
                UpdateChipsOnSeat(seat, bet);
                seatBetDict.Remove(seat);
                seatBetDict.Add(seat, bet);
            }
        }
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
    }

    /// <summary>
    /// A lastBet of zero or less means the seat is now empty, so its slot is cleared and its entry
    /// removed; a positive lastBet becomes the seat's new stake and is redrawn.
    /// </summary>
    public void UpdateClrSbResponse(int bal, String seatNo, int lastBet, int betInplay)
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
    /// <summary>
    /// Applies the server's stakes for a row or column bet and refreshes the group info display.
    /// </summary>
    public void UpdateBetArrResponse(ISFSArray bets, int betInplay, int bal)
    {
        if (bets != null && bets.Count > 0)
        {
            foreach (SFSObject obj in bets)
            {
                int bet = obj.GetInt("bet");
                string seat = obj.GetText("seat");

                UpdateChipsOnSeat(seat, bet);
                seatBetDict.Remove(seat);
                seatBetDict.Add(seat, bet);



            }
        }

        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
        GroupBtnScript.RefreshInfoUI();
    }

    /// <summary>
    /// Applies the server's remaining stakes after a group undo; a seat left at zero is removed
    /// instead of stored, so the count check below sees only seats with chips.
    /// </summary>
    public void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay)
    {
        if (undobets != null && undobets.Count > 0)
        {
            foreach (SFSObject obj in undobets)
            {
                int bet = obj.GetInt("bet");
                string seat = obj.GetText("seat");
                UpdateChipsOnSeat(seat, bet);
                seatBetDict.Remove(seat);

                if ( bet > 0 )
                {
                	seatBetDict.Add(seat, bet);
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

    /// <summary>
    /// Overwrites each randomly bet seat with the server's stake and shows it.
    /// </summary>
    public void UpdateRandomBetResponse(ISFSArray randomBets, int bal, int betInplay)
    {
        if (randomBets != null && randomBets.Count > 0)
        {
            foreach (SFSObject obj in randomBets)
            {
                int bet = obj.GetInt("bet");
                string seat = obj.GetText("seat");

                UpdateChipsOnSeat(seat, bet);
                seatBetDict.Remove(seat);
                seatBetDict.Add(seat, bet);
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
    /// Betting has closed on the server: the UI is locked with only the blocker shown, then the
    /// full stake map is sent.
    /// </summary>
    public void UpdateStopBettingResponse()
    {
        DisableUI(false);
        SendAllBetRequest();
    }

    /// <summary>
    /// When the server rejects the bets, the balance it reports is shown, the rejection message
    /// appears, and all local stakes are cleared.
    /// </summary>
    public void UpdateBetNotSavedResponse(int bal)
    {
        UpdateBalance(bal);
        UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
        SendClearRequest();
    }
}
