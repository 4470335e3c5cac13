// Part of the host, the stand-in for the Unity editor's start scene: the Canvas with the login form,
// lobby, header and dialogs, "Main Camera" with the controllers, and the connection, audio, loader
// and event system objects, wired as the scene would wire them. Art is a blank Sprite.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Aptitude;

public static class StartScene
{
    public static void Build()
    {
        // This is the event system that Host.Click selects through and Host.Show reads the
        // selection from.
        Ui.Add<EventSystem>("EventSystem", null);

        // The Canvas carries UIManager, and Host.Show lists its children as the panels, so
        // everything added under root below counts as one panel.
        GameObject canvas = Ui.Obj("Canvas", null);
        canvas.AddComponent<Canvas>();
        UIManager ui = canvas.AddComponent<UIManager>();
        Transform root = canvas.transform;

        // One object holds both controllers; their fields are wired at the end of Build.
        GameObject mainCamera = Ui.Obj("Main Camera", null);
        LoginController loginController = mainCamera.AddComponent<LoginController>();
        GameController gameController = mainCamera.AddComponent<GameController>();

        // Front panel: the login form and the lobby.
        ui.frontPanel = Ui.Image("FrontPanel", root).gameObject;
        Transform front = ui.frontPanel.transform;

        // The Login panel sits under the front panel, while its button-holder background is a
        // sibling in the front panel rather than a child of Login.
        Login login = Ui.Image("Login", front).gameObject.AddComponent<Login>();
        ui.login = login.gameObject;
        login.clsBtnHolderBg = Ui.Image("BtnHolderBg", front);
        InputField username = Ui.Input("UsernameField", login.transform);
        InputField password = Ui.Input("PasswordField", login.transform);
        login.usernameField = username;
        // The button calls LoginController.OnLoginButtonClick, which is why the controllers are
        // created before the form.
        login.loginButton = Ui.Button("LoginBtn", login.transform, loginController.OnLoginButtonClick);
        Toggle rememberMe = Ui.Image("RememberMe", login.transform).gameObject.AddComponent<Toggle>();
        Ui.Text("Label", rememberMe.transform).text = "Remember me";
        // The toggle's new value is ignored; UIManager.RemeberToggle is called on every change.
        rememberMe.onValueChanged.AddListener(delegate (bool on) { ui.RemeberToggle(); });
        login.rememberMe = rememberMe;
        ui.rememberMeT = rememberMe;
        login.loader = Ui.Image("Loader", login.transform).gameObject;
        login.loader.AddComponent<Animator>();
        login.loader.SetActive(false);
        Text loginError = Ui.Text("LoginErrorTxt", login.transform);
        Text version = Ui.Text("VersionTxt", login.transform);
        // Explicit navigation: down from the username goes to the password, and down from the
        // password goes to the login button.
        Navigate(username, password);
        Navigate(password, login.loginButton);

        ui.lobby = Ui.Image("Lobby", front).gameObject;
        ui.lobby.AddComponent<LobbyCS>();
        // Each tile is named gameName plus "Tile", for example "TC1Tile", with indexes 0 to 3 in
        // the order they are added.
        Tile("TC1", 0, "TRIPLE CHANCE TIMER", ui.lobby.transform);
        Tile("STW1", 1, "SPIN2WIN", ui.lobby.transform);
        Tile("JJ1", 2, "JEETO JOKER", ui.lobby.transform);
        Tile("AB1", 3, "DOUBLE CHANCE TIMER", ui.lobby.transform);
        ui.lobby.SetActive(false);

        // The signal image and its status text are handed to LoginController at the end.
        Image signal = Ui.Image("Signal", front);
        Text signalStatus = Ui.Text("SignalStatusTxt", signal.transform);

        // Header: the lobby tab and the game tab must stay its first two children.
        Header header = BuildHeader(ui, root);

        // Only GameLoader gets a slider; StwLoader has just its status text.
        ui.gameLoader = Loader("GameLoader", root, true);
        ui.stwLoader = Loader("StwLoader", root, false);

        ui.passwordDialog = Panel("PasswordDialog", root, "Change password");
        GameObject passwordDialog = ui.passwordDialog;
        // The delegate captures this local, so the button hides this dialog only.
        Ui.Button("CloseBtn", passwordDialog.transform, delegate { passwordDialog.SetActive(false); });

        ui.retryConPanel = Panel("RetryConPanel", root, "Connection lost.");
        Ui.Button("RetryBtn", ui.retryConPanel.transform, loginController.Reconnect);

        ui.networkErrorPanel = Panel("NetworkErrorPanel", root, "Network error: the server cannot be reached.");
        GameObject networkError = ui.networkErrorPanel;
        // Hides the error panel first, then asks the controller to reconnect.
        Ui.Button("NetworkRetryBtn", networkError.transform, delegate
        {
            networkError.SetActive(false);
            loginController.Reconnect();
        });

        ui.signupPanel = Panel("SignupPanel", root, "Sign up");
        ui.signupPanel.AddComponent<Signup>();

        ui.bulletinBoard = Panel("BulletinBoard", root, "Bulletin board: welcome to the game room.");
        BulletinBoard board = ui.bulletinBoard.AddComponent<BulletinBoard>();
        // Closing goes through BulletinBoard.Enable(false), which deactivates the board's object.
        Ui.Button("BulletinCloseBtn", board.transform, delegate { board.Enable(false); });

        ui.updateDialog = Panel("UpdateDialog", root, "A new version is available. Please update the game.");

        // No panel text; the AlertDialog component gets its own AlertMsgTxt instead.
        ui.alertDialog = Panel("AlertDialog", root, null);
        AlertDialog alert = ui.alertDialog.AddComponent<AlertDialog>();
        alert.msgTxt = Ui.Text("AlertMsgTxt", alert.transform);
        alert.okBtn = Ui.Button("AlertOkBtn", alert.transform, alert.OnOkButtonClick);

        ui.popUpMsg = Panel("PopUpMsg", root, null);
        // This text is reachable only by name; it is not stored on UIManager.
        Ui.Text("PopUpMsgTxt", ui.popUpMsg.transform);

        // Not stored on UIManager; only LoginController receives it, as msgBox, with its text as
        // errorText.
        GameObject msgBox = Panel("MsgBox", root, null);
        Text msgText = Ui.Text("MsgTxt", msgBox.transform);
        Ui.Button("MsgOkBtn", msgBox.transform, delegate { msgBox.SetActive(false); });

        ui.winParticlePrefab = Ui.Prefab("WinParticle");
        ui.winParticlePrefab.AddComponent<ParticleSystem>();
        // Every sprite is the same blank one, so swapping tab or password sprites changes nothing
        // visible.
        ui.tabEnableSprite = Ui.Blank;
        ui.tabDisableSprite = Ui.Blank;
        ui.pwdEnable = Ui.Blank;
        ui.pwdDisable = Ui.Blank;
        // A one-element array holding the version text from the login form.
        ui.gameVersion = new Text[] { version };

        // These fields are filled once all objects exist. The header texts come from BuildHeader,
        // so the header has to be built before this block runs.
        loginController.nameInput = username;
        loginController.passInput = password;
        loginController.loginButton = login.loginButton;
        loginController.loginErrorTxt = loginError;
        loginController.errorText = msgText;
        loginController.msgBox = msgBox;
        loginController.signalBG = signal;
        loginController.signalStatusMsg = signalStatus;
        loginController.LobbyUserNameTxt = header.usernameTxt;
        loginController.LobbyBalanceTxt = header.balChipTxt;
        loginController.onlineSprite = Ui.Blank;
        loginController.offlineSprite = Ui.Blank;

        gameController.alertBox = ui.alertDialog;
        gameController.alertMsgTxt = alert.msgTxt;
        // An empty array, so anything looping over these buttons finds none.
        gameController.notResBtns = new GameObject[0];

        // Host.Setup has set Host.Address and Host.Port before Build runs; the zone keeps its
        // default.
        SFSConnect connect = Ui.Add<SFSConnect>("SFSConnect", null);
        connect.host = Host.Address;
        connect.port = Host.Port;

        AudioManager audio = Ui.Add<AudioManager>("AudioManager", null);
        audio.musicSound = audio.gameObject.AddComponent<AudioSource>();
        audio.effectsSound = audio.gameObject.AddComponent<AudioSource>();
        audio.wheelSpinSound = audio.gameObject.AddComponent<AudioSource>();
        // One blank clip per enum value, so every value indexes a clip as long as the values run
        // from 0. Effects has seven, 0 to 6.
        audio.musicClips = Clips(System.Enum.GetValues(typeof(Music)).Length);
        audio.effectsClips = Clips(System.Enum.GetValues(typeof(Effects)).Length);
        audio.wheelSpinClipJJ = new AudioClip();
        audio.wheelSpinClipTC = new AudioClip();
        audio.wheelSoundClipAB = new AudioClip();

        Ui.Add<AssetLoader>("AssetLoader", null);
    }

