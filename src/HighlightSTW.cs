/*
 * Drives a frame highlight. Start caches the frame's Animator and stops it. PlayHighlightAnim
 * jumps to the WheelFrame state at once, and StopHighlightAnim disables the Animator and restores
 * the static frame sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighlightSTW : MonoBehaviour {

	public GameObject frame;
	private Animator animator;
	public UnityEngine.Sprite frameImage;
	public GameObject HighLightBG;
	// Use this for initialization
	void Start () {
		animator = frame.GetComponent<Animator> ();
		StopHighlightAnim ();
	}
	public void Reset()
	{
		HighLightBG.SetActive (false);
	}
	public void PlayHighlightAnim()
	{
		animator.enabled = true;
		animator.speed = 1;
		animator.CrossFade ("WheelFrame", 0);
	}
	public void StopHighlightAnim()
	{
		// Skips the stop if it runs before Start has cached the Animator.
		if (animator != null) {
			animator.speed = 1;
			animator.enabled = false;
			frame.GetComponent<Image> ().sprite = frameImage;
		}
	}
}
