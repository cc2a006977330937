/*
 * Opens the touch-screen keyboard on demand and copies its text into inputStr every frame. When
 * the keyboard reports done, the final text is saved in PlayerPrefs under "GameChatInfo", and the
 * open flag is cleared so the keyboard can be opened again.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class InputController : MonoBehaviour
{

    public string inputStr = "";

    public string tempStr = "";

    private TouchScreenKeyboard keyboard;

    public bool isBoadrOpen = false;

    // Update is called once per frame
    void Update()
    {
        if (keyboard != null)
        {
            if (keyboard.done)
            {
                inputStr = keyboard.text;
                tempStr = "";
                isBoadrOpen = false;
                PlayerPrefs.SetString("GameChatInfo", inputStr);
                return;
            }

            inputStr = keyboard.text;
        }

    }

    public void OnClickDuihua()
    {
        // Stops a second keyboard from opening while one is still in use.
        if (!isBoadrOpen)
        {
            keyboard = TouchScreenKeyboard.Open(tempStr);
            isBoadrOpen = true;
            
        }
    }
}
