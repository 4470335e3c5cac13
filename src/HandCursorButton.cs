/*
 * Implements pointer enter, exit and click with empty handlers; HoverButton derives from it and
 * calls the enter and exit ones as base methods.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HandCursorButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    private Vector2 hotSpot;

    // Use this for initialization
    void Start()
    {

    }

    public void OnPointerEnter(PointerEventData eventData)
    {

    }
    public void OnPointerClick(PointerEventData eventData)
    {

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        
    }
}
