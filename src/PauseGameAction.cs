/*
 * Pauses by setting the time scale to zero and resumes by restoring the speed recorded when
 * pausing.
 */
using UnityEngine;

public class PauseGameAction : SingleAction
{
    private float m_RecordedGameSpeed;

    public bool m_SetPaused = true;

    private void Awake()
    {
        m_RecordedGameSpeed = Time.timeScale;
    }

    public override void OnAction()
    {
        // It only changes when the state differs, so pausing twice keeps the first recorded speed
        // instead of recording zero.
        if (Time.timeScale == 0 && !m_SetPaused)
        {
            Time.timeScale = m_RecordedGameSpeed;
        }
        else if (Time.timeScale != 0 && m_SetPaused)
        {
            m_RecordedGameSpeed = Time.timeScale;
            Time.timeScale = 0f;
        }
    }
}
