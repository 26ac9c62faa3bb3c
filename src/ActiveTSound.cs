/*
 * Ties sounds to the object being switched on or off through BeforeSetActiveT. Each switch plays a
 * one-shot, and a loop is paused or resumed with m_FadeTime fades. The loop is started, already
 * playing, the first time Start or BeforeSetActiveT runs, and it follows the object each frame
 * while m_UpdatePosition is set.
 */
using UnityEngine;

public class ActiveTSound : MonoBehaviour
{
	public SoundProperties m_ActivatedSound;
	public SoundProperties m_ActiveLoop;
	public SoundProperties m_DeactivatedSound;
	public float m_FadeTime = 0;
	public bool m_UpdatePosition = true;

	private SoundSource m_LoopSource;

	private void Start()
	{
		InitializeIfNeeded();
	}

	public void BeforeSetActiveT(bool a_State)
	{
		// BeforeSetActiveT can run before Start, so the loop is created here as well; the check
		// inside keeps it to a single source.
		InitializeIfNeeded();

		if(a_State)
		{
			if (m_ActivatedSound)
			{
				// Actual de/activation is handled automatically.
				m_ActivatedSound.Play(transform.position, Helpers.SoundOrigin(transform));
			}
			if(m_LoopSource)
			{
				m_LoopSource.UnPause(m_FadeTime);
			}
		}
		else if(!a_State)
		{
			if (m_DeactivatedSound)
			{
				m_DeactivatedSound.Play(transform.position, Helpers.SoundOrigin(transform));
			}
			if (m_LoopSource)
			{
				m_LoopSource.Pause(m_FadeTime);
			}
		}
	}

	private void Update()
	{
		if(m_LoopSource && m_UpdatePosition)
		{
			m_LoopSource.transform.position = transform.position;
		}
	}

	private void OnDestroy()
	{
		if(m_LoopSource)
		{
			// A stop with no fade ends the source at once, so the loop does not outlive this
			// object.
			m_LoopSource.Stop();
		}
	}

	private void InitializeIfNeeded()
	{
		if(m_ActiveLoop && !m_LoopSource)
		{
			m_LoopSource = m_ActiveLoop.Play(transform.position, Helpers.SoundOrigin(transform), m_FadeTime);
		}
	}
}
