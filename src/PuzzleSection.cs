/*
 * Tracks a puzzle section through three states: intact, weakened while m_Warning holds a warning
 * object, and fixed. Weaken creates the warning and spawns effects. RecordAttempt counts tries and
 * hands a success to Fix, which removes the warning and clears the effects. Weaken, a failed
 * attempt and a Fix that goes through all call Save, which writes the state into the GameState
 * entry named after this object. Load rebuilds that state from the entry.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

public class PuzzleSection : Section
{
    public GameObject m_WeakenTarget;
    public SoundProperties m_WeakenSound;
    public GameObject m_FixTarget;
    public GameObject m_LoadWeakTarget;
    public GameObject m_LoadFixedTarget;
    public DireEffects.Type m_DireEffect;
    public bool m_CountFailForAchievement;
    public GameObject m_SectionLighting;
    private GameObject m_Warning;
    /// <summary>
    /// Counts RecordAttempt calls since the last Weaken, which resets it to zero; it is saved,
    /// reloaded and compared against m_AllowedAttempts.
    /// </summary>
    private int m_TimesAttempted;
    /// <summary>
    /// Set only by Fix or by loading a fixed entry; nothing here clears it, not even Weaken.
    /// </summary>
    private bool m_Fixed;

    public Vector2 m_WarningLocation = Vector2.zero;

    public string m_WeakenEvent = "Weaken";
    public bool m_WeakenShake = true;
    public bool m_AttemptShake = true;
    public string m_FixEvent = "Fix";
    public string m_LoadWeakEvent = "LoadWeak";
    public string m_LoadFixedEvent = "LoadFixed";
    /// <summary>
    /// Zero or below turns off bypassing, and RecordAttempt then never reaches the count that
    /// advances the story.
    /// </summary>
    public int m_AllowedAttempts = 2;
    public List<WeakEffect> m_WeakEffects = new List<WeakEffect>();
    public AchievementEnum m_FirstSuccessAchievement = AchievementEnum.INVALID;

    public GameObject Warning { get { return m_Warning; } }
    public bool IsWeakened
    {
        // A section counts as weakened while a warning exists; Fix nulls m_Warning, so a fixed
        // section reads as not weakened.
        get { return m_Warning != null; }
    }
    public bool IsFixedOrBypassed
    {
        // With 2 allowed attempts, two failures give 2 >= 2, so the section counts as bypassed
        // even though m_Fixed stays false.
        get { return m_Fixed || (m_TimesAttempted >= m_AllowedAttempts && m_AllowedAttempts > 0); }
    }

    // Public Methods.

    public void Load(PersistenceSectionData a_Data)
    {
        // Attempts are restored first because the weakened branch below replays that many failure
        // marks.
        m_TimesAttempted = a_Data.Attempts;
        // Lighting is switched on for every loaded section and switched off again only when the
        // saved state is fixed.
        if (m_SectionLighting)
            m_SectionLighting.SetActiveT(true);
        if (a_Data.Fixed)
        {
            m_Fixed = true;
            // Like the other events here, this goes to the configured target, or to this object
            // when none is set.
            Events.Send(gameObject, m_LoadFixedEvent, m_LoadFixedTarget ? m_LoadFixedTarget : gameObject);
            if (m_SectionLighting)
                m_SectionLighting.SetActiveT(false);
        }
        else if (a_Data.Weakened)
        {
            // Rebuilds the warning, marked with the saved attempts (all failures, since a success
            // fixes the section), and effects without sound, shake, ink cleaning or saving, unlike
            // Weaken.
            m_Warning = Interface.Instance.CreateWarning(this);
            for (int i = 0; i < m_TimesAttempted; i++)
                m_Warning.GetComponent<WeakWarning>().Mark(false);
            m_WeakEffects.ForEach(w => w.Spawn(transform));
            // The dire effect comes back only if a saved attempt exists, matching RecordAttempt,
            // which enables it on each failure.
            if (m_TimesAttempted > 0)
                DireEffects.Instance.SetEffectEnabled(m_DireEffect, true);
            Events.Send(gameObject, m_LoadWeakEvent, m_LoadWeakTarget ? m_LoadWeakTarget : gameObject);
        }
        else
        {
            // do nothing.
        }
    }

    public void Save()
    {
        // Entries are matched by GameObject name, so the first entry with this name is reused; a
        // first save adds a new one.
        PersistenceSectionData sectionData = GameState.Instance.SectionData.FirstOrDefault(d => d.Section == name);

        if (sectionData == null)
        {
            sectionData = new PersistenceSectionData(name);
            GameState.Instance.SectionData.Add(sectionData);
        }

        sectionData.Weakened = IsWeakened;
        sectionData.Fixed = m_Fixed;
        sectionData.Attempts = m_TimesAttempted;
        sectionData.CountFail = m_CountFailForAchievement;
        GameState.Instance.SaveToPersistence();
    }

	// Protected Methods.

	protected override void Update()
	{
		base.Update();
	}

	public void Weaken()
    {
        // A repeated Weaken keeps the current attempt count and spawns no second set of effects.
        if (IsWeakened)
            return;
        // A new weakening starts the count from zero, so the section gets its full allowance back.
        m_TimesAttempted = 0;
        if (m_Warning == null)
        {
            m_Warning = Interface.Instance.CreateWarning(this);
            Events.Send(gameObject, m_WeakenEvent, m_WeakenTarget ? m_WeakenTarget : gameObject);
        }
        if (m_WeakenShake)
            Events.Send(this, "CameraShake", this);
        if (m_WeakenSound)
            m_WeakenSound.Play(transform.position);

        CleanInk();
        m_WeakEffects.ForEach(w => w.Spawn(transform));

        Save();
        Analytics.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.SECTION, SectionCategory.WEAKEN), name);
    }
    public void RecordAttempt(bool a_Success = false)
    {
        // The count rises before marking and checking, so the first attempt is compared as 1.
        m_TimesAttempted++;
        if (m_Warning)
            m_Warning.GetComponent<WeakWarning>().Mark(a_Success);
        if (a_Success)
        {
            // On success, saving, the story tick and removing the warning are left to Fix.
            Fix();
        }
        else
        {
            if (m_AttemptShake)
                Events.Send(this, "CameraShake", this);
            DireEffects.Instance.SetEffectEnabled(m_DireEffect, true);
            // Equality makes this fire once: with 2 allowed, the second failure advances the story
            // and a third does not.
            if (m_TimesAttempted == m_AllowedAttempts)
                Storyteller.Instance.NextTick();
            Save();
            if (m_CountFailForAchievement)
                Achievements.Instance.UnlockAchievement(AchievementEnum.ACH_FAIL_PUZZLE);
            Analytics.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.SECTION, SectionCategory.ATTEMPT), name);
        }
        // Runs after both outcomes, including after Fix on success.
        Storyteller.Instance.ResetRunningCheckTimer();
    }
    public void Fix()
    {
        if (!IsWeakened)
            return;
        // A fix within the limit, the last allowed attempt included, advances the story here; a
        // bypassed room already did so on its final failure.
        if (m_TimesAttempted <= m_AllowedAttempts)
            Storyteller.Instance.NextTick();
        // A count of 1 means success on the first recorded attempt; 0 covers Fix called with no
        // attempts recorded.
        if (m_TimesAttempted <= 1 && m_FirstSuccessAchievement != AchievementEnum.INVALID)
            Achievements.Instance.UnlockAchievement(m_FirstSuccessAchievement);
        DireEffects.Instance.SetEffectEnabled(m_DireEffect, false);
        m_WeakEffects.ForEach(w => w.Clear());
        m_Fixed = true;
        Events.Send(gameObject, m_FixEvent, m_FixTarget ? m_FixTarget : gameObject);
        if (m_Warning)
        {
            // Nulling m_Warning is what turns IsWeakened false, so a later Fix returns at the top.
            Interface.Instance.RemoveWarning(m_Warning);
            m_Warning = null;
        }
        else
            Debug.LogWarning("Attempting to remove warning from section but none exists.", gameObject);
        if (m_SectionLighting)
            m_SectionLighting.SetActiveT(false);

        Save();
        Analytics.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.SECTION, SectionCategory.FIX), name);
    }

    // Private implementation.

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // The warning offset is added in world space, while weak effect locations go through
        // TransformPoint and so follow this object's rotation and scale.
        Gizmos.DrawCube(transform.position + (Vector3)m_WarningLocation, Vector3.one * 0.1f);
        Gizmos.color = Color.yellow;
        m_WeakEffects.ForEach(wk => Gizmos.DrawSphere(transform.TransformPoint(wk.m_Location), 0.05f));
    }
}
