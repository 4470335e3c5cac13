using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ten tabs of the triple table, "000-099" to "900-999". Each tab is a panel named after its
/// first number ("000Pan", "100Pan", ...) whose InnerFrame holds its hundred seats; one panel shows
/// at a time, and Game's random triple bets and Tab key go to the tab shown (tripleBetTabIndex).
/// </summary>
public class tripleNumberPanelSwitch : MonoBehaviour
{
    public Game game;
    public GameObject[] tabs;
    public Button[] tabButtons;
    public Sprite tabEnabled, tabDisabled;

    /// <summary>
    /// A tab button was pressed (or the Tab key came from the single table).
    /// </summary>
    public void panSwitcher(int tab)
    {
        AudioManager.Instance.PlayMusic(Music.BUTTON);
        Switch(tab);
    }

    public void Switch(int tab)
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].SetActive(i == tab);
            tabButtons[i].GetComponent<Image>().sprite = (i == tab) ? tabEnabled : tabDisabled;
        }
        game.tripleBetTabIndex = tab;
    }

    public GameObject GetTabById(int id)
    {
        return tabs[id];
    }

    public void ResetTabs()
    {
        for (int i = 0; i < tabButtons.Length; i++)
        {
            tabButtons[i].GetComponent<Image>().sprite = tabDisabled;
        }
    }

    /// <summary>
    /// A new round starts on the first tab.
    /// </summary>
    public void Reset()
    {
        ResetTabs();
        Switch(0);
    }
}
