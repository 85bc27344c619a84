using UnityEngine;

public class InputController : MonoBehaviour
{
    public static InputController instance;

    public Camera uiCamera;
    public bool isTutorialMode;

    void Awake()
    {
        instance = this;
    }

    public static InputController GetInstance()
    {
        return instance;
    }

    // Gives the UI back its taps (NGUI's UICamera on the UI camera).
    public void EnableUITouches()
    {
        UICamera uiInput = uiCamera.GetComponent<UICamera>();
        if (uiInput != null)
        {
            uiInput.enabled = true;
        }
    }
}
