/*
 * A popup with an icon, per-type icons, per-player hover icons, progress bars and sounds. It uses
 * one bar or a pair of Albert and Baxter bars, depending on its type. A fill sound plays while any
 * bar is part-way full. The sound stops when the bars empty or fill, when hovering ends, when the
 * popup is disabled, or when a controller changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Popup : MonoBehaviour {

    public SpriteRenderer m_Icon;
    public Collider2D m_SpeechCollider;

    public IProgressBar m_SingleProgress;
    public IProgressBar m_AlbertProgress;
    public IProgressBar m_BaxterProgress;

    public SoundProperties m_ShowSound;
    public SoundProperties m_HideSound;
    public SoundProperties m_FillSound;

    [HideInInspector]
    public PopupPoint m_PopupPoint;

    public List<PopupTypeIcon> m_TypeIcons = new List<PopupTypeIcon>();
    public List<PopupTypeIcon> m_PlayerIcons = new List<PopupTypeIcon>();

    private PopupType m_Type;

    public PopupType Type {
        get {
            return m_Type;
        }
        set {
            m_Type = value;
            // Exactly the icons whose m_Type equals the new type are shown, and all the others are
            // hidden.
            m_TypeIcons.ForEach( i => {
                Helpers.SetActiveT(i.m_TypeIcon, i.m_Type == value);
            });
        }
    }

    private SoundSource m_FillSource;

    private List<Identity> m_HoverIdentities = new List<Identity>();
    
	public void SetHover( List<Identity> a_Identities) {
		m_HoverIdentities = a_Identities;
		m_PlayerIcons.ForEach( i => {
			// A player icon shows only when its identity is hovering and its m_Coop matches the
			// current co-op type.
			Helpers.SetActiveT(i.m_TypeIcon, a_Identities.Exists( e => e == i.m_Identity && Helpers.Match(i.m_Coop, DeepSingleton<GameState>.Instance.CoopType)));
		});
        // A non-empty list plays the show sound. An empty one plays the hide sound and also stops
        // the fill sound.
        if (a_Identities.Count > 0) {
            if (m_ShowSound) {
                m_ShowSound.Play(transform.position);
            }
        } else {
            if (m_HideSound) {
                m_HideSound.Play(transform.position);
            }
            StopSound();
        }
	}

    public List<Identity> GetHover() {
        return m_HoverIdentities;
    }

	public void SetPercent( Identity a_Identity, float a_Percent, bool a_Snap = false) {
        // The pair of bars is used only when both are assigned and the type is TWOPLAYER. The
        // identity then picks which bars update. Otherwise the value goes to the single bar,
        // whatever the identity.
        if (m_AlbertProgress != null && m_BaxterProgress != null && m_Type == PopupType.TWOPLAYER) {
            if (Helpers.Match(a_Identity, Identity.Albert)) {
                m_AlbertProgress.SetValue(a_Percent, a_Snap);
            }

            if (Helpers.Match(a_Identity, Identity.Baxter)) {
                m_BaxterProgress.SetValue(a_Percent, a_Snap);
            }
        } else if (m_SingleProgress != null) {
            m_SingleProgress.SetValue(a_Percent, a_Snap);
        }

        // The fill sound runs while any bar is strictly between 0 and 1. For example, a bar at 0.4
        // keeps it playing, while every bar at 0 or 1 stops it.
        if ((m_AlbertProgress != null && m_AlbertProgress.GetValue() > 0 && m_AlbertProgress.GetValue() < 1.0f)
            || (m_BaxterProgress != null && m_BaxterProgress.GetValue() > 0 && m_BaxterProgress.GetValue() < 1.0f)
            || (m_SingleProgress != null && m_SingleProgress.GetValue() > 0 && m_SingleProgress.GetValue() < 1.0f)) {
            // Skipping when a source already exists avoids stacking sources. The sound is also not
            // started while the popup is inactive.
            if (m_FillSource == null && Helpers.activeSelfT(gameObject)) {
                m_FillSource = m_FillSound.Play();
            }
        } else {
            StopSound();
        }
    }
    
	/// <summary>
	/// Reads only the Albert or Baxter bar and never the single bar. Albert is checked first, and
	/// identities matching neither return 0.
	/// </summary>
	public float GetPercent( Identity a_Identity, bool a_DisplayValue = false)
    {
		if (Helpers.Match(a_Identity, Identity.Albert)) {
       		return m_AlbertProgress.GetValue(a_DisplayValue);
		}
		if (Helpers.Match(a_Identity, Identity.Baxter)) {
			return m_BaxterProgress.GetValue(a_DisplayValue);
		}
		return 0;
    }

    public Sprite Icon {
        get {
            return m_Icon.sprite;
        }
        set {
            m_Icon.sprite = value;
        }
    }

	private void Awake() {
		// Assigning the field directly bypasses the Type setter, so no icons are toggled here.
		m_Type = PopupType.DEFAULT;
	}

    private void OnEnable() {
        // Subscribes only if Controls already exists. OnDisable removes the handler under the same
        // check.
        if (DeepSingleton<Controls>.Instantiated) {
            DeepSingleton<Controls>.Instance.ControllerChanged += OnControllerChanged;
        }
    }

    private void OnDisable() {
        if (DeepSingleton<Controls>.Instantiated) {
            DeepSingleton<Controls>.Instance.ControllerChanged -= OnControllerChanged;
        }
        StopSound();
    }

    /// <summary>
    /// Clearing the reference lets the next SetPercent start a new fill sound.
    /// </summary>
    private void StopSound() {
        if (m_FillSource) {
            m_FillSource.Stop();
            m_FillSource = null;
        }
    }
    
    void OnControllerChanged() {
        StopSound();
        // Identity.All with snap resets, without animating, whichever bars Helpers.Match selects
        // for it.
        SetPercent(Identity.All, 0, true);
    }
}
