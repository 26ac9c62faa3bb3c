// Job 4 through the host's own region scene: a joined player's menu key pauses and resumes.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PauseTests
{
    [Fact]
    public void TheMenuKeyOpensThePauseMenuWhichFreezesGameTimeAndClosesIt()
    {
        using (new DataFolder())
        {
            Play.Boot("Ship");
            Character albert = Level.Instance.GetCharacter(Identity.Albert);
            Play.Press(KeyCode.Space);
            Assert.Equal("KeyboardLeft", albert.Controller.name);

            // Escape is the menu key of the keyboard's left half.
            Play.Press(KeyCode.Escape);
            PauseView pause = Object.FindObjectOfType<PauseView>();
            Assert.True(pause.IsViewActive);
            Assert.True(GameTime.Instance.IsPaused);
            Assert.Equal(0f, GameTime.delta);
            float x = albert.transform.position.x;
            Input.SetKey(KeyCode.D, true);
            Engine.Seconds(0.5f);
            Input.SetKey(KeyCode.D, false);
            Assert.Equal(x, albert.transform.position.x);

            Play.Press(KeyCode.Escape);
            Assert.False(pause.IsViewActive);
            Assert.True(GameTime.delta > 0f);
            Input.SetKey(KeyCode.D, true);
            Engine.Seconds(0.5f);
            Assert.True(albert.transform.position.x > x);
        }
    }

    /// <summary>
    /// Albert seated outside the level at his second pause and back in it for its unpause: the
    /// unpause runs through without an error, and the next pause holds him again.
    /// </summary>
    [Fact]
    public void ACharacterAwayAtAPauseIsLeftAsItIsWhenTheGameResumes()
    {
        using (new DataFolder())
        {
            Play.Boot("Ship");
            Character albert = Level.Instance.GetCharacter(Identity.Albert);
            Play.Press(KeyCode.Space);
            Play.Press(KeyCode.Escape);
            Play.Press(KeyCode.Escape);

            GameObject seat = new GameObject("Seat");
            albert.transform.parent = seat.transform;
            Play.Press(KeyCode.Escape);
            albert.transform.parent = Level.Instance.transform;
            List<string> log = Play.Logged(() => Play.Press(KeyCode.Escape));
            Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
            PauseView pause = Object.FindObjectOfType<PauseView>();
            Assert.False(pause.IsViewActive);

            Play.Press(KeyCode.Escape);
            Assert.True(pause.IsViewActive);
            Assert.False(albert.GetComponent<PathBehaviour>().enabled);
            Play.Press(KeyCode.Escape);
            Assert.True(albert.GetComponent<PathBehaviour>().enabled);
        }
    }
}
