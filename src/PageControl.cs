using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Previous/next buttons and the page number of a paged list. The blocker covers the buttons while
/// a page is loading.
/// </summary>
public class PageControl : MonoBehaviour
{
    public Button decreaseBtn;
    public Button increaseBtn;
    public Text pageNumberTxt;
    public GameObject blocker;

    public void AddListeners(UnityAction action, bool increase)
    {
        if (increase)
        {
            increaseBtn.onClick.AddListener(action);
        }
        else
        {
            decreaseBtn.onClick.AddListener(action);
        }
    }

    public void RemoveListeners()
    {
        decreaseBtn.onClick.RemoveAllListeners();
        increaseBtn.onClick.RemoveAllListeners();
    }

    public void EnableBlocker(bool enable)
    {
        blocker.SetActive(enable);
    }
}
