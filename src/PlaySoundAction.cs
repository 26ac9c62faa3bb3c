/*
 * Plays a sound at this object, first stopping current music when the sound is on the music layer.
 */
using UnityEngine;

public class PlaySoundAction : SingleAction
{
    [SerializeField]
    private SoundProperties m_Sound;

    [SerializeField]
    private bool m_TestNoMusic;

    public override void OnAction()
    {
        // With m_TestNoMusic set, nothing plays while music is already playing.
        if (m_TestNoMusic && DeepSingleton<SoundSystem>.Instance.IsPlaying(SoundSystem.Music))
            return;

        // Kill existing music
        if (m_Sound && m_Sound.SoundLayer == SoundLayer.Music)
            SoundSystem.Instance.Stop(SoundSystem.Music, 0.5f);

        // Start new
        if (m_Sound)
        {
            m_Sound.Play(Helpers.SoundOrigin(transform));
        }
    }
}
