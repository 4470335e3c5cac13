/*
 * Handles the login panel's keyboard input and loader. Tab moves the selection to the selectable
 * below the current one, clicking into it when it is an input field. Return or Enter calls
 * OnLoginButtonClick on the LoginController found on "Main Camera". PlayLoaderAnim and
 * StopLoaderAnim show and hide the loader's Animator object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using Aptitude;

public class Login : MonoBehaviour
{
    public Image clsBtnHolderBg;
    Animator animator;
    public GameObject loader;
    public Button loginButton;
    public InputField usernameField;

    EventSystem system;

    public Toggle rememberMe;

    void Start()
    {
        system = EventSystem.current;

        // The animator must be fetched here before PlayLoaderAnim or StopLoaderAnim is called.
        animator = loader.GetComponent<Animator>();

        system.SetSelectedGameObject(loginButton.gameObject, new BaseEventData(system));
    }

    /// <summary>
    /// Runs each time the panel is enabled and puts the caret back in the username field.
    /// </summary>
    void OnEnable()
    {
        usernameField.Select();
        usernameField.ActivateInputField();
    }


    public void OnSignUp()
    {
        UIManager.Instance.signupPanel.SetActive(true);        
    }

    public void EnableBtnHolderBg(bool enable)
    {
        clsBtnHolderBg.gameObject.SetActive(enable);
    }

    public void PlayLoaderAnim()
    {
        animator.gameObject.SetActive(true);
        // A transition time of zero jumps straight into the "loadersmall" state.
        animator.CrossFade("loadersmall", 0);
    }

    public void StopLoaderAnim()
    {
        animator.gameObject.SetActive(false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            if (system.currentSelectedGameObject)
            {
                // Navigation follows the Selectable's down neighbour. Nothing happens when there
                // is none.
                Selectable next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
                if (next != null)
                {
                    InputField inputfield = next.GetComponent<InputField>();
                    if (inputfield != null)
                        inputfield.OnPointerClick(new PointerEventData(system));

                    system.SetSelectedGameObject(next.gameObject, new BaseEventData(system));
                }
            }
        }

        // Return, keypad Enter and the "enter" key name all submit, each once per key press.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown("enter"))
        {
            LoginController loginController = GameObject.Find("Main Camera").GetComponent<LoginController>();

            loginController.OnLoginButtonClick();
        }
    }
}

/// <summary>
/// Has only a parameterless constructor and carries no data, so it is identified by its type alone.
/// </summary>
public class MaxLimitReachedException : System.Exception
{
    public MaxLimitReachedException(): base()
    {
    }
}
