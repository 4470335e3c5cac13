using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message with an OK button that closes it. The OK button can be hidden for messages the user
/// must not dismiss.
/// </summary>
public class AlertDialog : MonoBehaviour
{
    public Text msgTxt;
    public Button okBtn;

    public void SetText(string msg)
    {
        msgTxt.text = msg;
    }

    public void ButtonEnable(bool enable)
    {
        okBtn.gameObject.SetActive(enable);
    }

    public void OnOkButtonClick()
    {
        gameObject.SetActive(false);
    }
}
