using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marks the drawn number on the three wheels of the TC1 table: Game shows outerHighlight,
/// midHighlight, innerHighlight and frame one after the other as the wheels stop; Reset hides them
/// before the next spin. Stopping disables the frame's Animator and puts back frameImage.
/// </summary>
public class Highlight : MonoBehaviour {

	public GameObject frame;
	public GameObject outerHighlight, midHighlight, innerHighlight;
	private Animator animator;
	public UnityEngine.Sprite frameImage;
	// Use this for initialization
	void Start () {
		animator = frame.GetComponent<Animator> ();
		StopHighlightAnim ();
	}
	public void Reset()
	{
		outerHighlight.SetActive (false);
		midHighlight.SetActive (false);
		innerHighlight.SetActive (false);
		frame.SetActive (false);
	}
	public void StopHighlightAnim()
	{
		// Guard covers calls made before Start has fetched the Animator.
		if (animator != null) {
			animator.speed = 1;
			animator.enabled = false;
			frame.GetComponent<Image> ().sprite = frameImage;
		}
	}
}
