/*
 * Unity component that holds an Ink Story and a static event that passes a Story to its
 * subscribers.
 */
using UnityEngine;
using Ink.Runtime;

public class BasicInkExample : MonoBehaviour
{
	public Story story;
	public static event System.Action <Story> OnCreateStory;
}
