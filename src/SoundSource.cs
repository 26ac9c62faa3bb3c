/*
 * Wraps a Unity AudioSource for one playing instance of a SoundProperties asset. Play, Stop, Pause
 * and UnPause either act at once or set a fade flag that Update advances each frame, and the stop
 * or pause completes when the fade ends. Each frame the volume is recomputed from the fade level,
 * SoundSystem ducking and, for positional sounds, the distance to the nearest character. A
 * finished source calls the asset's OnFinished and destroys itself unless the asset keeps it for
 * looping.
 */
using System.Linq;
using UnityEngine;

public class SoundSource : MonoBehaviour
{
	public SoundProperties Sound;
	public SoundLayer Layer;
	public SoundOrigin Origin;

	private AudioSource m_Source;

	private bool m_Paused = false;
	private bool m_LoopSelf = false;

	private float m_Volume = 1;
	
	private bool IsFading { get { return m_FadeToPause || m_FadeToUnPause || m_FadeToPlay || m_FadeToStop; } }
	private bool m_FadeToPlay = false;
	private bool m_FadeToStop = false;
	private bool m_FadeToPause = false;
	private bool m_FadeToUnPause = false;
	private float m_FadeTime = 0.0f;
	private float m_CurrentFadeTime = 0.0f;

	public bool HasFinishedCallbackRun = false;

	private void Awake()
	{
		// The AudioSource is added at run time; if a Sound is already assigned and CanPlay allows
		// it, playback starts right away.
		m_Source = gameObject.AddComponent<AudioSource>();

		if (Sound && Sound.CanPlay())
		{
			Play();
		}
	}

	private void Start()
	{
		DeepSingleton<SoundSystem>.Instance.Register(this);
	}

	public void Play(float a_FadeTime = 0)
	{
		if (IsPlaying || m_FadeToPlay)
		{
			return;
		}

		// Reading Clip can draw a new clip for random assets. The two loop flags decide whether
		// the AudioSource loops by itself or the source survives a finish so the asset can refill
		// it.
		m_Source.clip = Sound.Clip;
		m_Source.loop = Sound.LoopAudioClip;
		m_LoopSelf = Sound.LoopSoundSource;
		Positional = Sound.Positional;

		HasFinishedCallbackRun = false;

		// A fade starts from silence, and Update ramps m_Volume up toward Sound.Volume.
		if (a_FadeTime > 0.0f)
		{
			m_Volume = 0.0f;
			m_FadeTime = a_FadeTime;
			m_CurrentFadeTime = 0.0f;
			m_FadeToPlay = true;
		}
		else
		{
			m_Volume = Sound.Volume;
		}
		UpdateVolume();

		m_Source.Play();
	}

	public void Stop(float a_FadeTime = 0)
	{
		// A source that is not playing, or is already fading out, ignores Stop; a paused
		// AudioSource reports it is not playing, so a paused source is ignored too unless the
		// application is unfocused.
		if (!IsPlaying || m_FadeToStop)
		{
			return;
		}
		if (a_FadeTime > 0)
		{
			m_FadeToStop = true;
			m_FadeTime = a_FadeTime;
			m_CurrentFadeTime = 0.0f;
		}
		else
		{
			_Stop();
		}
	}

	public void Pause(float a_FadeTime = 0)
	{
		if (m_Paused || m_FadeToPause)
		{
			return;
		}
		if (a_FadeTime > 0.0f)
		{
			m_FadeToPause = true;
			m_FadeTime = a_FadeTime;
			m_CurrentFadeTime = 0.0f;
		}
		else
		{
			_Pause();
		}
	}

	public void UnPause(float a_FadeTime = 0)
	{
		// UnPause is ignored once a fade to stop is under way, so a stopping source cannot be
		// brought back.
		if (!m_Paused || m_FadeToUnPause || m_FadeToStop)
		{
			return;
		}
		if (a_FadeTime > 0.0f)
		{
			m_Volume = 0.0f;
			m_FadeTime = a_FadeTime;
			m_FadeToUnPause = true;
			m_CurrentFadeTime = 0.0f;
		}
		else
		{
			m_Volume = Sound.Volume;
		}
		UpdateVolume();

		m_Paused = false;
		m_Source.UnPause();
	}