    static Header BuildHeader(UIManager ui, Transform root)
    {
        ui.header = Ui.Image("Header", root).gameObject;
        Header header = ui.header.AddComponent<Header>();
        Transform t = header.transform;

        // LobbyTab and GameTab are added before anything else, which makes them the header's
        // children 0 and 1.
        header.lobbyTab = Ui.Button("LobbyTab", t, header.OnSelectLobby);
        ui.lobbyTab = header.lobbyTab.gameObject;
        ui.lobbyText = Ui.Text("LobbyText", header.lobbyTab.transform);
        ui.lobbyText.text = "LOBBY";

        header.tcTab = Ui.Button("GameTab", t, header.OnSelectTC);
        ui.tripleChanceTab = header.tcTab.gameObject;
        ui.GameNameTxt = Ui.Text("GameNameTxt", header.tcTab.transform);
        // The close button is a child of the game tab, not of the header.
        header.closeGameBtn = Ui.Button("CloseGameBtn", header.tcTab.transform, header.CloseTripleChance);

        header.welcomeImg = Ui.Image("WelcomeImg", t);
        header.usernameTxt = Ui.Text("UsernameTxt", t);
        header.balance = Ui.Image("Balance", t).gameObject;
        // game1BalTrans and game1KeyTrans are the transforms of the Balance object and the key
        // button themselves.
        header.game1BalTrans = header.balance.transform;
        header.balTxt = Ui.Text("BalTxt", header.balance.transform);
        header.balTxt.text = "Balance";
        header.balChipTxt = Ui.Text("BalChipTxt", header.balance.transform);
        header.balChipTxt.gameObject.AddComponent<Shadow>();
        header.amuseTxt = Ui.Text("AmuseTxt", t);
        header.amuseTxt.text = "For amusement only";

        header.keyBtn = Ui.Button("KeyBtn", t, header.OnPasswordChange);
        ui.keyBtn = header.keyBtn.gameObject;
        header.game1KeyTrans = header.keyBtn.transform;
        header.exitBtn = Ui.Button("ExitBtn", t, header.CloseLobby);
        // Minimize goes to UIManager, not to Header.
        header.minBtn = Ui.Button("MinBtn", t, ui.OnMinimizeButtonClick);

        header.game1BalSprite = Ui.Blank;
        header.game2BalSprite = Ui.Blank;
        header.game1EnableKeySprite = Ui.Blank;
        header.game1DisableKeySprite = Ui.Blank;
        header.game2KeySprite = Ui.Blank;
        header.game1ExitNormalSprite = Ui.Blank;
        header.game1ExitPressedSprite = Ui.Blank;
        header.game1MinNormalSprite = Ui.Blank;
        header.game1MinPressedSprite = Ui.Blank;
        return header;
    }

