// Job 4 through the host's own region scene: a joined player's menu key pauses and resumes.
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
}
