/*
 * Runs the login and connection flow. Start shows the front panel, subscribes a handler to each
 * SFSConnect event and calls Reconnect, which connects only when no live connection exists.
 * OnConnection(true) enables the login fields, and the login button sends the credentials; on
 * success, the lobby data fills the header and GameController's user name and balance. Joining a
 * room maps its name to a game type for UIManager. Logout, leaving a room and a lost connection
 * each stop the running game through the GameController found on "Main Camera", then differ in
 * which panels they show.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;

using Aptitude;

namespace Aptitude
{
    public class LoginController : MonoBehaviour
    {
        public InputField nameInput, passInput;
        public Button loginButton;
        public Text errorText;

        public Text loginErrorTxt;

        public GameObject msgBox;

        public Image signalBG;
        public Text signalStatusMsg;
        public Text LobbyUserNameTxt;
        public Text LobbyBalanceTxt;

        public Sprite offlineSprite;
        public Sprite onlineSprite;

        void Start()
        {
            UIManager.Instance.frontPanel.SetActive(true);

            UIManager.Instance.RestLoginAndLobby(true, false);

            // Keeps the player running while the window lacks focus.
            Application.runInBackground = true;

            SFSConnect.Instance.onConnection += OnConnection;
            SFSConnect.Instance.onConnectionLost += OnConnectionLost;
            SFSConnect.Instance.onLogout += OnLogout;
            SFSConnect.Instance.onUDPInitSuccess += OnUDPInitSuccess;
            SFSConnect.Instance.onUDPInitFailure += OnUDPInitFailure;
            SFSConnect.Instance.onError += ShowErrorAndMsg;
            SFSConnect.Instance.onLoginError += OnLoginError;
            SFSConnect.Instance.onLoginSuccess += OnLoginSuccess;
            SFSConnect.Instance.onLobbyDataRecieved += OnLobbyDataRecieved;
            SFSConnect.Instance.onRoomJoined += OnRoomJoined;
            SFSConnect.Instance.onConStatusUpdate += OnUpdateConnectionStatus;

            SFSConnect.Instance.onUserLeaveRoom += OnUserLeaveRoom;

            errorText.text = string.Empty;

            // Handlers are subscribed before connecting, so OnConnection is already registered
            // when the connection reports back.
            Reconnect();
        }

        public void Reconnect()
        {
            // The fields stay disabled until OnConnection(true) turns them back on.
            EnableLoginUI(false);

            // There are three paths: never initialized, initialized and connected, or initialized
            // but disconnected. Only the connected path skips InitSmartFox and Connect and calls
            // OnConnection(true) directly.
            if (!SFSConnect.IsInitialized)

            {
                SFSConnect.Instance.InitSmartFox();
                SFSConnect.Instance.Connect();

            }

            else
            {
                if (SFSConnect.IsConnected)
                {
                    OnConnection(true);
                }
                else
                {
                    SFSConnect.Instance.InitSmartFox();
                    SFSConnect.Instance.Connect();
                }
            }
        }

       

        /// <summary>
        /// Clears the previous error and starts the loader. The outcome arrives through
        /// OnLoginSuccess or OnLoginError, and each of them stops the loader.
        /// </summary>
        public void OnLoginButtonClick()
        {
            loginErrorTxt.text = string.Empty;

            UIManager.Instance.login.GetComponent<Login>().PlayLoaderAnim();

            SFSConnect.Instance.SendLoginRequest(nameInput.text, passInput.text);

        }

        void EnableLoginUI(bool enable)
        {
            nameInput.interactable = enable;
            passInput.interactable = enable;
            loginButton.interactable = enable;

            // Focus moves to the name field even when the fields are being disabled.
            nameInput.Select();
            nameInput.ActivateInputField();
        }

        public void ShowErrorAndMsg(string msg)
        {
            msgBox.SetActive(true);

            errorText.text = msg;
        }

        // when room joined
        void OnRoomJoined(string roomName)
        {
            Debug.Log("roomName: " + roomName);

            UIManager.Instance.RestLoginAndLobby(false, false);

            // Any other room name switches no game, although the login and lobby were already
            // reset above.
            switch (roomName)
            {
                case "TC1":
                    UIManager.Instance.SwitchGame(UIManager.GameType.TC1);
                    break;

                case "JJ1":
                    UIManager.Instance.SwitchGame(UIManager.GameType.JJ1);
                    break;

                case "STW1":
                    UIManager.Instance.SwitchGame(UIManager.GameType.GameS2W);
                    break;

                case "AB1":
                    UIManager.Instance.SwitchGame(UIManager.GameType.AB1);
                    break;
            }
        }

        void OnLobbyDataRecieved(string username, string balance)
        {

            // updates lobby 
            UIManager.Instance.header.GetComponent<Header>().usernameTxt.text = "Welcome, " + username;
            UIManager.Instance.header.GetComponent<Header>().balChipTxt.text = balance;

            GameController.Instance.userName = username;
            // The balance arrives as text and is parsed with Convert.ToInt32, so "1500" becomes
            // 1500. Non-numeric text throws a FormatException.
            GameController.Instance.balance = System.Convert.ToInt32(balance);
        }

        void OnLoginError(string msg, string errorCode)
        {
            loginErrorTxt.text = msg;

            UIManager.Instance.login.GetComponent<Login>().StopLoaderAnim();

            // The code text is parsed as a number. 204 opens the update dialog, 206 shows msg in a
            // popup, and any other code only shows msg in loginErrorTxt.
            if(System.Convert.ToInt32(errorCode) == 204)
            {
                UIManager.Instance.ShowUpdateDialog();
            }

            else if(System.Convert.ToInt32(errorCode) == 206)
            {
                UIManager.Instance.ShowMsgPopUp(msg);
            }
        }

        void OnLoginSuccess()
        {
            Debug.Log("OnLogin Success");

            UIManager.Instance.SaveUser();

            // The typed credentials stay in the fields only when remember-me is set.
            if (!UIManager.Instance.rememberMe)
            {
                nameInput.text = string.Empty;
                passInput.text = string.Empty;
            }

            UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
            UIManager.Instance.login.GetComponent<Login>().StopLoaderAnim();
        }

        void OnLogout()
        {
            // Looked up by object name on each call, so a "Main Camera" object carrying a
            // GameController must exist.
            GameController gameController = GameObject.Find("Main Camera").GetComponent<GameController>();
            gameController.RemoveListener();
            
            gameController.StopAllCoroutines();

            UIManager.Instance.StopGame();
            UIManager.Instance.ClearGame();

            SFSConnect.Instance.CancelInvoke();

            UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;

            UIManager.Instance.EnableHeader(false);
            UIManager.Instance.frontPanel.SetActive(true);

            UIManager.Instance.RestLoginAndLobby(true, false);

            // Unloads the current game scene by name, or passes an empty name when no game is set.
            UIManager.Instance.UnloadGameScene(UIManager.Instance.game != null ? UIManager.Instance.game.name : string.Empty);
        }


        void OnUserLeaveRoom()
        {
            GameController gameController = GameObject.Find("Main Camera").GetComponent<GameController>();
            gameController.RemoveListener();

            UIManager.Instance.StopGame();
            UIManager.Instance.ClearGame();

            gameController.StopAllCoroutines();

            SFSConnect.Instance.CancelInvoke();

            UIManager.Instance.frontPanel.SetActive(true);

            // Unlike logout, this passes (false, true), runs the lobby's OnLobbyJoined again and
            // leaves the header unchanged.
            UIManager.Instance.RestLoginAndLobby(false, true);

            UIManager.Instance.lobby.GetComponent<LobbyCS>().OnLobbyJoined();

            UIManager.Instance.UnloadGameScene(UIManager.Instance.game != null ? UIManager.Instance.game.name : string.Empty);
        }

        void OnUDPInitSuccess()
        {
            UIManager.Instance.lobby.GetComponent<LobbyCS>().OnLobbyJoined();
        }

        void OnUDPInitFailure(string message)
        {
            ShowErrorAndMsg(message);
        }

        //When Lost Connection

        void OnConnectionLost(string message)
        {
            // Runs the same teardown as logout but leaves the game scene loaded, and it opens the
            // retry panel.
            GameController gameController = GameObject.Find("Main Camera").GetComponent<GameController>();
            gameController.RemoveListener();
            UIManager.Instance.StopGame();
            UIManager.Instance.ClearGame();

            gameController.StopAllCoroutines();

            SFSConnect.Instance.CancelInvoke();

            UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;

            UIManager.Instance.EnableHeader(false);
            UIManager.Instance.RestLoginAndLobby(true, false);
            UIManager.Instance.frontPanel.SetActive(true);
            UIManager.Instance.retryConPanel.SetActive(true);
        }

        public void OnUpdateConnectionStatus(string message)
        {
        }

        void OnConnection(bool connected)
        {
            if (connected)
            {
                UIManager.Instance.retryConPanel.SetActive(false);

                // A slow connection only shows a warning, and login is still enabled afterwards.
                if (SFSConnect.Instance.IsSlowInternetConnectivity)
                {
                    ShowErrorAndMsg("Slow Internet Connectivity. Playing Triple Chance is not recommended on this connection");
                }

                EnableLoginUI(true);
            }

            else
            {
                // On failure, the retry panel is hidden and the network error panel is shown
                // instead.
                UIManager.Instance.retryConPanel.SetActive(false);
                UIManager.Instance.networkErrorPanel.SetActive(true);
            }

        }
    }
}
