using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Manages all of the sounds in the game.
/// </summary>
public class SoundSystem : DeepSingleton<SoundSystem> {
    public SoundSource m_SoundSourcePrefab = null;

    ///	<summary>
    /// Layers that should have their audio track ducked by speech if they're set as such.
    /// </summary>
    public static List<SoundLayer> DuckOnSpeech = new List<SoundLayer>() {
        SoundLayer.Music,
        SoundLayer.Ambient,
        SoundLayer.Effects,
        SoundLayer.Interface,
        SoundLayer.Footsteps
    };

    ///	<summary>
    /// Soft channel volume grouping for usage throughout the game.
    /// </summary>
    public static List<SoundLayer> Music = new List<SoundLayer>() {
        SoundLayer.Music
    };

    ///	<summary>
    /// Soff channel volume grouping for usage throughout the game.
    /// </summary>
    public static List<SoundLayer> Sounds = new List<SoundLayer>() {
        SoundLayer.Ambient,
        SoundLayer.Effects,
        SoundLayer.Footsteps,
        SoundLayer.Interface,
        SoundLayer.Speech,
        SoundLayer.Unknown
    };

    ///	<summary>
    /// Sound channels to all apply to operations, others target only a few specific sound channels.
    /// </summary>
    public static List<SoundLayer> All = new List<SoundLayer>() {
        SoundLayer.Ambient,
        SoundLayer.Effects,
        SoundLayer.Footsteps,
        SoundLayer.Interface,
        SoundLayer.Music,
        SoundLayer.Speech,
        SoundLayer.Unknown
    };

    ///	<summary>
    /// Whether or not sound effects play at all.
    /// </summary>
    public bool SoundEnabled {
        get {
            return Configuration.Instance.SoundEnabled;
        }
        set {
            Configuration.Instance.SoundEnabled = value;
            if (value == true) {
                // Unmuting also lifts mutes on these layers that came from elsewhere, since every
                // matching entry is removed.
                m_MuteLayers.RemoveEach(Sounds);
            }
            else {
                // Muting repeatedly appends duplicates; the removal above clears each entry.
                m_MuteLayers.AddRange(Sounds);
                // Muting also stops anything already playing, with no fade, instead of waiting for
                // it to end.
                Stop(Sounds);
            }

            if (OnSoundEnabledChange != null) {
                OnSoundEnabledChange(value);
            }
        }
    }

    ///	<summary>
    /// Whether or not music plays at all.
    /// </summary>
    public bool MusicEnabled {
        get {
            return Configuration.Instance.MusicEnabled;
        }
        set {
            Configuration.Instance.MusicEnabled = value;
            if (value == true) {
                m_MuteLayers.RemoveEach(Music);
            }
            else {
                // Music follows the same mute and stop rules as the sound layers above.
                m_MuteLayers.AddRange(Music);
                Stop(Music);
            }

            if (OnMusicEnabledChange != null) {
                OnMusicEnabledChange(value);
            }
        }
    }

    /// <summary>
    /// Event triggered when the user changes their audio enabled setting.
    /// </summary>
    public Action<bool> OnSoundEnabledChange = null;

    /// <summary>
    /// Event triggered when the user changes their audio enabled setting.
    /// </summary>
    public Action<bool> OnMusicEnabledChange = null;

    ///	<summary>
    /// The sound range we assume at around any point in the game. Note that there are two different ranges at work,
    /// because the Vector2 will spatialize the sound between the min and max.
    /// </summary>
    public Vector2 m_PositionalRadius = new Vector2(2.0f, 4.0f);

    ///	<summary>
    /// Layers that are muted, this has nothing to do with the Unity AudioListener or AudioSource mute flag, on purpose.
    /// </summary>
    private List<SoundLayer> m_MuteLayers = new List<SoundLayer>();

    ///	<summary>
    /// Sounds in the game.
    /// </summary>
    private List<SoundSource> m_Sounds = new List<SoundSource>();

