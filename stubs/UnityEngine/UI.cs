// Part of the stand-in for the Unity engine: UnityEngine.UI widgets as plain state (nothing is drawn).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public TextAnchor alignment;
    }

    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        public Sprite sprite;
        public float fillAmount = 1f;
        public Type type;
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
    }

    public struct Navigation
    {
        public enum Mode
        {
            None,
            Horizontal,
            Vertical,
            Automatic,
            Explicit
        }

        public Mode mode;
        public Selectable selectOnUp;
        public Selectable selectOnDown;
        public Selectable selectOnLeft;
        public Selectable selectOnRight;
    }

    // Neighbours come from navigation in Explicit mode only (the stand-in has no layout to search).
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Navigation navigation;
        public SpriteState spriteState;

        public virtual Selectable FindSelectableOnLeft()
        {
            return navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnLeft : null;
        }

        public virtual Selectable FindSelectableOnRight()
        {
            return navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnRight : null;
        }

        public virtual Selectable FindSelectableOnUp()
        {
            return navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnUp : null;
        }

        public virtual Selectable FindSelectableOnDown()
        {
            return navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnDown : null;
        }

        public virtual void Select()
        {
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // A click runs the listeners if the button is active, enabled and interactable.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable && eventData.button == PointerEventData.InputButton.Left)
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on != value)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable && eventData.button == PointerEventData.InputButton.Left)
            {
                isOn = !isOn;
            }
        }
    }

    public class Slider : Selectable
    {
        public float value;
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        public enum ContentType
        {
            Standard,
            Autocorrected,
            IntegerNumber,
            DecimalNumber,
            Alphanumeric,
            Name,
            EmailAddress,
            Password,
            Pin,
            Custom
        }

        // Setting text fires nothing (stand-in).
        public string text = "";
        public ContentType contentType;

        public void ActivateInputField()
        {
            Select();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            ActivateInputField();
        }
    }

    public class BaseMeshEffect : UIBehaviour
    {
    }

    public class Shadow : BaseMeshEffect
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
    }

    public class Outline : Shadow
    {
    }
}
