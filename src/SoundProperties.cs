/*
 * Base for sound assets. Play checks CanPlay, creates a SoundSource from the SoundSystem prefab,
 * registers it, fills in its name, layer, parent, origin and sound, then starts it. Subclasses
 * supply Clip and react in OnFinished, which SoundSource calls when a sound ends or is stopped.
 * PlayInSourceContainer replays into an existing source for looping.
 */
using UnityEngine;

public class SoundProperties : ScriptableObject
{
	[SerializeField] private SoundLayer m_SoundLayer = SoundLayer.Unknown;
	[SerializeField] protected bool m_Loop = false;
	[SerializeField] private float m_MinimumReplayTime = 0;
	[SerializeField][Range(0, 1)] private float m_Volume = 0.5f;
	[SerializeField] private bool m_Positional;
	
	/// <summary>
	/// Start of the replay window; OnEnable resets it, so each enable begins with no throttling.
	/// </summary>
	private float m_LastPlayedTime = 0.0f;

	public SoundLayer SoundLayer { get { return m_SoundLayer; } }
	public virtual AudioClip Clip { get { return null; } }
	public virtual float Volume { get { return m_Volume; } }
	public virtual bool LoopAudioClip { get { return m_Loop; } }
	public virtual bool LoopSoundSource { get { return m_Loop; } }
	public bool Positional { get { return m_Positional; } }

	private void OnEnable()
	{
		m_LastPlayedTime = 0;

		if(m_SoundLayer == SoundLayer.Unknown)
		{
			Debug.LogWarning("SoundProperties " + this.name + " has no sound layer.", this);
		}
	}

	public virtual SoundSource Play(SoundOrigin a_Origin = SoundOrigin.Unknown, float a_FadeTime = 0)
	{
		if (!CanPlay())
		{
			return null;
		}

		SoundSource source = Instantiate(DeepSingleton<SoundSystem>.Instance.m_SoundSourcePrefab);
		DeepSingleton<SoundSystem>.Instance.Register(source);

		FillProperties(source, a_Origin);

		source.Play(a_FadeTime);

		return source;
	}

	public virtual SoundSource Play(Vector2 a_Position, SoundOrigin a_Origin = SoundOrigin.Unknown, float a_FadeTime = 0)
	{
		SoundSource source = Play(a_Origin, a_FadeTime);
		if (source)
		{
			// The base Play starts the source before it is moved, so positional mode and volume
			// are applied again for the new spot.
			source.transform.position = a_Position;
			source.Positional = m_Positional;
			source.UpdateVolume();
		}

		return source;
	}

	protected bool PlayInSourceContainer(SoundSource a_Source)
	{
		if (!CanPlay())
		{
			return false;
		}

		// Reuses the source and keeps its origin; the source is not registered again.
		FillProperties(a_Source, a_Source.Origin);

		a_Source.Play();

		return true;
	}

	private void FillProperties(SoundSource a_Source, SoundOrigin a_Origin)
	{
		a_Source.name = name;
		a_Source.Layer = m_SoundLayer;
		a_Source.transform.SetParent(DeepSingleton<SoundSystem>.Instance.transform);
		a_Source.Sound = this;
		a_Source.Origin = a_Origin;
	}

	public bool CanPlay()
	{
		// Go ahead and make sure there is a SoundSystem instance here too.
		if (!DeepSingleton<SoundSystem>.Instantiated || DeepSingleton<SoundSystem>.Instance.IsMuted(m_SoundLayer))
		{
			return false;
		}
		// m_MinimumReplayTime throttles by real time: after a play at 10.0 with a 0.5 limit, a
		// call at 10.3 is refused and one at 10.5 passes.
		if (Time.realtimeSinceStartup < m_LastPlayedTime + m_MinimumReplayTime)
		{
			return false;
		}
		// The time is recorded before the clip check, so an attempt refused for a null clip still
		// starts a new replay window.
		m_LastPlayedTime = Time.realtimeSinceStartup;

		if (Clip == null)
		{
			Debug.LogWarning("Selected sound clip is null.", this);
			return false;
		}

		return true;
	}

	public virtual void OnFinished(SoundSource a_Source, bool a_IsStop)
	{
		a_Source.HasFinishedCallbackRun = true;
	}
}