    ///	<summary>
    /// Audio ducking levels, which is to say the multiplier applied to some tracks when other tracks are playing. For instance,
    /// temporarily lowering the music and sound in favor or voice.
    /// </summary>
    private Dictionary<SoundLayer, DuckingData> m_Ducking = new Dictionary<SoundLayer, DuckingData>();

    protected override void Awake() {
        base.Awake();

        // Prepopulate the system with whether or not to play sounds.
        SoundEnabled = Configuration.Instance.SoundEnabled;
        MusicEnabled = Configuration.Instance.MusicEnabled;
    }

    ///	<summary>
    /// Determine if a sound layer is muted.
    ///	</summary>
    /// <param name="a_SoundLayer">Channel to check for mute status.</param>
    public bool IsMuted(SoundLayer a_SoundLayer) {
        return m_MuteLayers.Contains(a_SoundLayer);
    }

    ///	<summary>
    /// Registers a new sound source to be managed by the sound system. This DOES NOT play a sound, see
    /// PlaySound for details on doing that properly.
    ///	</summary>
    /// <param name="a_SoundSource">Sound source instance to register to the sound system.</param>
    public void Register(SoundSource a_SoundSource) {
        // Destroyed sources show up as null in Unity, so they are pruned before each change to the
        // list.
        m_Sounds.RemoveAll(s => s == null);
        m_Sounds.Add(a_SoundSource);
    }

    ///	<summary>
    /// Removes a sound source from the manager.
    ///	</summary>
    /// <param name="a_SoundSource">Sound source to remove.</param>
    public void UnRegister(SoundSource a_SoundSource) {
        m_Sounds.RemoveAll(s => s == null);
        m_Sounds.Remove(a_SoundSource);
    }

    ///	<summary>
    /// Duck these layers in comparison to the rest of the tracks.
    ///	</summary>
    /// <param name="a_Layers">Channels to lower the volume of.</param>
    /// <param name="a_DuckedVolume">How low the volume should go.</param>
    /// <param name="a_FadeOutTime">How long the volume fade should go take.</param>
    public void Duck(List<SoundLayer> a_Layers, float a_DuckedVolume = 0.5f, float a_FadeOutTime = 0.0f) {
        a_Layers.ForEach(layer => {
            if (!m_Ducking.ContainsKey(layer)) {
                // A layer is tracked from its first duck or unduck on, and stays in the dictionary
                // for Update.
                m_Ducking[layer] = new DuckingData();
            }
            // Only the target changes here; Update moves m_Volume toward it over later frames.
            m_Ducking[layer].m_TargetVolume = a_DuckedVolume;
            m_Ducking[layer].m_FadeTime = a_FadeOutTime;
        });
    }

    ///	<summary>
    /// Restore the volume to a specific track.
    ///	</summary>
    /// <param name="a_Layers">Channels to restore the volume of.</param>
    /// <param name="a_FadeOutTime">How long the volume should be restored in, linearly.</param>
    public void UnDuck(List<SoundLayer> a_Layers, float a_FadeOutTime = 0.0f) {
        a_Layers.ForEach(layer => {
            if (!m_Ducking.ContainsKey(layer)) {
                m_Ducking[layer] = new DuckingData();
            }
            // 1.0 is full volume, the same value DuckedVolume reports for layers never ducked.
            m_Ducking[layer].m_TargetVolume = 1.0f;
            m_Ducking[layer].m_FadeTime = a_FadeOutTime;
        });
    }

    /// <summary>
    /// Retrieve the ducked volume of a layer, this is useful for making sound sources individually aware of how loud to play.
    /// </summary>
    public float DuckedVolume(SoundLayer a_Layer) {
        DuckingData data = null;
        m_Ducking.TryGetValue(a_Layer, out data);
        return data != null ? data.m_Volume : 1.0f;
    }

    ///	<summary>
    /// Determine if any of the passed in layers are playing.
    ///	</summary>
    /// <param name="a_Layers">Determines if this set of sounds is playing.</param>
    public bool IsPlaying(List<SoundLayer> a_Layers) {
        // Unlike the other methods, null sources are not pruned here first.
        return m_Sounds.Exists(s => s.IsPlaying && a_Layers.Contains(s.Layer));
    }

