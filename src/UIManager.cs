/*
 * Central singleton MonoBehaviour for the client's screens: it shows and hides the login, lobby,
 * header and loader panels, keeps login details in PlayerPrefs, and runs one game at a time.
 * SwitchGame destroys the current game object and starts WaitForSceneLoad, which records gameType
 * and asks AssetLoader to download the matching bundle and scene. AssetLoader's onDownloadSuccess
 * event, subscribed in Start, then reaches OnDownloadSuccess, which mounts the game under the
 * "Canvas" object, binds gameInterface and switches to the game tab. Later server responses pass
 * through the Update*Response methods to gameInterface, and the accessor properties read the
 * component that gameType selects. gameType, game and gameInterface are the shared state every
 * later call depends on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Sfs2X;
using Sfs2X.Entities.Data;
using System.Runtime.InteropServices;
using System;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Each member picks, in the switches below, the game component type, display name, scene,
    /// bundle and spin sound; a member missing from a switch gets no value there.
    /// </summary>
    public enum GameType
    {
        GameS2W = 0,
        TC1 = 1,
        JJ1 = 2,
        AB1 = 3,
        TEZ1 = 4,
    };

    /// <summary>
    /// Native user32 entry points; they resolve only when the player runs on Windows, and calling
    /// them elsewhere throws when the import is first used.
    /// </summary>
    [DllImport("user32.dll")]
    private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

    [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
    private static extern int GetWindowThreadProcessId(HandleRef handle, out int processId);

    private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

    [DllImport("user32.dll", EntryPoint = "EnumWindows", SetLastError = true, CharSet = CharSet.Auto)]
    private static extern bool EnumWindows(EnumWindowsProc callback, IntPtr extraData);

    [DllImport("user32.dll")]
    private static extern IntPtr GetActiveWindow();

    public void OnMinimizeButtonClick()
    {
        // Passes the window returned by GetActiveWindow to ShowWindow with show command 2; the
        // bool result is ignored.
        ShowWindow(GetActiveWindow(), 2);
    }

    /// <summary>
    /// Set only by AssignInterface after a download completes; null until the first game is
    /// mounted, which the null-checked callers below treat as "no game".
    /// </summary>
    private GameCentre gameInterface;
    public bool calculateReportFromGameHistory;
    [HideInInspector]
    public GameType gameType { get; set; }

    /// <summary>
    /// Only a TC1 game exposes this box; every other type, or no loaded game, yields null, so
    /// callers must null-check.
    /// </summary>
    public GameObject insuffBalanceBox
    {
        get
        {
            GameObject obj = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.TC1:
                        obj = game.GetComponent<Game>().insuffBalanceBox;
                        break;
                }
            }
            return obj;
        }
    }

    /// <summary>
    /// Same rule as insuffBalanceBox: non-null only when a TC1 game is loaded.
    /// </summary>
    public GameObject insuffBalanceBoxR
    {
        get
        {
            GameObject obj = null;
            if (game != null)
                switch (gameType)
                {
                    case GameType.TC1:
                        obj = game.GetComponent<Game>().insuffBalanceBoxR;
                        break;
                }
            return obj;
        }
    }

    /// <summary>
    /// Available only from the TC1 Game component; other types return null.
    /// </summary>
    public GameObject betSlotInfoUI
    {
        get
        {
            GameObject obj = null;
            if (game != null)
                switch (gameType)
                {
                    case GameType.TC1:
                        obj = game.GetComponent<Game>().betSlotInfoUI;
                        break;
                }
            return obj;
        }
    }

    /// <summary>
    /// TC1-only, like betSlotInfoUI; null for all other game types.
    /// </summary>
    public GameObject betSlotInfoRUI
    {
        get
        {
            GameObject obj = null;
            if (game != null)
                switch (gameType)
                {
                    case GameType.TC1:
                        obj = game.GetComponent<Game>().betSlotInfoRUI;
                        break;
                }
            return obj;
        }
    }

    internal void UpdateGameTimer(int seconds, bool hide)
    {
        // Silently does nothing before a game has been mounted.
        if (gameInterface != null)
        {
            gameInterface.UpdateGameTimer(seconds, hide);
        }
    }

    /// <summary>
    /// Supported for TC1 (Game) and AB1 (GameAB); the two components are different types, so each
    /// case fetches its own field.
    /// </summary>
    public GameObject totalPlayInfoUI
    {
        get
        {
            GameObject obj = null;
            if (game != null)
                switch (gameType)
                {
                    case GameType.TC1:
                        obj = game.GetComponent<Game>().totalPlayInfoUI;
                        break;
                    case GameType.AB1:
                        obj = game.GetComponent<GameAB>().totalPlayInfoUI;
                        break;
                }
            return obj;
        }
    }

    /// <summary>
    /// Same two-game rule as totalPlayInfoUI; JJ1, S2W and TEZ1 return null.
    /// </summary>
    public GameObject totalPlayInfoRUI
    {
        get
        {
            GameObject obj = null;
            if (game != null)
                switch (gameType)
                {
                    case GameType.TC1:
                        obj = game.GetComponent<Game>().totalPlayInfoRUI;
                        break;
                    case GameType.AB1:
                        obj = game.GetComponent<GameAB>().totalPlayInfoRUI;
                        break;
                }
            return obj;
        }
    }

    /// <summary>
    /// Covers TC1, S2W and JJ1; AB1 and TEZ1 return null.
    /// </summary>
    public GameObject infoPanel
    {
        get
        {
            GameObject obj = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.TC1:
                        obj = game.GetComponent<Game>().infoPanel;
                        break;
                    case GameType.GameS2W:
                        obj = game.GetComponent<GameSpin>().infoPanel;
                        break;
                    case GameType.JJ1:
                        obj = game.GetComponent<GameJoker>().infoPanel;
                        break;
                }
            }
            return obj;
        }
    }

    private static UIManager uiManager;
    /// <summary>
    /// Lazily finds the scene's UIManager on first access and caches it; it returns null if none
    /// exists, and the static cache is what SwitchTab's uiManager calls rely on.
    /// </summary>
    public static UIManager Instance
    {
        get
        {
            if (uiManager == null)
            {
                uiManager = FindObjectOfType<UIManager>();
            }
            return uiManager;
        }
    }

    //Keep all UI refs here, Objects from DASH are created dynamically, and id stored here for further use
    public GameObject frontPanel;
    public GameObject header;
    public GameObject login;
    public GameObject lobby;

    public GameObject gameLoader;
    public GameObject stwLoader;

    public GameObject passwordDialog;

    public GameObject lobbyTab;
    public Text lobbyText;

    public GameObject tripleChanceTab;

    public Sprite tabEnableSprite;
    public Sprite tabDisableSprite;

    public Sprite pwdDisable;
    public Sprite pwdEnable;

    public GameObject keyBtn;
    public GameObject retryConPanel;
    public GameObject networkErrorPanel;

    public GameObject signupPanel;

    public GameObject winParticlePrefab;
    [HideInInspector]
    public GameObject section1WinPS;
    [HideInInspector]
    public GameObject section2WinPS;
    [HideInInspector]
    public GameObject section3WinPS;

    public Texture2D cursor;

    [HideInInspector]
    public GameObject game; //Game Prefab
    public GameObject bulletinBoard;
    public Text GameNameTxt;
    public GameObject updateDialog;

    public InputType inputType;

    void Awake()
    {
        // dataPath must be set before Init runs, since Init is called right after from Awake.
        dataPath = Application.dataPath + "/Data.json";
        Init();
    }

    public GameObject alertDialog;

    /// <summary>
    /// Resets every panel to its hidden start state, resets the remember-me flag to off and then
    /// lets LoadUser restore the saved toggle state. It also creates three hidden copies of the win
    /// particle prefab, one per section, that PlayWinPS later reuses instead of instantiating per
    /// win.
    /// </summary>
    public void Init()
    {
        header.SetActive(false);
        passwordDialog.SetActive(false);
        gameLoader.SetActive(false);
        stwLoader.SetActive(false);
        signupPanel.GetComponent<Signup>().Init();
        // The rememberMe field and the Login toggle start off together; LoadUser then sets only
        // rememberMeT, not the field.
        login.GetComponent<Login>().rememberMe.isOn = false;
        rememberMe = false;
        LoadUser();

        section1WinPS = GameObject.Instantiate(winParticlePrefab);
        section2WinPS = GameObject.Instantiate(winParticlePrefab);
        section3WinPS = GameObject.Instantiate(winParticlePrefab);

        section1WinPS.SetActive(false);
        section2WinPS.SetActive(false);
        section3WinPS.SetActive(false);

    }

    public GameObject popUpMsg;

    // Use this for initialization
    void Start()
    {
        // Subscribing here is what routes every finished download into OnDownloadSuccess; without
        // it SwitchGame would never mount the game.
        AssetLoader.Instance.onDownloadSuccess += OnDownloadSuccess;
        UpdateGameVersion();
    }

    public Text[] gameVersion;

    void UpdateGameVersion()
    {
        // Writes the same "V " + Application.version label into every listed Text; an empty array
        // leaves nothing shown.
        foreach (var item in gameVersion)
        {
            item.text = "V " + Application.version;
        }

    }

    /// <summary>
    /// Reads the active game's gameTimeR; 0 means either no game is loaded or the game reports
    /// zero.
    /// </summary>
    internal int gameTime
    {
        get
        {
            if (gameInterface != null)
            {
                return gameInterface.gameTimeR;
            }

            return 0;
        }
    }

    /// <summary>
    /// No null guard: a game must already be mounted, or this throws.
    /// </summary>
    internal Dictionary<string, int> seatBetDict
    {
        get
        {
            return gameInterface.seatBetDict;
        }
    }

    public bool rememberMe;
    string dataPath;

    /// <summary>
    /// Stores "name,password,flag" under a key built from the app identifier plus version, so each
    /// app version keeps its own entry. The flag is "1" when rememberMe is set, else "0". It
    /// requires an object named "Main Camera" carrying an Aptitude.LoginController.
    /// </summary>
    public void SaveUser()
    {
        Aptitude.LoginController controller = GameObject.Find("Main Camera").GetComponent<Aptitude.LoginController>();
        string save = controller.nameInput.text + "," + controller.passInput.text + "," + (rememberMe ? "1" : "0");
        Debug.Log("Saving Data : " + controller.nameInput.text);
        PlayerPrefs.SetString(Application.identifier + Application.version, save);
    }

    /// <summary>
    /// Parses the string SaveUser wrote: the last field is the flag, the first is the name, and
    /// everything between is rejoined with commas as the password. Example: "bob,a,b,1" splits into
    /// [bob,a,b,1], the flag is "1", the name becomes "bob" and Join(",", inputs, 1, 2) restores
    /// "a,b". With flag "0" both inputs are cleared.
    /// </summary>
    public void LoadUser()
    {
        Debug.Log(Application.identifier + Application.version);
        if (PlayerPrefs.HasKey(Application.identifier + Application.version))
        {
            Aptitude.LoginController controller = GameObject.Find("Main Camera").GetComponent<Aptitude.LoginController>();
            string load = PlayerPrefs.GetString(Application.identifier + Application.version);
            string[] inputs = load.Split(',');
            bool remMe = inputs[inputs.Length - 1] == "1";
            if (remMe)
            {
                controller.nameInput.text = inputs[0];
                controller.passInput.text = string.Join(",", inputs, 1, inputs.Length - 2);
                rememberMeT.isOn = true;
            }
            else
            {
                controller.nameInput.text = string.Empty;
                controller.passInput.text = string.Empty;
                rememberMeT.isOn = false;
            }
        }
        else
        {
            rememberMeT.isOn = false;
            // When no entry exists for this identifier and version, every PlayerPrefs key is
            // removed, not only this one.
            PlayerPrefs.DeleteAll();
        }
    }

    public Toggle rememberMeT;
    /// <summary>
    /// Flips rememberMe and mirrors the new value onto the Login component's toggle, so SaveUser
    /// writes the flag that matches what the user sees.
    /// </summary>
    public void RemeberToggle()
    {
        if (rememberMe)
        {
            login.GetComponent<Login>().rememberMe.isOn = false;
            rememberMe = false;
        }
        else
        {
            login.GetComponent<Login>().rememberMe.isOn = true;
            rememberMe = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // All three keys must be held in the same frame; while they are held, the key is deleted
        // again every frame.
        if (Input.GetKey(KeyCode.C) && Input.GetKey(KeyCode.L) && Input.GetKey(KeyCode.F2))
        {
            PlayerPrefs.DeleteKey("KJ" + Application.version);
        }
    }

    /// <summary>
    /// The login button holder background follows the login flag, so it is hidden whenever the
    /// login panel is.
    /// </summary>
    public void RestLoginAndLobby(bool enableLogin, bool enableLobby)
    {
        EnableLogin(enableLogin);
        EnableLobby(enableLobby);
        login.GetComponent<Login>().EnableBtnHolderBg(enableLogin);
    }

    public void EnableLogin(bool enable)
    {
        login.SetActive(enable);
    }

    public void EnableLobby(bool enable)
    {
        lobby.SetActive(enable);
    }

    public void EnableHeader(bool enable)
    {
        header.SetActive(enable);
    }

    /// <summary>
    /// Maps a game type to its header title; TEZ1 has no case and yields an empty string.
    /// </summary>
    private string GameName(GameType gameType)
    {
        string gName = string.Empty;
        switch (gameType)
        {
            case GameType.GameS2W:
                gName = "SPIN2WIN"; break;
            case GameType.TC1:
                gName = "TRIPLE CHANCE TIMER"; break;
            case GameType.JJ1:
                gName = "JEETO JOKER"; break;
            case GameType.AB1:
                gName = "DOUBLE CHANCE TIMER"; break;
        }
        return gName;
    }

    /// <summary>
    /// lobby=true shows the lobby side, false shows the game side. Every branch swaps the two tab
    /// sprites in opposite directions and sets the password button, so lobby view enables password
    /// access and game view disables it. The game side also disables the lobby tab button and tells
    /// the Header which game is active. TEZ1 has no case, so only its blank title is set.
    /// </summary>
    public void SwitchTab(bool lobby)
    {
        GameNameTxt.text = GameName(gameType);
        switch (gameType)
        {
            case GameType.TC1:
                if (lobby)
                {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);
                    lobbyTab.SetActive(true);

                    header.GetComponent<Header>().ToggleLoobyFontOpacity(false);
                    // The lobby and game branches give lobbyText different fixed colours.
                    lobbyText.color = new Color32(73,29,1,255);
                    EnablePasswordButton(true);
                }
                else
                {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyTab.GetComponent<Button>().interactable = false;
                    lobbyText.color = new Color32(68, 48, 11, 255);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    lobbyTab.SetActive(true);
                    tripleChanceTab.SetActive(true);
                    // Resets the TC1 right panel to its first page each time the game view opens.
                    game.GetComponent<Game>().rightPanel.GetComponent<tripleNumberPanelSwitch>().Switch(0);
                    header.GetComponent<Header>().ToggleLoobyFontOpacity(true);
                    EnablePasswordButton(false);
                    header.GetComponent<Header>().SwitchGame(gameType);
                }
                break;
            case GameType.GameS2W:
                if (lobby)
                {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);

                    // S2W drives the header's first two children directly instead of using
                    // ToggleLoobyFontOpacity: lobby view shows only child 0, game view shows both.
                    header.GetComponent<Header>().transform.GetChild(0).gameObject.SetActive(true);
                    header.GetComponent<Header>().transform.GetChild(1).gameObject.SetActive(false);
                    lobbyText.gameObject.SetActive(false);
                    EnablePasswordButton(true);
                }
                else
                {
                    // Clears any result left over from a previous round before the game view
                    // appears.
                    GetResultTxt().text = string.Empty;

                    header.GetComponent<Header>().transform.GetChild(0).gameObject.SetActive(true);
                    header.GetComponent<Header>().transform.GetChild(1).gameObject.SetActive(true);
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyTab.GetComponent<Button>().interactable = false;
                    lobbyText.gameObject.SetActive(true);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);

                    lobbyTab.SetActive(true);
                    tripleChanceTab.SetActive(true);
                    // Calls through the static uiManager cache, which the Instance getter fills.
                    uiManager.EnablePasswordButton(false);
                    header.GetComponent<Header>().SwitchGame(gameType);
                }
                break;
            case GameType.JJ1:
                if (lobby)
                {
                    // JJ1's lobby side only swaps sprites and re-enables the password button; the
                    // bulletin board and lobby tab are left as they are.
                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);

                    EnablePasswordButton(true);
                }
                else
                {
                    uiManager.EnablePasswordButton(false);
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyTab.GetComponent<Button>().interactable = false;
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);

                    lobbyTab.SetActive(true);
                    tripleChanceTab.SetActive(true);
                    header.GetComponent<Header>().SwitchGame(gameType);
                }

                break;
            case GameType.AB1:
                if (lobby)
                {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);
                    lobbyTab.SetActive(true);
                    lobbyText.gameObject.SetActive(false);
                    EnablePasswordButton(true);
                }
                else
                {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyTab.GetComponent<Button>().interactable = false;
                    lobbyText.gameObject.SetActive(true);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    lobbyTab.SetActive(true);
                    tripleChanceTab.SetActive(true);
                    GameNameTxt.text = GameName(gameType);
                    EnablePasswordButton(false);
                    header.GetComponent<Header>().SwitchGame(gameType);
                }
                break;
        }
    }

    /// <summary>
    /// The lobby tab and the game tab share one pair of sprites; SwapTCTabSprite below mirrors this
    /// for the other tab.
    /// </summary>
    public void SwapLobbyTabSprite(bool enable)
    {
        if (enable)
        {
            lobbyTab.GetComponent<Image>().sprite = tabEnableSprite;
        }
        else
        {
            lobbyTab.GetComponent<Image>().sprite = tabDisableSprite;
        }
    }

    public void SwapTCTabSprite(bool enable)
    {
        if (enable)
        {
            tripleChanceTab.GetComponent<Image>().sprite = tabEnableSprite;
        }
        else
        {
            tripleChanceTab.GetComponent<Image>().sprite = tabDisableSprite;
        }
    }

    public void PopulatePaySlip(ISFSArray betPaySlips, int section)
    {
    }

    /// <summary>
    /// Sprite and interactable state always change together, so the button never looks enabled
    /// while it ignores clicks.
    /// </summary>
    public void EnablePasswordButton(bool enable)
    {
        if (enable)
        {
            keyBtn.GetComponent<Image>().sprite = pwdEnable;
        }
        else
        {
            keyBtn.GetComponent<Image>().sprite = pwdDisable;
        }
        keyBtn.GetComponent<Button>().interactable = enable;
    }

    #region Game Interface Calls

    /// <summary>
    /// Entry point of the game-loading chain. It shows the loader at 25 %, destroys the previous
    /// game immediately, and hands off to WaitForSceneLoad; mounting finishes later in
    /// OnDownloadSuccess. gameType is not updated here but inside the coroutine.
    /// </summary>
    public void SwitchGame(UIManager.GameType gameType)
    {
        gameLoader.SetActive(true);
        gameLoader.GetComponent<GenericLoader>().SetProgress(0.25f);
        switch (gameType)
        {
            case GameType.GameS2W:
                // Only S2W turns the stwLoader on, but its text is updated for every type.
                stwLoader.SetActive(true);
                break;
        }
        stwLoader.GetComponent<GenericLoader>().UpdateText("20%");
        if (game != null)
            Destroy(game);
        StartCoroutine(WaitForSceneLoad(gameType));
    }

    /// <summary>
    /// Called through AssetLoader's onDownloadSuccess event. If the "Game90" scene is loaded, the
    /// game becomes the first child of a root object that has a Canvas and children; the last such
    /// root wins. The game is then stretched to fill the "Canvas" object, bound to gameInterface,
    /// initialised, placed behind its siblings, and the game tab is shown before GameController
    /// sends its spawn request.
    /// </summary>
    public void OnDownloadSuccess(GameObject game)
    {
        Debug.Log("OnDownloadSuccess: " + game);
        this.game = game;
        gameLoader.GetComponent<GenericLoader>().SetProgress(0.75f);
        var scene = SceneManager.GetSceneByName("Game90");
        if (scene.isLoaded)
        {
            var gameObjects = scene.GetRootGameObjects();

            foreach (var gameObject in gameObjects)
            {
                var canvas = gameObject.GetComponent<Canvas>();

                if (canvas != null && gameObject.transform.childCount > 0)
                {
                    this.game = gameObject.transform.GetChild(0).gameObject;
                }
            }
        }

        // Zero offsets with the existing anchors make the RectTransform fill its new parent.
        this.game.transform.SetParent(GameObject.Find("Canvas").transform);
        this.game.transform.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        this.game.transform.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        // Moving the position shifts the rect away from the parent's fill, so the offsets are
        // zeroed again afterwards to restore the stretch.
        this.game.transform.GetComponent<RectTransform>().transform.position = new Vector3(0, 0, 0); //Snap the origin of Game
        this.game.GetComponent<RectTransform>().localScale = new Vector3(1.00f, 1.00f, 1.00f);
        this.game.transform.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        this.game.transform.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);


        // AssignInterface must run before InitGame, because InitGame calls through gameInterface;
        // both depend on gameType, which WaitForSceneLoad set earlier.
        AssignInterface();
        InitGame(string.Empty);

        this.game.SetActive(true);
        // First sibling renders beneath the other Canvas children, such as header and dialogs.
        this.game.transform.SetAsFirstSibling();

        gameLoader.SetActive(false);
        frontPanel.SetActive(false);
        SwitchTab(false);

        // The listener is added before the spawn request is sent, so the reply is not missed.
        Aptitude.GameController.Instance.AddListener();
        Aptitude.GameController.Instance.SendSpawnRequest();
        AudioManager.Instance.Mute(false);
    }

    /// <summary>
    /// Binds gameInterface to the component matching gameType; if the game lacks that component,
    /// gameInterface becomes null.
    /// </summary>
    void AssignInterface()
    {
        switch (gameType)
        {
            case GameType.TC1:
                gameInterface = game.GetComponent<Game>();
                break;
            case GameType.GameS2W:
                gameInterface = game.GetComponent<GameSpin>();
                break;
            case GameType.JJ1:
                gameInterface = game.GetComponent<GameJoker>();
                break;
            case GameType.AB1:
                gameInterface = game.GetComponent<GameAB>();
                break;
            case GameType.TEZ1:
                gameInterface = game.GetComponent<GameTez>();
                break;
        }
    }

    void InitGame(string gID)
    {
        gameInterface.Init(gID);
    }

    /// <summary>
    /// Moves the fake progress text to 70 % and then 100 % over two 0.15 s waits, then picks scene
    /// name, bundle name and wheel sound from gameType. AB1 also turns looping on for the spin
    /// sound; TEZ1 leaves the sound unchanged.
    /// </summary>
    IEnumerator WaitForSceneLoad(GameType gameType)
    {
        string sceneName = string.Empty;
        string bundleName = string.Empty;
        yield return new WaitForSeconds(0.15f);
        stwLoader.GetComponent<GenericLoader>().UpdateText("70%");
        yield return new WaitForSeconds(0.15f);
        stwLoader.GetComponent<GenericLoader>().UpdateText("100%");

        switch (gameType)
        {
            case GameType.JJ1:
                sceneName = "GameJJ";
                bundleName = "jj1";
                AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                break;
            case GameType.TC1:
                sceneName = "Game90";
                bundleName = "game90";
                AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipTC;
                break;
            case GameType.GameS2W:
                sceneName = "GameS2W";
                bundleName = "stw1";
                AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipTC;
                break;
            case GameType.AB1:
                bundleName = "ab1";
                sceneName = "GameAB";
                AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSoundClipAB;
                AudioManager.Instance.wheelSpinSound.loop = true;
                break;
            case GameType.TEZ1:
                bundleName = "tez1";
                sceneName = "GameTez";
                break;
        }
		// Stored before the download starts so AssignInterface and the accessors see the new type
		// once OnDownloadSuccess fires.
		this.gameType = gameType;
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset(bundleName, sceneName));
        // The S2W loader is hidden only after the download coroutine has finished.
        stwLoader.SetActive(false);
    }

    /// <summary>
    /// Moves the current game under the scene's canvas first so it unloads together with that
    /// scene; game must be non-null whenever a root with a Canvas exists. Unloading is asynchronous
    /// and nothing waits for it here.
    /// </summary>
    public void UnloadGameScene(string sceneName)
    {
        Scene s = SceneManager.GetSceneByName(sceneName);
        if (s.isLoaded)
        {
            var gameObjects = s.GetRootGameObjects();

            foreach (var gameObject in gameObjects)
            {
                var canvas = gameObject.GetComponent<Canvas>();

                if (canvas != null)
                {
                    game.transform.SetParent(canvas.transform);
                }

            }

            SceneManager.UnloadSceneAsync(s);
        }
    }

    /// <summary>
    /// Returns null for JJ1 and TEZ1, which have no case here.
    /// </summary>
    public Text GetResultTxt()
    {
        Text t = null;
        switch (gameType)
        {
            case GameType.TC1:
                t = game.GetComponent<Game>().Result;
                break;
            case GameType.GameS2W:
                t = game.GetComponent<GameSpin>().Result;
                break;
            case GameType.AB1:
                t = game.GetComponent<GameAB>().Result;
                break;
        }
        return t;
    }

    public void ShowAlertDialog(string message)
    {

        // Text is set before activation so the dialog never shows stale content.
        alertDialog.GetComponent<AlertDialog>().SetText(message);
        alertDialog.SetActive(true);
    }

    /// <summary>
    /// Index 1 to 3 selects the particle copy made in Init; any other index does nothing. The
    /// effect is placed at the parent's world position, then reparented under this manager;
    /// reparenting keeps the world position, and the scale is reset to 1 afterwards.
    /// </summary>
    public void PlayWinPS(Transform parent, int index)
    {
        switch (index)
        {
            case 1:
                section1WinPS.SetActive(true);
                section1WinPS.transform.position = parent.transform.position;
                section1WinPS.transform.parent = transform;
                section1WinPS.transform.localScale = new Vector3(1f, 1f, 1f);
                break;
            case 2:
                section2WinPS.SetActive(true);
                section2WinPS.transform.position = parent.transform.position;
                section2WinPS.transform.parent = transform;
                section2WinPS.transform.localScale = new Vector3(1f, 1f, 1f);

                break;
            case 3:
                section3WinPS.SetActive(true);
                section3WinPS.transform.position = parent.transform.position;
                section3WinPS.transform.parent = transform;
                section3WinPS.transform.localScale = new Vector3(1f, 1f, 1f);
                break;
        }
    }

    public void ShowMsgPopUp(string data)
    {
        popUpMsg.SetActive(true);
        popUpMsg.transform.GetChild(0).GetComponent<Text>().text = data;
        // Invoke looks the method up by its name string, so renaming hideMsgPopUp stops the popup
        // from closing on its own after 2 s.
        Invoke("hideMsgPopUp", 2f);
    }

    void hideMsgPopUp()
    {
        popUpMsg.SetActive(false);
    }

    public void ShowUpdateDialog()
    {
        updateDialog.SetActive(true);
    }

    #region Update UI

    public void UpdateUserName(string uName)
    {
        header.GetComponent<Header>().UpdateUsername(uName);
    }

    public void UpdateBalance(int bal)
    {
        header.GetComponent<Header>().UpdateBalance(bal);
    }

    #endregion

    #endregion

    #region Game Interface Caller

    /// <summary>
    /// Both guarded forwards below do nothing when no game is mounted.
    /// </summary>
    internal void ClearGame()
    {
        if (gameInterface != null)
        {
            gameInterface.ClearGame();
        }
    }

    public void StopGame()
    {
        if (gameInterface != null)
        {
            gameInterface.StopGame();
        }
    }

    /// <summary>
    /// Reads 0 and drops writes while no game is mounted.
    /// </summary>
    internal int curChip
    {
        get
        {
            if (gameInterface != null)
            {
                return gameInterface.curChip;
            }

            return 0;
        }
        set
        {
            if (gameInterface != null)
            {
                gameInterface.curChip = value;
            }
        }
    }

    /// <summary>
    /// This and every forwarding method below calls gameInterface without a null check, so it must
    /// run only after OnDownloadSuccess has bound a game.
    /// </summary>
    internal void GameHistoryItemClick(string a)
    {

        gameInterface.GameHistoryItemClicked(a);
    }

    /// <summary>
    /// Updates the shared header first, then forwards the rest to the game. A balance of 0 or less
    /// disables the password button. The close-game button is disabled when gameTime is under 5: 4
    /// disables it, 5 enables it.
    /// </summary>
    internal void UpdateInitResponse(string uName, int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted)
    {
        UpdateBalance(balance);
        UpdateUserName("Welcome, " + uName);
        if (balance <= 0)
        {
            //Disable UI Elements
            //Block Bets and Row Type Bets
            EnablePasswordButton(false);
        }

        if (gameTime < 5)
        {
            header.GetComponent<Header>().EnableCloseGameBtn(false);
        }
        else
        {
            header.GetComponent<Header>().EnableCloseGameBtn(true);
        }

        gameInterface.UpdateInitResponse(balance, inplay, roomID, gameTime, rules, singleBetLimit, doubleBetLimit, tripleBetLimit, powerSpinMode, powerSpinValue, spinHistory, gameStarted);
    }

    internal void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {
        gameInterface.UpdateLuckyResponse(luckyNumber, hasWin, winAmount, TWA, spinHistory, bal, gID, powerSpinM, powerSpinV);
    }

    public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateCheckNetworkResponse(cmd, obj);
    }

    public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
    {
        gameInterface.UpdateBettingResponse(dt, bal, betInplay);
    }

    internal void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr)
    {
        gameInterface.UpdateDoubleResponse(bal, betInplay, seatsChipsDoubeArr);
    }

    public void UpdateClearResponse(int bal, int betInplay)
    {
        gameInterface.UpdateClearResponse(bal, betInplay);
    }

    public void UpdateStopResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateStopResponse(cmd, obj);
    }

    public void UpdateBonusResponse(bool powerMode, int powerValue)
    {
        gameInterface.UpdateBonusResponse(powerMode, powerValue);
    }

    /// <summary>
    /// A reset always re-enables the close-game button that UpdateInitResponse may have disabled
    /// for a low gameTime.
    /// </summary>
    public void UpdateResetResponse(string roomID, int gameTime)
    {
        header.GetComponent<Header>().EnableCloseGameBtn(true);
        gameInterface.UpdateResetResponse(roomID, gameTime);
    }

    public void UpdateHistoryResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateHistoryResponse(cmd, obj);
    }

    public void UpdateBetSavedResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateBetSavedResponse(cmd, obj);
    }

    public void UpdateClaimTicketResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateClaimTicketResponse(cmd, obj);
    }

    public void UpdateAutoClaimResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateAutoClaimResponse(cmd, obj);
    }

    internal void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay)
    {
        gameInterface.UpdateClrMbResponse(undobets, bal, betInplay);
    }

    public void UpdateClaimTodayTicketResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateClaimTodayTicketResponse(cmd, obj);
    }

    public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateNotClaimedResponse(cmd, obj);
    }

    public void UpdateDeleteResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateDeleteResponse(cmd, obj);
    }

    public void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay)
    {
        gameInterface.UpdateRebetResponse(seatsChipsArr, bal, betInplay);
    }

    public void UpdateClrSbResponse(int bal, string seatNo, int lastBet, int betInplay)
    {
        gameInterface.UpdateClrSbResponse(bal, seatNo, lastBet, betInplay);
    }

    public void UpdateBetArrResponse(ISFSArray bets, int betInplay, int bal)
    {
        gameInterface.UpdateBetArrResponse(bets, betInplay, bal);
    }

    public void UpdateRandomBetResponse(ISFSArray betsArray, int bal, int betInplay)
    {
        gameInterface.UpdateRandomBetResponse(betsArray, bal, betInplay);
    }

    public void UpdatePaySlipResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdatePaySlipResponse(cmd, obj);
    }

    public void UpdateBetResponse(int bal, int betInplay)
    {
        gameInterface.UpdateBetResponse(bal, betInplay);
    }

    public void UpdateBetNotSavedResponse(int bal)
    {
        gameInterface.UpdateBetNotSavedResponse(bal);
    }

    public void UpdateStopBettingResponse()
    {
        gameInterface.UpdateStopBettingResponse();
    }

    #endregion


}
