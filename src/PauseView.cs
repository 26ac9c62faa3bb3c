/*
 * Pauses and resumes the game as this view layer turns on and off. SetPaused shows or hides the
 * object, selects the menu's first item or clears the selection, and sets the game clock's pause
 * flag. It also runs the camera's pause effect and stops 2D physics stepping. Each character's
 * enabled CharacterBehaviour components are recorded by identity and disabled. On resume, only the
 * recorded components are re-enabled and the record is dropped.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class PauseView : ViewLayer
{
	// inspector
	[SerializeField] private Menu m_Menu;

	// internal
	private bool m_IsMenuInitialized;
	private Dictionary<Identity, List<CharacterBehaviour>> m_SuspendedBehaviours = new Dictionary<Identity, List<CharacterBehaviour>> ();
	private bool m_Debug;

	private void Start ()
	{
		if (!m_IsMenuInitialized)
		{
			m_Menu.Initialize ();
			m_IsMenuInitialized = true;
		}
	}

	protected override void OnViewActive ()
	{
		base.OnViewActive ();
		SetPaused (true);
	}

	protected override void OnViewInactive ()
	{
		base.OnViewInactive ();
		SetPaused (false);
	}

	private void SetPaused (bool a_Paused)
	{
		Helpers.SetActiveT (gameObject, a_Paused);
		// A value of -1 leaves the menu with no selected item while unpaused.
		m_Menu.Selected = a_Paused ? 0 : -1;

		if (DeepSingleton<GameTime>.Instantiated)
		{
			DeepSingleton<GameTime>.Instance.IsPaused = a_Paused;
		}

		if (MonoSingleton<CameraController>.Instantiated)
		{
			MonoSingleton<CameraController>.Instance.RunPauseBackgroundEffect (a_Paused);
		}

		// With autoSimulation off, Physics2D no longer steps by itself, so 2D bodies stay frozen
		// until resume.
		Physics2D.autoSimulation = !a_Paused;

		if (MonoSingleton<Level>.Instantiated)
		{
			List<Character> characters = MonoSingleton<Level>.Instance.GetCharacters (Identity.All);
			foreach (Character character in characters)
			{
				if (a_Paused)
				{
					Suspend (character);
				}
				else
				{
					Unsuspend (character);
				}

				// Refresh pointer layer in case sepration state changed while paused
				if (character.m_Pointer)
				{
					character.m_Pointer.UpdateLayer (PointerLayer.Unknown);
				}
			}
		}
	}

	private void Suspend (Character a_Character)
	{
		if (m_Debug)
			Debug.Log ("Suspend" + a_Character.m_Identity);
		if (a_Character)
		{
			// Only components enabled at this moment are recorded, so any the character had
			// already disabled stay disabled on resume.
			List<CharacterBehaviour> enabledBehaviours = a_Character.GetComponents<CharacterBehaviour> ()
												.Where (b => b.enabled)
												.ToList ();
			m_SuspendedBehaviours[a_Character.m_Identity] = enabledBehaviours;

			enabledBehaviours.ForEach (b => { b.enabled = false; });
			PrintList (enabledBehaviours);
		}
	}

	private void Unsuspend (Character a_Character)
	{
		if (m_Debug)
			Debug.Log ("Unsuspend" + a_Character.m_Identity);
		if (a_Character && m_SuspendedBehaviours.ContainsKey (a_Character.m_Identity))
		{
			PrintList (m_SuspendedBehaviours[a_Character.m_Identity]);
			m_SuspendedBehaviours[a_Character.m_Identity].ForEach (b => { b.enabled = true; });
			// Removed, so an unpause after a pause that did not find this character leaves it be.
			m_SuspendedBehaviours.Remove (a_Character.m_Identity);
		}
	}

	private void PrintList (List<CharacterBehaviour> a_Behaviours)
	{
		if (m_Debug)
		{
			string message = "[";
			a_Behaviours.ForEach (b => { message += b.GetType ().Name + ","; });
			Debug.Log (message + "]");
		}
	}
}
