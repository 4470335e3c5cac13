/*
 * SetProgress stores a value that Update copies into the slider each frame when one is assigned;
 * UpdateText sets the status label.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericLoader : MonoBehaviour
{
    public Slider slider;
    public float progress;
    public Text status;

    public void UpdateText(string data)
    {
        status.text = data;
    }

    void Update()
    {
        if(slider)
        slider.value = progress;
    }

    public void SetProgress(float progress)
    {
        this.progress = progress;
    }
}
