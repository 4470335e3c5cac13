/*
 * Swaps an Image between normal and highlight sprites as the pointer enters and leaves, resets it
 * to normal on enable, and on click calls onClick with gameName and index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ImageHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public System.Action<string, int> onClick;
    public string gameName;
    public int index;

    public Sprite highlightSprite;
    public Sprite normalSprite;

    public void OnEnable()
    {
        // A null sprite skips the swap, leaving the current sprite.
        if (normalSprite != null)
        {    
                GetComponent<Image>().sprite = normalSprite;
        }
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (highlightSprite != null)
        {
            GetComponent<Image>().sprite = highlightSprite;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (normalSprite != null)
        {
            
                GetComponent<Image>().sprite = normalSprite;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // With no listener assigned, a click does nothing.
        if(onClick!=null)
        {
            onClick(gameName, index);
        }
    }
}
