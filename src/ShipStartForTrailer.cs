/*
 * Sets up a seeded story and ship layout in Start, then lets number keys 0 to 9 trigger scripted
 * scene steps in Update. Each key acts on its own on the frame it is pressed, using the camera
 * focuses, speech entries and spawn actions assigned in the inspector. Several keys look up
 * ShipLayout, Kraken or KrakenInterface by type each time they are pressed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ShipStartForTrailer : MonoBehaviour
{
	public int m_Seed = 0;
	public CameraFocusAction m_ShipFocus = null;
	public CameraFocusAction m_KrakenFocus = null;
	public CameraFocusAction m_CharacterFocus = null;
	public List<SpeechProperties> m_Speech = new List<SpeechProperties>();
	public List<SpawnAction> m_Explodes = new List<SpawnAction>();

	void Start()
	{
		// Story
		DeepSingleton<GameState>.Instance.RandomSeed = m_Seed;
		// Runs after RandomSeed is set, so story generation can see m_Seed.
		DeepSingleton<Storyteller>.Instance.GenerateStory(false);

		// Layout
		GameObject.FindObjectOfType<ShipLayout>().GenerateLayout();
	}
	
	void Update()
	{
		// 0 - Single player
		if(Input.GetKeyDown(KeyCode.Alpha0))
		{
			// Deactivates each active Useable under the layout, then switches the coop type to
			// single-player.
			GameObject.FindObjectOfType<ShipLayout>().GetComponentsInChildren<Useable>().ToList().ForEach(u => u.gameObject.SetActive(false));
			DeepSingleton<GameState>.Instance.CoopType = CoopType.Singleplayer;
		}

		// 1 - Loose rope, exit shot
		if(Input.GetKeyDown(KeyCode.Alpha1))
		{
			m_ShipFocus.OnAction();
		}

		// 2 - Talk
		if(Input.GetKeyDown(KeyCode.Alpha2))
		{
			// Requires at least one m_Speech entry; Baxter says entry 0.
			MonoSingleton<Level>.Instance.GetCharacter(Identity.Baxter).Say(m_Speech[0]);
		}

		// 3 - Collision
		if(Input.GetKeyDown(KeyCode.Alpha3))
		{
			// Keys 3 and 4 each fire one spawn, m_Explodes[0] or m_Explodes[1], followed by a
			// CameraShake event, so the list needs two entries.
			m_Explodes[0].OnAction();
			Events.Send(this, "CameraShake", this);
		}
		if(Input.GetKeyDown(KeyCode.Alpha4))
		{
			m_Explodes[1].OnAction();
			Events.Send(this, "CameraShake", this);
		}

		// 5 - Rope attach
		if(Input.GetKeyDown(KeyCode.Alpha5))
		{
			DeepSingleton<DireEffects>.Instance.SetEffectEnabled(DireEffects.Type.RippleScreen, true);
			DeepSingleton<DireEffects>.Instance.SetEffectEnabled(DireEffects.Type.RotateCamera, true);
			GameObject.FindObjectOfType<ShipLayout>().transform.FindContaining("RopeLong").gameObject.SetActive(false);
			KrakenInterface i = GameObject.FindObjectOfType<KrakenInterface>();
			if(!i)
			{
				// When no KrakenInterface exists, one is loaded from Resources and instantiated so
				// its encroach value can be set.
				i = GameObject.Instantiate(Resources.Load<KrakenInterface>("GameState/KrakenInterface"));
			}
			i.m_Encroach.SetValue(0.16f, true);
		}

		// 6 - Failure
		if(Input.GetKeyDown(KeyCode.Alpha6))
		{
			// m_Speech[1] must be a UseableSpeechProperties; Albert speaks its failure line.
			MonoSingleton<Level>.Instance.GetCharacter(Identity.Albert).Say((m_Speech[1] as UseableSpeechProperties).m_Failure);
		}

		// 7 - Kraken coming near
		if(Input.GetKeyDown(KeyCode.Alpha7))
		{
			GameObject.FindObjectOfType<ShipLayout>().transform.FindContaining("RopeLong").gameObject.SetActive(false);
			m_KrakenFocus.OnAction();
		}

		// 8 - Fall to ground
		if(Input.GetKeyDown(KeyCode.Alpha8))
		{
			ShipMotion m = MonoSingleton<Level>.Instance.GetComponent<ShipMotion>();
			// Sets the ShipMotion on the Level object to FULL_SPEED.
			m.State = MotionState.FULL_SPEED;
		}

		// 9 - Kraken attack
		if(Input.GetKeyDown(KeyCode.Alpha9))
		{
			var k = GameObject.FindObjectOfType<Kraken>();
			// FindObjectOfType skips inactive objects, so once a press has hidden the Kraken, the
			// next press finds none and runs the character focus.
			if(k != null)
			{
				k.gameObject.SetActive(false);
			}
			else
			{
				m_CharacterFocus.OnAction();
			}
		}
	}
}
