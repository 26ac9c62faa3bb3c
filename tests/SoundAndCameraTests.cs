// Job 18 through the host's own ship scene: sounds played by the sound system, speech ducking the
// music, and a camera shake.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SoundAndCameraTests
{
    static void Ship()
    {
        Play.Boot("Ship");
    }

    /// <summary>
    /// A sound asset as the editor makes one: a clip of a_Length seconds on a_Layer, then a_Next.
    /// </summary>
    static SingleSoundProperties Sound(string a_Name, SoundLayer a_Layer, float a_Length, SoundProperties a_Next = null)
    {
        SingleSoundProperties sound = ScriptableObject.CreateInstance<SingleSoundProperties>();
        sound.name = a_Name;
        Assets.Set(sound, "m_SoundLayer", a_Layer);
        Assets.Set(sound, "m_AudioClip", new AudioClip() { length = a_Length });
        Assets.Set(sound, "m_Next", a_Next);
        return sound;
    }

    [Fact]
    public void ASoundPlaysItsNextAsItEndsAndACameraShakeSettles()
    {
        using (new DataFolder())
        {
            Ship();
            Transform sounds = SoundSystem.Instance.transform;
            Sound("Knock", SoundLayer.Effects, 0.5f, Sound("Creak", SoundLayer.Effects, 0.5f)).Play();
            Assert.NotNull(sounds.Find("Knock"));
            Engine.Seconds(0.6f);
            Assert.Null(sounds.Find("Knock"));
            Assert.NotNull(sounds.Find("Creak"));
            Engine.Seconds(0.6f);
            Assert.Equal(0, sounds.childCount);

            GameObject quake = new GameObject("Quake");
            quake.SetActive(false);
            quake.AddComponent<CameraShakeAction>().m_OnEvent = "Quake";
            quake.SetActive(true);
            Engine.Frames(2);
            Transform camera = CameraController.Instance.transform;
            Vector3 rest = camera.position;
            Events.Send(quake, "Quake", quake);
            Engine.Seconds(0.3f);
            Assert.True(Vector3.Distance(rest, camera.position) > 0.05f);
            Engine.Seconds(1f);
            Assert.True(Vector3.Distance(rest, camera.position) < 0.001f);
        }
    }

    /// <summary>
    /// While a character's line is heard the music plays at the speech's ducking level, and once
    /// the line ends it comes back.
    /// </summary>
    [Fact]
    public void SpeechDucksTheMusicUntilItEnds()
    {
        using (new DataFolder())
        {
            Ship();
            SingleSoundProperties music = Sound("Music", SoundLayer.Music, 60f);
            Assets.Set(music, "m_Volume", 0.8f);
            AudioSource heard = music.Play().GetComponent<AudioSource>();
            Character albert = Level.Instance.GetCharacter(Identity.Albert);
            albert.m_SpeechSoundProperties = ScriptableObject.CreateInstance<SpeechSoundProperties>();
            Assets.Set(albert.m_SpeechSoundProperties, "m_SoundLayer", SoundLayer.Speech);
            SpeechLines lines = new SpeechLines("Hello");
            SpeechLine line = new SpeechLine();
            Assets.Set(line, "m_PathId", "HandsFull");
            Assets.Set(line, "m_Audio", new AudioClip() { length = 1f });
            lines.Lines.Add(line);

            albert.Say(lines);
            Engine.Seconds(0.7f);
            Assert.Equal(0.4f, heard.volume, 3);
            Engine.Seconds(1f);
            Assert.Equal(0.8f, heard.volume, 3);
        }
    }
}
