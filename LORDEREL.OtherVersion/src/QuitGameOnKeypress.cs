/*
 * Component exposing a KeyCode field, key, set in the Inspector.
 */
using UnityEngine;

public class QuitGameOnKeypress : MonoBehaviour
{
    public KeyCode key;
}
