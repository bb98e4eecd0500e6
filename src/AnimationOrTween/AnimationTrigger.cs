/*
 * Defines the options for playing a tween: which direction to play, whether a disabled target is
 * enabled first, and when the target is deactivated afterward. Direction and DisableCondition use
 * matching signed values, with the reverse case at -1 and the forward case at 1.
 */
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction
	{
		[Tooltip("Play the tween backwards")]
		Reverse = -1,
		[Tooltip("Toggle based on the previous direction. If the tween finished playing forward, playing it again will make it go in reverse. Such behaviour is the most common for toggle-like tweens such as color, scale, rotation, etc")]
		Toggle,
		[Tooltip("Play the tween forward")]
		Forward,
	}

	public enum EnableCondition
	{
		/// <summary>
		/// Implicitly numbered 0, so an unset field of this type defaults to doing nothing.
		/// </summary>
		DoNothing,
		[Tooltip("Enable the object and then play the tweens")]
		EnableThenPlay,
		[Tooltip("Play the tweens regardless of the state of the object")]
		IgnoreDisabledState,
	}

	public enum DisableCondition
	{
		[Tooltip("Disable after playing the tween in a reverse direction. Use for tweens that appear 'on' when in a backwards position")]
		DisableAfterReverse = -1,
		[Tooltip("Tween will not affect the active state of the target")]
		DoNotDisable,
		[Tooltip("Disable after playing the tween in a forward direction. Use for fade-out to disable the game object by the end")]
		DisableAfterForward,
	}
}
