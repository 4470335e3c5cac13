// Part of the host, the stand-in for what the Unity editor's scenes and prefabs hold: small
// helpers that make the objects and widgets a scene is built of. Art is a blank Sprite.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public static class Ui
{
    public static Sprite Blank = new Sprite();

    public static GameObject Obj(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    public static T Add<T>(string name, Transform parent) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    public static Text Text(string name, Transform parent)
    {
        return Add<Text>(name, parent);
    }

    public static Image Image(string name, Transform parent)
    {
        Image image = Add<Image>(name, parent);
        image.sprite = Blank;
        return image;
    }

    public static Button Button(string name, Transform parent, UnityAction onClick)
    {
        Image image = Image(name, parent);
        Button button = image.gameObject.AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    public static InputField Input(string name, Transform parent)
    {
        Image image = Image(name, parent);
        return image.gameObject.AddComponent<InputField>();
    }

    // The chips of a game under `parent`, one HoverButton each, side by side; the game's selectedChip.
    public static GameObject[] Chips(int[] values, Transform parent)
    {
        GameObject[] chips = new GameObject[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            Button chip = Button("Chip" + values[i], parent, null);
            chip.gameObject.AddComponent<HoverButton>().chips = values[i];
            chip.transform.localPosition = new Vector3(60f * i, 0f, 0f);
            Text("Value", chip.transform).text = values[i].ToString();
            chips[i] = chip.gameObject;
        }
        return chips;
    }

    public static Sprite[] Sprites(int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = Blank;
        }
        return sprites;
    }

    // A prefab: an asset outside the scenes, copied with Instantiate.
    public static GameObject Prefab(string name)
    {
        GameObject go = new GameObject(name);
        Engine.Prefab(go);
        return go;
    }
}
