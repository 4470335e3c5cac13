using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The win dialog of the TC1 table: the total win and the wins of the single, double and triple
/// sections.
/// </summary>
public class WinDialog : MonoBehaviour {
	public Text winTxt;
	public Text singleWinTxt, doubleWinTxt, tripleWinTxt;

	public void SetWinData (string winChips, string singleWinChips, string doubleWinChips, string tripleWinChips) {

		winTxt.text = winChips;
		singleWinTxt.text = singleWinChips;
		doubleWinTxt.text = doubleWinChips;
		tripleWinTxt.text = tripleWinChips;
	}

	public void EnableDialog(bool enable)
	{
		this.gameObject.SetActive (enable);
	}
}
