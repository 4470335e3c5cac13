using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The frame of a card seat. GameJoker sets currentSprite (the win frame) and plays it on the card
/// that was drawn; the seat puts its own frame back when it is cleared for the next round.
/// </summary>
public class SpriteChangeJJ : MonoBehaviour {

	public Sprite currentSprite;

	public void PlayAnimation()
	{
		GetComponent<Image> ().sprite = currentSprite;
	}
}
