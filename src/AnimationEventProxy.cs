using System;
using UnityEngine;

/// <summary>
/// Sits on an object with an Animator and passes its animation events on to whoever listens,
/// since animation events can only call methods on the animated object itself.
/// </summary>
public class AnimationEventProxy : MonoBehaviour
{
	public event Action<string> OnEvent;

	/// <summary>
	/// Called by an animation event with the event's name.
	/// </summary>
	public void SendAnimationEvent(string a_Event)
	{
		if (OnEvent != null)
		{
			OnEvent(a_Event);
		}
	}
}
