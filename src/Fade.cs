/*
 * Plays the fade-in on start when enabled. Each fade activates its tween's object, then tweens
 * this GameObject and passes the optional callback along.
 */
using System;
using UnityEngine;

public class Fade : MonoBehaviour {
	public bool m_FadeInOnStart = true;

	public AutoTweenProperties m_FadeInTween = new AutoTweenProperties();

	public AutoTweenProperties m_FadeOutTween = new AutoTweenProperties();

	void Start () {
		if (m_FadeInOnStart) {
			FadeIn();
		}
	}

	public void FadeIn (Action a_Callback = null) {
		m_FadeInTween.m_Object.SetActive(true);
		m_FadeInTween.Tween(gameObject, a_Callback);
	}

	public void FadeOut (Action a_Callback = null) {
		m_FadeOutTween.m_Object.SetActive(true);
		m_FadeOutTween.Tween(gameObject, a_Callback);
	}
}
