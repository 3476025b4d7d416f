/*
 * Requires a SpriteRenderer and exposes two Inspector buttons, named Square and Circle.
 */
using Pearl;
using UnityEngine;

namespace LORDEREL
{
	[RequireComponent(typeof(SpriteRenderer))]
	public partial class AnimationFadeManager : MonoBehaviour
	{
		[InspectorButton("Square")]
		public bool setSquare;

		[InspectorButton("Circle")]
		public bool setCircle;
	}
}
