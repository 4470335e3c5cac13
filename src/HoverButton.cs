/*
 * Makes a chip button in a row of sibling chips selectable: a click stores its chips value in
 * UIManager.curChip, marks it selected and clears the others, with scaling and highlight placement
 * that depend on the game type. Hover enlarges it in TC1, and in JJ1 Update keeps the joker
 * highlight over the selected chip every frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HoverButton : HandCursorButton, IPointerEnterHandler, IPointerExitHandler
{
    public int chips;
    public bool selected { get; set; }

    // Use this for initialization    
    void Start()
    {

        // Requires a Button on the same object; the chips value is read when the click happens, so
        // later changes to it take effect.
        GetComponent<Button>().onClick.AddListener(
            delegate {
                SelectChip(chips);
            });

    }

    void Update()
    {
        switch(UIManager.Instance.gameType)
        {
            // Only JJ1 is handled; each frame the selected chip copies its local position onto the
            // joker's chipHighlight.
            case UIManager.GameType.JJ1:
                {
                    if (selected)
                    {
                        UIManager.Instance.game.GetComponent<GameJoker>().chipHighlight.localPosition = transform.localPosition;
                    }
                   

                }
                break;


        }

    }

    /// <summary>
    /// Because this class lists IPointerEnterHandler again, the interface maps to this hiding
    /// method instead of the base one, so the base handler is called explicitly.
    /// </summary>
    public new void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:
                {
                    transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                }
                break;


        }

  
    }

    public new void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);

        // A selected chip keeps its 1.2 scale after the pointer leaves; only unselected ones
        // shrink back.
        if (!selected)
        {
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    {
                        transform.localScale = new Vector3(1f, 1f, 1f);
                    }
                    break;


            }


        }
    }

    private void SelectChip(int chip)
    {
        // The chip sound plays for every game type, even ones with no branch below, which
        // otherwise change nothing.
        AudioManager.Instance.PlayMusic(Music.CHIPS);
        switch(UIManager.Instance.gameType)
        {
            case UIManager.GameType.AB1:
            case UIManager.GameType.TC1:
                {
                    // Unlike the other branches, this loop assumes every sibling has a
                    // HoverButton.
                    int count = transform.parent.childCount;

                    for (int i = 0; i < count; i++)
                    {
                        transform.parent.GetChild(i).transform.localScale = new Vector3(1f, 1f, 1f);
                        transform.parent.GetChild(i).GetComponent<HoverButton>().selected = false;
                    }

                    UIManager.Instance.curChip = chip;

                    transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

                    selected = true;
                }
                break;
            case UIManager.GameType.GameS2W:
                {
                    // This 0.95 does not last: the sibling loop includes this object and resets it
                    // to 1.
                    transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);

                    AudioManager.Instance.PlayMusic(Music.CHIPS);

                    int count = transform.parent.childCount;

                    for (int i = 0; i < count; i++)
                    {
                        transform.parent.GetChild(i).transform.localScale = new Vector3(1f, 1f, 1f);
                        if(transform.parent.GetChild(i).GetComponent<HoverButton>())
                            transform.parent.GetChild(i).GetComponent<HoverButton>().selected = false;
                    }

                    UIManager.Instance.curChip = chip;

                    transform.localScale = new Vector3(1f, 1f, 1f);

                    UIManager.Instance.game.GetComponent<GameSpin>().chipHighLight.SetActive(true);

                    // Uses world position, so the highlight lands on the chip even under a
                    // different parent.
                    UIManager.Instance.game.GetComponent<GameSpin>().chipHighLight.transform.position = transform.position;



                    selected = true;
                }
                break;
            case UIManager.GameType.JJ1:
                {
                    AudioManager.Instance.PlayMusic(Music.CHIPS);

                    int count = transform.parent.childCount;

                    for (int i = 0; i < count; i++)
                    {
                        transform.parent.GetChild(i).transform.localScale = new Vector3(1f, 1f, 1f);
                        if (transform.parent.GetChild(i).GetComponent<HoverButton>())
                            transform.parent.GetChild(i).GetComponent<HoverButton>().selected = false;
                    }

                    UIManager.Instance.curChip = chip;

                    // No highlight is moved here; Update places it once selected is true.
                    transform.localScale = new Vector3(1f, 1f, 1f);

                    selected = true;
                }
                break;


        }


        
    }
}
