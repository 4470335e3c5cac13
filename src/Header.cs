/*
 * Drives the top header bar: it sends close-game and logout requests through Aptitude.SFSConnect,
 * forwards tab clicks to UIManager, and reskins the bar for the lobby or a game type. Awake
 * records the starting positions of the balance and key elements, and SwitchToLobby and the TC1
 * branch of SwitchGame move them back there. Username and balance text are set from outside
 * through the internal update methods.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

public class Header : MonoBehaviour
{

    public Button tcTab, lobbyTab;
    public Button closeGameBtn;
    public Button keyBtn, exitBtn, minBtn;
    public Sprite game2BalSprite;
    public Sprite game1BalSprite;
    public Sprite game1EnableKeySprite, game1DisableKeySprite,game2KeySprite;
    public Image welcomeImg;

    public GameObject balance;
    public Transform game1BalTrans;
    /// <summary>
    /// Stored as Vector2, so restoring a position through localPosition sets z to 0; for example a
    /// captured (10, 5, 3) comes back as (10, 5, 0).
    /// </summary>
    private Vector2 game1BalVector;
    private Vector2 game2BalVector;

    public Transform game1KeyTrans;
    private Vector2 game1KeyVector;
    private Vector2 game2KeyVector;

    public Text usernameTxt,balTxt, balChipTxt, amuseTxt;

    public Sprite game1ExitNormalSprite, game1ExitPressedSprite;
    public Sprite game1MinNormalSprite, game1MinPressedSprite;
    public Sprite game2ExitNormalSprite, game2ExitPressedSprite;
    public Sprite game2MinNormalSprite, game2MinPressedSprite;

    void Awake()
    {
        // Runs before any reskin, so these are the positions as laid out in the scene;
        // game1BalTrans, balance, game1KeyTrans and keyBtn must all be assigned or Awake fails.
        game1BalVector = game1BalTrans.localPosition;
        // Game 2 positions use a fixed x and keep the current y of the balance and key objects.
        game2BalVector = new Vector2(426f, balance.transform.localPosition.y);

        game1KeyVector = game1KeyTrans.localPosition;
        game2KeyVector = new Vector2(577.3f, keyBtn.transform.localPosition.y);

    }

    // Use this for initialization
    void Start()
    {
    }

    public void CloseTripleChance()
    {
        // The command name is sent both inside the payload under cmd and as the extension request
        // name.
        SFSObject sfo = new SFSObject();
        sfo.PutUtfString("cmd", "close_game");

        Aptitude.SFSConnect.Instance.SendExtensionRequest("close_game", sfo);
    }

    public void CloseLobby()
    {
        Aptitude.SFSConnect.Instance.SendLogoutRequest();
    }


    public void OnSelectLobby()
    {
        Debug.Log("OnSelectLobby");
        // Unlike OnSelectTC, this path also activates the front panel; the two differ in the
        // second RestLoginAndLobby argument and in the SwitchTab flag.
        UIManager.Instance.frontPanel.SetActive(true);
        UIManager.Instance.RestLoginAndLobby(false, true);

        UIManager.Instance.SwitchTab(true);
    }

    public void OnSelectTC()
    {
        UIManager.Instance.RestLoginAndLobby(false, false);
        UIManager.Instance.SwitchTab(false);
    }

    public void OnPasswordChange()
    {
        UIManager.Instance.passwordDialog.SetActive(true);
    }

    /// <summary>
    /// Gray (128,128,128) when enable is true and white otherwise; the label must be the first
    /// child of lobbyTab and carry a Text component.
    /// </summary>
    public void ToggleLoobyFontOpacity(bool enable)
    {
        if (enable)
        {
            lobbyTab.transform.GetChild(0).GetComponent<Text>().color = new Color32(128, 128, 128, 255);
        }
        else
        {
            lobbyTab.transform.GetChild(0).GetComponent<Text>().color = new Color32(255, 255, 255, 255);
        }
    }


    public void EnableCloseGameBtn(bool enable)
    {
        closeGameBtn.interactable = enable;
    }


    /// <summary>
    /// Only TC1 and GameS2W are handled; any other game type leaves the header as it is.
    /// </summary>
    public void SwitchGame(UIManager.GameType gameType)
    {
        switch(gameType)
        {
            // Matches SwitchToLobby except that the key button shows the disabled sprite and
            // cannot be clicked.
            case UIManager.GameType.TC1:
                {
                    amuseTxt.gameObject.SetActive(true);
                    keyBtn.GetComponent<Image>().sprite = game1DisableKeySprite;
                    keyBtn.GetComponent<Button>().interactable = false;

                    welcomeImg.enabled = true;
                    balance.GetComponent<Image>().sprite = game1BalSprite;
                    balance.transform.localPosition = game1BalVector;

                    keyBtn.transform.localPosition = game1KeyVector;

                    usernameTxt.color = new Color32(255, 255, 255, 255);
                    balTxt.color = new Color32(255, 255, 255, 255); //balance txt
                    balChipTxt.color = new Color32(0, 0, 0, 255); //bal chip txt
                    usernameTxt.alignment = TextAnchor.MiddleLeft;

                    // Highlight and pressed both use the pressed sprite, so hovering already looks
                    // like a press.
                    SpriteState spriteState = new SpriteState();
                    spriteState.highlightedSprite = game1ExitPressedSprite;
                    spriteState.pressedSprite = game1ExitPressedSprite;
                    exitBtn.GetComponent<Image>().sprite = game1ExitNormalSprite;
                    exitBtn.spriteState = spriteState;

                    SpriteState spriteState2 = new SpriteState();
                    spriteState2.highlightedSprite = game1MinPressedSprite;
                    spriteState2.pressedSprite = game1MinPressedSprite;
                    minBtn.GetComponent<Image>().sprite = game1MinNormalSprite;
                    minBtn.spriteState = spriteState2;

                  
                    amuseTxt.color = new Color32(255, 255, 255, 255); // amu

                    // Shadow alpha 168 of 255 gives roughly two-thirds opacity; balChipTxt needs a
                    // Shadow component.
                    balChipTxt.gameObject.GetComponent<Shadow>().effectColor = new Color32(255, 255, 255, 168);
                }
                break;
            // Changes only sprites, key state, welcome image and username alignment; positions,
            // colors and button sprite states keep whatever the previous switch set.
            case UIManager.GameType.GameS2W:
                {
                    amuseTxt.gameObject.SetActive(true);
                    keyBtn.GetComponent<Image>().sprite = game1DisableKeySprite;
                    keyBtn.GetComponent<Button>().interactable = false;

                    welcomeImg.enabled = true;
                    balance.GetComponent<Image>().sprite = game1BalSprite;
                    usernameTxt.alignment = TextAnchor.MiddleLeft;
                 

                    exitBtn.GetComponent<Image>().sprite = game1ExitNormalSprite;
                    minBtn.GetComponent<Image>().sprite = game1MinNormalSprite;
                }
                break;



        }
   
    }

    /// <summary>
    /// Restores the lobby look with the same steps as the TC1 case of SwitchGame, but the key
    /// button is enabled and shows its enabled sprite.
    /// </summary>
    public void SwitchToLobby()
    {
    
        amuseTxt.gameObject.SetActive(true);
        keyBtn.GetComponent<Image>().sprite = game1EnableKeySprite;
        keyBtn.GetComponent<Button>().interactable = true;

        welcomeImg.enabled = true;
        balance.GetComponent<Image>().sprite = game1BalSprite;
        balance.transform.localPosition = game1BalVector;

        keyBtn.transform.localPosition = game1KeyVector;

        usernameTxt.color = new Color32(255, 255, 255, 255);
        balTxt.color = new Color32(255, 255, 255, 255); //balance txt
        balChipTxt.color = new Color32(0, 0, 0, 255); //bal chip txt
        usernameTxt.alignment = TextAnchor.MiddleLeft;

        SpriteState spriteState = new SpriteState();
        spriteState.highlightedSprite = game1ExitPressedSprite;
        spriteState.pressedSprite = game1ExitPressedSprite;
        exitBtn.GetComponent<Image>().sprite = game1ExitNormalSprite;
        exitBtn.spriteState = spriteState;

        SpriteState spriteState2 = new SpriteState();
        spriteState2.highlightedSprite = game1MinPressedSprite;
        spriteState2.pressedSprite = game1MinPressedSprite;
        minBtn.GetComponent<Image>().sprite = game1MinNormalSprite;
        minBtn.spriteState = spriteState2;

        
        amuseTxt.color = new Color32(255, 255, 255, 255); // amu

        balChipTxt.gameObject.GetComponent<Shadow>().effectColor = new Color32(255, 255, 255, 168);

    }

    internal void UpdateUsername(string uName)
    {
        usernameTxt.text = uName;
    }

    /// <summary>
    /// The balance is written to the chip label, not balTxt, as the plain decimal form of the
    /// integer.
    /// </summary>
    internal void UpdateBalance(int bal)
    {
        balChipTxt.text = Convert.ToString(bal);
    }
}
