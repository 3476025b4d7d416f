/*
 * Quits the application in the frame the chosen key, Escape by default, goes down.
 */
using UnityEngine;

public class QuitGameOnKeypress : MonoBehaviour
{
    public KeyCode key = KeyCode.Escape;

    private void Update()
    {
        if (Input.GetKeyDown(key))
        {
            Application.Quit();
        }
    }
}
