// Job 2 through the host's own scene registration: join the main menu, leave it, join again.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void APlayerLeavesByTheBackKeyAndJoinsAgain()
    {
        using (new DataFolder())
        {
            Play.Boot("MenuReady");
            MainMenu menu = Object.FindObjectOfType<MainMenu>();
            Character albert = Level.Instance.GetCharacter(Identity.Albert);

            Play.Press(KeyCode.Space);
            Assert.Equal("KeyboardLeft", albert.Controller.name);
            // Q is the back key of the keyboard's left half: the last player leaves.
            Play.Press(KeyCode.Q);
            Assert.Equal(Controls.NullControllerName, albert.Controller.name);
            Assert.Equal(-1, menu.Selected);

            Play.Press(KeyCode.Space);
            Assert.Equal("KeyboardLeft", albert.Controller.name);
            Assert.Equal(0, menu.Selected);
            Play.Press(KeyCode.D);
            Assert.Equal(1, menu.Selected);
        }
    }
}
