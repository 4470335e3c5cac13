/*
 * Publishes the last awakened panel's image and text through a static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstructionPanel : MonoBehaviour
{
	public Image BG;
	public Text Txt;
	public static InstructionPanel instance{ get; set;}

    private void Awake()
	{
		instance = this;
	}
}