    ///	<summary>
    /// Stop a set of playing sounds, identified by the layer channels they're playing in.
    ///	</summary>
    /// <param name="a_Layers">Channels to stop the sounds in.</param>
    /// <param name="a_FadeOutTime">How long the stopping should take.</param>
    public void Stop(List<SoundLayer> a_Layers, float a_FadeOutTime = 0.0f) {
        m_Sounds.RemoveAll(s => s == null);
        // Copied to a list first, so the callbacks can run without iterating m_Sounds directly.
        m_Sounds.Where(s => a_Layers.Contains(s.Layer)).ToList().ForEach(s => {
            s.Stop(a_FadeOutTime);
        });
    }

    ///	<summary>
    /// Stop a set of playing sounds, identified by their source material.
    ///	</summary>
    /// <param name="a_Properties">Audio clip to cease playback of.</param>
    /// <param name="a_FadeOutTime">How long the audio should stop playing.</param>
    public void Stop(SoundProperties a_Properties, float a_FadeOutTime = 0.0f) {
        m_Sounds.RemoveAll(s => s == null);
        m_Sounds.Where(s => s.Sound == a_Properties).ToList().ForEach(s => {
            s.Stop(a_FadeOutTime);
        });
    }

    ///	<summary>
    /// Stop a set of playing sounds, identified by their object spawner, so one might wish to say
    /// silence only the sounds of a character leaving someone's company, but not the rain falling outside.
    ///	</summary>
    /// <param name="a_Origin">Identity to stop the sound of.</param>
    /// <param name="a_FadeOutTime">Length of the sound stop.</param>
    public void Stop(SoundOrigin a_Origin, float a_FadeOutTime = 0.0f) {
        m_Sounds.RemoveAll(s => s == null);
        m_Sounds.Where(s => s.Origin == a_Origin).ToList().ForEach(s => {
            s.Stop(a_FadeOutTime);
        });
    }

    ///	<summary>
    /// Stop a set of playing sounds identified by channel, over a specific amount of time.
    ///	</summary>
    /// <param name="a_Layers">Channels to pause.</param>
    /// <param name="a_FadeOutTime">Length of time to perform the fading operation.</param>
    public void Pause(List<SoundLayer> a_Layers, float a_FadeOutTime = 0.0f) {
        m_Sounds.RemoveAll(s => s == null);
        m_Sounds.Where(s => a_Layers.Contains(s.Layer)).ToList().ForEach(s => {
            s.Pause(a_FadeOutTime);
        });
    }

    ///	<summary>
    /// Unpause a set of playing sounds identified by channel and a length of time.
    ///	</summary>
    /// <param name="a_Layers">Sound layers to unpause.</param>
    /// <param name="a_FadeOutTime">Length of the operation.</param>
    public void UnPause(List<SoundLayer> a_Layers, float a_FadeOutTime = 0.0f) {
        m_Sounds.RemoveAll(s => s == null);
        m_Sounds.Where(s => a_Layers.Contains(s.Layer)).ToList().ForEach(s => {
            s.UnPause(a_FadeOutTime);
        });
    }

    void Update() {
        foreach (var kvp in m_Ducking) {
            var ducking = kvp.Value;
            if (ducking.m_Volume != ducking.m_TargetVolume) {

                // So, we're time division swapping - if we get back to step by delta time enough times we will reach our target.
                ducking.m_Volume = Mathf.MoveTowards(ducking.m_Volume, ducking.m_TargetVolume, Time.deltaTime / ducking.m_FadeTime);
            }
        }
    }
}

/// <summary>
/// Per-layer ducking state: m_Volume is the current multiplier, m_TargetVolume where it is heading,
/// m_FadeTime the seconds for a full 0 to 1 change.
/// </summary>
public class DuckingData {
    public float m_FadeTime;
    public float m_Volume = 1.0f;
    public float m_TargetVolume = 1.0f;
}
