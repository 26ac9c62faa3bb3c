// Job 18 through the host's own ship scene: sounds played by the sound system, speech ducking the
// music, and a camera shake.
using System.Linq;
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

    /// <summary>
    /// A cart rattles while it moves and hums as loud as it is fast; its two sound components are
    /// disabled and enabled again, and as the cart rolls on, a new rattle and hum start at once
    /// while the stopped ones fade out.
    /// </summary>
    [Fact]
    public void AMovingObjectsSoundStartsAgainAtOnceWhenItsComponentIsEnabledAgain()
    {
        using (new DataFolder())
        {
            Ship();
            Transform sounds = SoundSystem.Instance.transform;
            GameObject cart = new GameObject("Cart");
            cart.SetActive(false);
            SingleSoundProperties rattle = Sound("Rattle", SoundLayer.Effects, 1f);
            Assets.Set(rattle, "m_Loop", true);
            MovedSound moved = cart.AddComponent<MovedSound>();
            Assets.Set(moved, "m_Sound", rattle);
            SingleSoundProperties hum = Sound("Hum", SoundLayer.Effects, 1f);
            Assets.Set(hum, "m_Loop", true);
            MovementSound movement = cart.AddComponent<MovementSound>();
            Assets.Set(movement, "m_Sound", hum);
            Assets.Set(movement, "m_VelocityRange", new Vector2(0f, 0.05f));
            cart.SetActive(true);
            void roll(int a_Frames)
            {
                for (int i = 0; i < a_Frames; i++)
                {
                    cart.transform.position += new Vector3(0.2f, 0f, 0f);
                    Engine.Frame();
                }
            }
            roll(30);
            Assert.Equal(new[] { "Hum", "Rattle" }, sounds.Cast<Transform>().Select(t => t.name).OrderBy(n => n));

            moved.enabled = false;
            movement.enabled = false;
            Engine.Frame();
            moved.enabled = true;
            movement.enabled = true;
            roll(3);
            Assert.Equal(new[] { "Hum", "Hum", "Rattle", "Rattle" }, sounds.Cast<Transform>().Select(t => t.name).OrderBy(n => n));
            roll(18);
            Assert.Equal(new[] { "Hum", "Rattle" }, sounds.Cast<Transform>().Select(t => t.name).OrderBy(n => n));
        }
    }
}
