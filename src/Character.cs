/*
 * Drives one player character: it tracks which section the character stands in, shows its speech
 * bubble and plays voice audio, passes animation parameters to the Animator, and manages the item
 * held under the item attachment point. Behaviours are CharacterBehaviour components on the same
 * object, and their enabled flag marks them as active. AddBehaviour and RemoveBehaviour call the
 * Enter and Leave hooks around that flag, while SaveBehaviours and RestoreBehaviours snapshot the
 * active set. Each frame Update runs section tracking, queued speech playback and the pause check,
 * reading input from whichever IController Controls holds for m_Identity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Animator))]
public class Character : MonoBehaviour
{
	/// <summary>
	/// Key used to look up this character's controller, its speech line, its persisted resource and
	/// the other character.
	/// </summary>
	public Identity m_Identity;
	public GameObject m_LookAt;
	public GameObject m_Head;
	public GameObject m_Body;
	public GameObject m_Helmet;
	public GameObject m_ItemAttachment;
	public GameObject m_Waist;
	public SpeechSoundProperties m_SpeechSoundProperties;
	/// <summary>
	/// Speech bubble created from Interface in Awake; it stays null when no Interface exists.
	/// </summary>
	Speech m_Speech;
	SpeechLines m_SpeechLines;
	/// <summary>
	/// Voice clip currently playing; m_QueuedSpeech marks a clip set by Say that UpdateSpeech has
	/// not started yet.
	/// </summary>
	SoundSource m_CurrentSpeech;
	bool m_QueuedSpeech;
	public Pointer m_Pointer;
	Facing m_Facing = Facing.Right;
	Section m_Section;
	/// <summary>
	/// Behaviours that were active at the last SaveBehaviours call, entered again by
	/// RestoreBehaviours.
	/// </summary>
	List<CharacterBehaviour> m_SavedBehaviours = new List<CharacterBehaviour>();
	public bool m_DebugBehaviour = false;
	[HideInInspector] public Animator m_Animator;
	/// <summary>
	/// Turning is done by rotation, not by scale: Left sets the local Y angle to 180 and any other
	/// value sets it to 0.
	/// </summary>
	public Facing Facing
	{
		get { return m_Facing; }
		set
		{
			m_Facing = value;
			Vector3 angles = transform.localEulerAngles;
			angles.y = (m_Facing == Facing.Left) ? 180 : 0;
			transform.localEulerAngles = angles;
		}
	}

	public GameObject Item
	{
		// The held item is taken to be the first child of the attachment point.
		get
		{
			if (m_ItemAttachment && m_ItemAttachment.transform.childCount > 0)
				return m_ItemAttachment.transform.GetChild(0).gameObject;
			else
				return null;
		}
		set
		{
			if (value != null)
			{
				value.transform.parent = m_ItemAttachment.transform;
				value.transform.localPosition = Vector3.zero;
				value.transform.localRotation = Quaternion.identity;
				value.SetActiveT(true);
			}
			else
				DetatchItem();
		}
	}

	/// <summary>
	/// Unparents every attached child and returns the first one (the held item), or null when
	/// nothing is attached.
	/// </summary>
	public GameObject DetatchItem(bool a_Hide = false)
	{
		GameObject item = null;
		// Walks the children from last to first because each unparent shrinks childCount; the loop
		// ends on index 0, so the returned object is the first child.
		for (int i = m_ItemAttachment.transform.childCount - 1; i >= 0; --i)
		{
			Transform childItem = m_ItemAttachment.transform.GetChild(i);
			childItem.parent = null;
			if (a_Hide)
				childItem.gameObject.SetActiveT(false);
			item = childItem.gameObject;
		}
		return item;
	}

	public void DeleteItem()
	{
		m_ItemAttachment.transform.DestroyChildren(true);
	}

	public event Action ControllerChanged;
	public IController Controller
	{
		get
		{
			// Without a Controls instance a new NullController is built on every call, so in that
			// case callers get an inert controller instead of null.
			if (Controls.Instantiated)
				return Controls.Instance.GetActive(m_Identity);
			else
				return new NullController();
		}
	}

	void Awake()
	{
		if (Level.Instance == true)
			transform.parent = Level.Instance.transform;

		if (m_LookAt == null || m_Head == null)
		{
			Debug.LogError("Character should have head and look-at target.");
		}
		if (m_ItemAttachment == null)
		{
			Debug.LogError("Character should have an item attachment point.");
		}
		if (Interface.Instance != null)
		{
			m_Speech = Interface.Instance.CreateSpeech();
			// Hides the new bubble and clears any audio, since Say treats null lines as a request
			// to stop speaking.
			Say(null);
			if (m_Pointer == null)
				Debug.LogWarning("Character has no pointer.");
			else
				m_Pointer.transform.parent = Interface.Instance.m_PointerGroup;
		}
		else
		{
			Debug.LogWarning("Character could not register with interface. No interface exists.");
		}
		// Runs even when no Interface exists; a character without a pointer has no layer to update.
		Controls.Instance.RestoreLastUsedController(m_Identity);
		if (m_Pointer)
			m_Pointer.UpdateLayer(PointerLayer.Unknown);
		m_Animator = GetComponent<Animator>();
	}

	void OnDestroy()
	{
		m_Pointer = null;
		if (Controls.Instantiated)
			Controls.Instance.SetController(m_Identity, Controls.Instance.NullController);
	}

	public void Reset()
	{
		DisableAllBehaviours();
	}

	void Update()
	{
		// Per frame the order is section tracking, then speech playback, then the pause check.
		UpdateSection();
		UpdateSpeech();
		UpdatePaused();
	}

	public void SetPosition(Vector2 a_Position, Facing a_Facing = Facing.None)
	{
		transform.position = a_Position;
		if (a_Facing != Facing.None)
			Facing = a_Facing;
		PathBehaviour pb = GetComponent<PathBehaviour>();
		if (pb)
			pb.MoveInDirection(Vector2.zero, false);
	}

	public bool Helmet
	{
		get { return m_Helmet.activeSelfT(); }
		set { m_Helmet.SetActiveT(value); }
	}

	public bool IsOnlyHead
	{
		set
		{
			// Renderers under the waist are toggled, except those on or under the head, so true
			// leaves only the head visible and false shows everything again.
			Renderer[] renderers = m_Waist.GetComponentsInChildren<Renderer>();
			foreach (Renderer rend in renderers)
				if (rend.gameObject != m_Head && !m_Head.GetComponentsInChildren<Renderer>().Contains(rend))
					rend.enabled = !value;
		}
	}

	public void OnControllerChanged()
	{
		if (m_Pointer)
			m_Pointer.UpdateLayer(PointerLayer.Unknown);
		if (ControllerChanged != null)
			ControllerChanged.Invoke();
	}

	void UpdateSection()
	{
		// Probes a point half a default section height above the character's position; for example
		// a section 4 units high makes the probe 2 units up.
		Vector2 characterPositionOffset = (Vector2)transform.position + Vector2.up * Section.DEFAULTSIZE.y * 0.5f;
		Collider2D hit = Physics2D.OverlapPoint(characterPositionOffset, 1 << LayerMask.NameToLayer("Sections"));
		Section section = hit ? hit.GetComponent<Section>() : null;
		// Leave goes to the old section before Enter goes to the new one; either can be null when
		// the probe lies outside every section.
		if (section != m_Section)
		{
			if (m_Section)
				m_Section.OnCharacterLeave(this);
			m_Section = section;
			if (m_Section)
				m_Section.OnCharacterEnter(this);
		}
	}

	public T AddBehaviour<T>(GameObject a_AssignObject = null, Useable a_Useable = null) where T : CharacterBehaviour
	{
		// Resolves the behaviour by the generic type's simple name, so the call goes through the
		// string overload.
		return AddBehaviour(typeof(T).Name, a_AssignObject, a_Useable) as T;
	}

	public CharacterBehaviour AddBehaviour(string a_BehaviourType, GameObject a_AssignObject = null, Useable a_Useable = null)
	{
		// An existing component of that type is reused; otherwise the name is resolved with
		// Type.GetType and the component is added.
		var componentToAdd = GetComponent(a_BehaviourType) as CharacterBehaviour;
		if (componentToAdd == null)
		{
			Type type = Type.GetType(a_BehaviourType);
			componentToAdd = type != null ? gameObject.AddComponent(type) as CharacterBehaviour : null;
			if (componentToAdd == null)
				Debug.LogError(a_BehaviourType + " is not a valid behaviour type");
		}
		if (componentToAdd != null)
		{
			// Disabled first so the overload below does not treat it as already active; an active
			// behaviour found here is therefore entered again with the new object, without Leave.
			componentToAdd.enabled = false;
			return AddBehaviour(componentToAdd, a_AssignObject);
		}
		return null;
	}

	public bool HasBehaviour(string a_BehaviourType)
	{
		var component = GetComponent(a_BehaviourType) as CharacterBehaviour;
		return component == null ? false : component.enabled;
	}

	public CharacterBehaviour AddBehaviour(CharacterBehaviour a_CharacterBehaviour, GameObject a_AssignObject = null)
	{
		// The enabled flag is the active marker, so adding an active behaviour does nothing and
		// returns it.
		if (a_CharacterBehaviour == null || a_CharacterBehaviour.enabled)
			return a_CharacterBehaviour;

		if (m_DebugBehaviour)
			Debug.Log(name + " : Adding behaviour " + a_CharacterBehaviour.GetType().Name);

		// Enter runs while the behaviour is still disabled, so a behaviour that saves or disables
		// all others in Enter (as CutsceneBehaviour does) neither saves nor removes itself.
		a_CharacterBehaviour.AssignObject(a_AssignObject);
		a_CharacterBehaviour.Enter();
		a_CharacterBehaviour.enabled = true;
		return a_CharacterBehaviour;
	}

	public bool RemoveBehaviour(string a_BehaviourType)
	{
		var behaviours = new List<CharacterBehaviour>(GetComponents<CharacterBehaviour>());
		// Matches the exact runtime type name and takes the first hit, so the name of a base class
		// does not match a subclass.
		var component = behaviours.Find(_ => { return _.GetType().Name == a_BehaviourType; });
		return RemoveBehaviour(component);
	}

	public bool RemoveBehaviour(CharacterBehaviour a_CharacterBehaviour)
	{
		if (a_CharacterBehaviour == null || a_CharacterBehaviour.enabled == false)
			return false;

		if (m_DebugBehaviour)
			Debug.Log(name + " : Removing behaviour " + a_CharacterBehaviour.GetType().Name);

		var behaviours = new List<CharacterBehaviour>(GetComponents<CharacterBehaviour>());
		if (behaviours.Contains(a_CharacterBehaviour))
		{
			// Disabled before Leave, so a Leave that calls DisableAllBehaviours skips this
			// behaviour.
			a_CharacterBehaviour.enabled = false;
			a_CharacterBehaviour.Leave();
			return true;
		}
		return false;
	}

	public void SaveBehaviours(CharacterBehaviour a_Exception = null)
	{
		m_SavedBehaviours.Clear();
		CharacterBehaviour[] behaviours = GetComponents<CharacterBehaviour>();
		foreach (CharacterBehaviour behaviour in behaviours)
			if (behaviour.enabled && behaviour != a_Exception)
				m_SavedBehaviours.Add(behaviour);
		if (m_DebugBehaviour)	
			m_SavedBehaviours.ForEach(b => { Debug.Log(name + " : Saving behaviour " + b.GetType().Name); });
	}

	public void RestoreBehaviours()
	{
		// Behaviours that are still active are skipped by AddBehaviour; the rest are entered again
		// with a null assigned object.
		m_SavedBehaviours.ForEach(b => { AddBehaviour(b); });
		if (m_DebugBehaviour)
			m_SavedBehaviours.ForEach(b => { Debug.Log(name + " : Restoring behaviour " + b.GetType().Name); });
	}

	public void DisableAllBehaviours(CharacterBehaviour a_Exception = null)
	{
		CharacterBehaviour[] behaviours = GetComponents<CharacterBehaviour>();
		foreach (CharacterBehaviour behaviour in behaviours)
		{
			if (a_Exception == null || behaviour != a_Exception)
				RemoveBehaviour(behaviour);
		}
	}

	public void DisableAllBehaviours(List<BehaviourTypeEnum> a_TypeFilter)
	{
		CharacterBehaviour[] behaviours = GetComponents<CharacterBehaviour>();
		foreach (CharacterBehaviour behaviour in behaviours)
		{
			// BehaviourTypeEnum.ALL in the filter removes every active behaviour, whatever its
			// type.
			if (a_TypeFilter.Contains(BehaviourTypeEnum.ALL) || a_TypeFilter.Contains(behaviour.BehaviourType))
				RemoveBehaviour(behaviour);
		}
	}

	public void SetResource(Resource a_Resource, bool a_SaveToPersistence = true, bool a_ModifyBehaviour = true)
	{
		if (a_Resource == null)
		{
			Debug.LogError("Resource is null!");
			return;
		}

		// A prefab resource is instantiated first, so the asset itself is never reparented; the
		// copy keeps the prefab's name and is marked as not a prefab.
		if (a_Resource.m_IsPrefab)
		{
			GameObject go = GameObject.Instantiate(a_Resource.gameObject);
			go.name = a_Resource.name;
			a_Resource = go.GetComponent<Resource>();
			a_Resource.m_IsPrefab = false;
		}

		Facing origFace = Facing;
		Facing = Facing.Right;
		a_Resource.transform.parent = m_ItemAttachment.transform;
		a_Resource.transform.localPosition = Vector3.zero;
		a_Resource.transform.localRotation = Quaternion.identity;
		a_Resource.gameObject.SetActiveT(true);
		Facing = origFace;

		AnimItemFactor = a_Resource.m_AnimItemFactor;
		AnimItemBlendWeight = a_Resource.m_AnimBlendWeight;

		// The resource's behaviour gets the resource as its assigned object; persistence stores
		// only the type for this identity.
		if (a_Resource.m_BehaviourName != string.Empty && a_ModifyBehaviour)
			AddBehaviour(a_Resource.m_BehaviourName, a_Resource.gameObject);

		if (a_Resource.m_Persists && a_SaveToPersistence)
			GameState.Instance.SetResource(m_Identity, a_Resource.m_Type);
	}

	public bool HasResource(Resource.Type a_Type, bool a_ReturnIfNull = true)
	{
		var resource = GetResource();
		// An empty hand returns a_ReturnIfNull, which defaults to true, so an empty hand counts as
		// a match unless the caller says otherwise.
		if (resource == null)
			return a_ReturnIfNull;
		return resource.MatchesType(a_Type);
	}

	public Resource GetResource()
	{
		Resource res = m_ItemAttachment.GetComponentInChildren<Resource>();
		// Resources flagged m_IsDestroyed are ignored even while their objects still exist.
		return m_ItemAttachment && res && !res.m_IsDestroyed ? res : null;
	}

	public Resource.Type GetResourceType()
	{
		Resource res = GetResource();
		return res ? res.m_Type : Resource.Type.None;
	}

	public Resource RemoveResource(bool a_Destroy = true, bool a_SaveToPersistence = true)
	{
		AnimItemFactor = 0;
		Resource res = GetResource();
		if (res)
		{
			if (res.m_BehaviourName != string.Empty)
				RemoveBehaviour(res.m_BehaviourName);

			// A kept resource is unparented before the cleanup below, so it escapes both the flag
			// and the destruction; with a_Destroy the method returns null.
			if (a_Destroy == false)
				res.transform.SetParent(null);
			else
				res = null;
		}

		// Every resource still attached is flagged first, so GetResource stops returning it
		// whenever DestroyChildren actually removes the objects.
		m_ItemAttachment.GetComponentsInChildren<Resource>().ToList().ForEach(r => { r.m_IsDestroyed = true; });
		m_ItemAttachment.transform.DestroyChildren(false);

		if (a_SaveToPersistence)
			GameState.Instance.SetResource(m_Identity, Resource.Type.None);

		return res;
	}

	public bool IsSpeaking { get { return m_Speech.gameObject.activeSelfT(); } }
	/// <summary>
	/// True while a started clip has not run its finished callback; a clip that is queued but not
	/// yet playing counts as silent.
	/// </summary>
	public bool IsSpeakingOutLoud { get { return m_CurrentSpeech ? !m_CurrentSpeech.HasFinishedCallbackRun : false; } }

	public bool IsAutoMoving
	{
		get
		{
			PathBehaviour pb = GetComponent<PathBehaviour>();
			if (pb != null && pb.Path != null && pb.Path.Count > 0)
				return true;
			return false;
		}
	}

	public bool Say(SpeechLines a_SpeechLines = null, bool a_SpeechStay = false)
	{
		// A bubble that cannot be interrupted makes Say return false and change nothing.
		if (m_Speech && m_Speech.CanInterrupt == false)
			return false;

		SpeechLine speechLine = null;
		if (a_SpeechLines != null)
			speechLine = a_SpeechLines.Get(m_Identity);
		// Null lines, or no line for this identity, hide the bubble, stop the audio and return
		// false.
		if (speechLine == null)
		{
			if (m_Speech)
				m_Speech.Hide();
			StopCurrentSpeech();
			return false;
		}

		m_Speech.SetSpeechLine(speechLine, a_SpeechStay);
		// Following and placement are redone only when a different lines object is passed, so
		// successive lines from the same set keep the bubble where it is.
		if (a_SpeechLines != m_SpeechLines)
		{
			m_SpeechLines = a_SpeechLines;
			m_Speech.Follow = this;
			m_Speech.SmartPlacement();
		}
		m_Speech.Show();

		if (speechLine.Audio)
		{
			StopCurrentSpeech();
			m_SpeechSoundProperties.SetAudioClip(speechLine.Audio);
			// The clip is only queued here; UpdateSpeech starts it.
			m_QueuedSpeech = true;
		}

		// GetComponents returns disabled components too, so every behaviour is told about the
		// speech.
		List<CharacterBehaviour> behavs = new List<CharacterBehaviour>(GetComponents<CharacterBehaviour>());
		behavs.ForEach(b => { b.OnSpeech(); });

		return true;
	}

	void StopCurrentSpeech()
	{
		m_QueuedSpeech = false;
		if (m_CurrentSpeech)
		{
			m_CurrentSpeech.Stop(Speech.m_AudioFadeTime);
			m_CurrentSpeech = null;
		}
	}

	void UpdateSpeech()
	{
		Character other = Level.Instance.GetCharacter(m_Identity.Other());
		// Queued voice waits while the other character's clip is still playing, so one character
		// waits for the other to finish.
		if (m_QueuedSpeech && other.IsSpeakingOutLoud == false)
		{
			m_CurrentSpeech = m_SpeechSoundProperties.Play(m_Speech.transform.position, SoundOrigin.Unknown, 0f);
			m_QueuedSpeech = false;
		}
	}

	// Animation
	public bool AnimIsMove { set { if (m_Animator) m_Animator.SetBool("IsMove", value); } }
	public bool AnimIsWinch { set { if (m_Animator) m_Animator.SetBool("IsWinch", value); } }
	public bool AnimIsTeather { set { if (m_Animator) m_Animator.SetBool("IsTeather", value); } }
	public float AnimIdleFactor { set { if (m_Animator) m_Animator.SetFloat("IdleFactor", value); } }
	public bool AnimIsFloating { set { if (m_Animator) m_Animator.SetBool("IsFloating", value); } }
	public bool AnimIsClimb
	{
		get { if (m_Animator) return m_Animator.GetBool("IsClimb"); else return false; }
		set { if (m_Animator) m_Animator.SetBool("IsClimb", value); }
	}
	public float AnimItemFactor { set { if (m_Animator) m_Animator.SetFloat("ItemFactor", value); } }
	/// <summary>
	/// Layer 1 weight, set from the held resource's blend weight in SetResource.
	/// </summary>
	public float AnimItemBlendWeight { set { if (m_Animator) m_Animator.SetLayerWeight(1, value); } }
	public float AnimMoveFactor
	{
		get { if (m_Animator) return m_Animator.GetFloat("MoveFactor"); else return 0; }
		set { if (m_Animator) m_Animator.SetFloat("MoveFactor", value); }
	}
	public bool AnimIsReversed
	{
		// A SpeedFactor of zero or below reads as reversed; the setter writes -1 or 1.
		get { if (m_Animator) return m_Animator.GetFloat("SpeedFactor") > 0 ? false : true; else return false; }
		set { if (m_Animator) m_Animator.SetFloat("SpeedFactor", value ? -1 : 1); }
	}
	public int AnimUmbrellaFactor
	{
		get { if (m_Animator) return m_Animator.GetInteger("UmbrellaFactor"); else return 0; }
		set { if (m_Animator) m_Animator.SetInteger("UmbrellaFactor", value); }
	}

	void UpdatePaused()
	{
		// The menu button toggles the pause menu, except in the two scenes named here.
		if (Controller.MenuDown(Separation.Individual))
			if (SceneManager.GetActiveScene().name != "MenuReady")
				if (SceneManager.GetActiveScene().name != "DemoSplash")
					Interface.Instance.ShowPauseMenu(!GameTime.Instance.IsPaused);
	}
}
