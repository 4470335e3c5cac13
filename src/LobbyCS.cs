using UnityEngine;

using Aptitude;

/// <summary>
/// The lobby: one tile per game, each joining the room named by its gameName. The bulletin board
/// is shown once on the first lobby after showBanner is set.
/// </summary>
public class LobbyCS : MonoBehaviour
{
    public bool showBanner;

    void Start()
    {
        ImageHover[] tiles = GetComponentsInChildren<ImageHover>(true);

        foreach (ImageHover tile in tiles)
        {
            tile.onClick = OnGameSelected;
        }
    }

    void OnGameSelected(string gameName, int index)
    {
        Debug.Log("Joining " + gameName);

        SFSConnect.Instance.JoinRoom(gameName);
    }

    public void OnLobbyJoined()
    {
        UIManager.Instance.RestLoginAndLobby(false, true);
        UIManager.Instance.EnableHeader(true);

        Header header = UIManager.Instance.header.GetComponent<Header>();
        header.SwitchToLobby();
        header.ToggleLoobyFontOpacity(false);

        // No game is open in the lobby, so only the lobby tab shows.
        UIManager.Instance.SwapLobbyTabSprite(true);
        UIManager.Instance.lobbyTab.SetActive(true);
        UIManager.Instance.tripleChanceTab.SetActive(false);

        if (showBanner)
        {
            UIManager.Instance.bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
            showBanner = false;
        }
    }
}
