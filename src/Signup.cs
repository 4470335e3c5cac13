using UnityEngine;
using UnityEngine.UI;

public class Signup : MonoBehaviour
{
    /// <summary>
    /// Clears the form and hides the panel until Login.OnSignUp shows it again.
    /// </summary>
    public void Init()
    {
        InputField[] fields = GetComponentsInChildren<InputField>(true);

        foreach (InputField field in fields)
        {
            field.text = string.Empty;
        }

        gameObject.SetActive(false);
    }
}