	/// <summary>
	/// Tells the asset the sound was stopped, so chaining and loop refills are skipped, then
	/// unregisters and destroys the object.
	/// </summary>
	private void _Stop()
	{
		m_Source.Stop();
		Sound.OnFinished(this, true);
		DeepSingleton<SoundSystem>.Instance.UnRegister(this);

		Destroy(gameObject);
	}

	private void _Pause()
	{
		m_Paused = true;
		m_Source.Pause();
	}

	private void Update()
	{
        if (IsFading)
        {
			// Fades advance by Time.deltaTime, not GameTime.
			m_CurrentFadeTime += Time.deltaTime;

            if (m_FadeToPlay || m_FadeToUnPause)
            {
				// Linear fade: with m_FadeTime at 0.5, the volume is half of Sound.Volume after
				// 0.25 seconds.
				m_Volume = Mathf.Lerp(0, Sound.Volume, m_CurrentFadeTime / m_FadeTime);
            }
            else
            {
				m_Volume = Mathf.Lerp(Sound.Volume, 0, m_CurrentFadeTime / m_FadeTime);
            }

            if (m_CurrentFadeTime >= m_FadeTime)
            {
                m_FadeToPlay = false;
                m_FadeToUnPause = false;

                if (m_FadeToStop)
                {
                    // _Stop destroys the object, so the frame ends here and skips the finish check
                    // below.
                    _Stop();
                    m_FadeToStop = false;
                    return;
                }
                else if (m_FadeToPause)
                {
	                _Pause();
	                m_FadeToPause = false;
	                return;
                }
            }
        }

		UpdateVolume();


		// A looping AudioSource never counts as finished. A non-looping source that has ended
		// calls OnFinished; if the asset loops the source, it stays alive for the asset to refill.
		if (IsFinished)
		{
			Sound.OnFinished(this, false);

			if (!m_LoopSelf)
			{
				DeepSingleton<SoundSystem>.Instance.UnRegister(this);

				Destroy(gameObject);
			}
		}
	}

	public void UpdateVolume()
	{
		float volume = m_Volume * DeepSingleton<SoundSystem>.Instance.DuckedVolume(Layer);

		if(Positional && MonoSingleton<Level>.Instance != null)
		{
			var characters = MonoSingleton<Level>.Instance.GetCharacters(Identity.All);
			if(characters.Count > 0)
			{
				var closest = characters.Min(c => Vector2.Distance(c.m_Head.transform.position, transform.position));
				// Full volume at or within m_PositionalRadius.x of the nearest head, silent at or
				// beyond .y; with (2, 10), a head 6 units away halves the volume.
				var linear = Mathf.InverseLerp(DeepSingleton<SoundSystem>.Instance.m_PositionalRadius.y, DeepSingleton<SoundSystem>.Instance.m_PositionalRadius.x, closest);
				volume = Mathf.Lerp(0, volume, linear);
			}
		}

		if (m_Source.volume != volume)
		{
			m_Source.volume = volume;
		}
	}

	public bool IsFinished
	{
		get
		{
			return !IsPlaying && !m_Paused && !m_Source.loop;
		}
	}

	public bool IsPlaying
	{
		get
		{
			// Counts as playing while the application is unfocused, so no source is treated as
			// finished and destroyed during that time.
			return m_Source ? (m_Source.isPlaying || !Application.isFocused) : false;
		}
	}

	public bool Positional { get; set; }

	public void SetVolume(float a_Volume)
	{
		m_Volume = a_Volume;
		UpdateVolume();
	}

	private void OnDrawGizmos()
	{
		// Draws a small yellow triangle at the source in the Scene view.
		Gizmos.color = Color.yellow;
		var bottomLeft = new Vector3(-0.05f, -0.05f, 0);
		var topLeft = new Vector3(-0.05f, 0.05f, 0);
		var right = new Vector3(0.05f, 0.0f, 0);
		Gizmos.DrawLine(transform.position + bottomLeft, transform.position + topLeft);
		Gizmos.DrawLine(transform.position + topLeft, transform.position + right);
		Gizmos.DrawLine(transform.position + right, transform.position + bottomLeft);
	}
}
