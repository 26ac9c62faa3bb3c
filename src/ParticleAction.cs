/*
 * Plays or stops a particle system including its children, and can alternate between the two.
 */
using UnityEngine;

public class ParticleAction : SingleAction
{
    public ParticleSystem m_Target;
    public bool m_Toggle;
    public bool m_SetActive;

    protected override void Start()
    {
        if (m_Target == null)
        {
            Debug.LogWarning("ParticleAction " + name + " has no target object");
        }

        base.Start();
    }

    public override void OnAction()
    {
        if (m_Target)
        {
            if (m_SetActive)
                m_Target.Play(true);
            else
                m_Target.Stop(true);

            // The flag flips after each call, so starting with m_SetActive true gives play, stop,
            // play.
            if (m_Toggle)
                m_SetActive = !m_SetActive;
        }
    }
}
