/*
 * Shows a win dialog whose text shows only the single-win amount. Hiding it through DisableDia
 * also sets its scale back to one.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WindialogSTW : MonoBehaviour {
	public Text winTxt;
	public void SetWinData (string winChips, string singleWinChips, string doubleWinChips, string tripleWinChips) {

		winTxt.text = singleWinChips;
	}

	public void EnableDialog(bool enable)
	{
		this.gameObject.SetActive (enable);
	}

	public void DisableDia()
	{
		this.gameObject.SetActive (false);
		// The scale goes back to one every time the dialog hides this way.
		Resize ();
	}
	public void Resize(){
		this.gameObject.transform.localScale = new Vector3 (1f, 1f, 1f);
	}
}
