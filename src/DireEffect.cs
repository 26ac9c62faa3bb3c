/*
 * Base for screen effects that fade in and out. A progress value from 0 to 1 rises over the in-out
 * time while the effect is enabled and falls while it is disabled. Subclasses receive UpdateInOut
 * during a fade and UpdateRun once fully in.
 */
using UnityEngine;

public class DireEffect : MonoBehaviour
{
    public float m_InOutTime = 1f;
    public bool m_FadeOut = true;
    public bool m_FadeIn;

    private float m_Time;

    protected bool m_Enabled;

    protected virtual void Awake()
    {
        // Every effect starts fully off, and progress 0 is pushed to the subclass once.
        this.SetEnabled(false, false);
    }

    public virtual void SetEnabled(bool a_Enabled, bool a_Fade = true)
    {
        m_Enabled = a_Enabled;

        // Without fading, progress jumps straight to its end and the subclass is updated once; for
        // example, enabling with fade-in off sets progress to 1 immediately.
        if (m_Enabled && (!this.m_FadeIn || !a_Fade))
        {
            m_Time = 1f;
            this.UpdateInOut(m_Time, true);
        }
        if (!m_Enabled && (!this.m_FadeOut || !a_Fade))
        {
            m_Time = 0f;
            this.UpdateInOut(m_Time, false);
        }
    }

    public bool IsEnabled()
    {
        return m_Enabled;
    }

    void Update()
    {
        if (m_Enabled && m_Time < 1f)
        {
            // With a 2-second in-out time, progress rises by delta/2 each frame and reaches 1
            // after 2 seconds.
            m_Time += GameTime.delta / m_InOutTime;
            m_Time = Mathf.Clamp01(m_Time);
            this.UpdateInOut(m_Time, true);
        }
        else if (m_Enabled)
        {
            this.UpdateRun();
        }
        else if (!m_Enabled && m_Time > 0f)
        {
            m_Time -= GameTime.delta / m_InOutTime;
            m_Time = Mathf.Clamp01(m_Time);
            this.UpdateInOut(m_Time, false);
        }
    }

    protected virtual void UpdateRun()
    {
    }

    protected virtual void UpdateInOut(float a_T, bool a_In)
    {
    }
}
