/*
 * A spray tool. Starting it plays the particles and sound if any ink splat exists in the level;
 * otherwise the character speaks m_PutAway. Ending it cleans every splat whose position lies
 * inside m_CleanWithin.
 */
using System.Collections.Generic;
using UnityEngine;

public class Spray : ActionResource
{
    public ParticleSystem m_SprayParticles;
    public Collider2D m_CleanWithin;
    public SpeechProperties m_PutAway;
    public SoundProperties m_Sound;

    public override void ActionStart(bool a_IsHold)
    {
        var splats = new List<InkSplat>(MonoSingleton<Level>.Instance.GetComponentsInChildren<InkSplat>());
        if(splats.Count == 0)
        {
            Character.Say(m_PutAway);
            return;
        }
        if(m_SprayParticles)
        {
            m_SprayParticles.Play();
            // The sound plays only when particles are assigned.
            m_Sound.Play(transform.position, SoundOrigin.Level);
        }
    }

    public override void ActionEnd(bool a_IsHold)
    {
        // Cleaning does not depend on what ActionStart found; it rescans the splats at the end.
        var splats = new List<InkSplat>(MonoSingleton<Level>.Instance.GetComponentsInChildren<InkSplat>());
        var within = splats.FindAll(i => 
            m_CleanWithin.OverlapPoint(i.transform.position)
        );
        within.ForEach(i => i.Clean(true));
    }
}