    static void Tile(string gameName, int index, string label, Transform lobby)
    {
        ImageHover tile = Ui.Image(gameName + "Tile", lobby).gameObject.AddComponent<ImageHover>();
        tile.gameName = gameName;
        tile.index = index;
        Ui.Text("Label", tile.transform).text = label;
    }

    static GameObject Loader(string name, Transform root, bool slider)
    {
        GenericLoader loader = Ui.Image(name, root).gameObject.AddComponent<GenericLoader>();
        if (slider)
        {
            // The slider is a child named "Slider".
            loader.slider = Ui.Add<Slider>("Slider", loader.transform);
        }
        loader.status = Ui.Text("StatusTxt", loader.transform);
        return loader.gameObject;
    }

    // An inactive panel with an optional message.
    static GameObject Panel(string name, Transform root, string message)
    {
        GameObject panel = Ui.Image(name, root).gameObject;
        if (message != null)
        {
            Ui.Text("Txt", panel.transform).text = message;
        }
        // Deactivated after its text is added, so the whole panel starts hidden and Host.Find
        // reaches it only in its inactive pass.
        panel.SetActive(false);
        return panel;
    }

    static void Navigate(Selectable from, Selectable down)
    {
        // A new Navigation sets no other targets, so down is the only direction defined.
        Navigation navigation = new Navigation();
        navigation.mode = Navigation.Mode.Explicit;
        navigation.selectOnDown = down;
        from.navigation = navigation;
    }

    static AudioClip[] Clips(int count)
    {
        // A count of zero gives an empty array.
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++)
        {
            clips[i] = new AudioClip();
        }
        return clips;
    }
}
