/*
 * Stops sounds through the sound system singleton by one layer, by SoundProperties, or both, using
 * the same fade-out time.
 */
using System.Collections.Generic;
using UnityEngine;

public class StopSoundAction : SingleAction
{
    [SerializeField]
    bool m_StopLayer = false;
    [SerializeField]
    SoundLayer m_Layer = SoundLayer.Unknown;
    [SerializeField]
    bool m_StopProperties = false;
    [SerializeField]
    SoundProperties m_Properties = null;
    [SerializeField]
    float m_FadeOutTime;

    public override void OnAction()
    {
        // Both flags may be set, and the layer stop then runs before the properties stop.
        if (m_StopLayer)
        {
            DeepSingleton<SoundSystem>.Instance.Stop(new List<SoundLayer>() { m_Layer }, m_FadeOutTime);
        }

        if (m_StopProperties)
        {
            DeepSingleton<SoundSystem>.Instance.Stop(m_Properties, m_FadeOutTime);
        }
    }
}
