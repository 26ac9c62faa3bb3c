// The controller kinds of the main menu, through the host's own scene registration.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ControlsTests
{
    [Fact]
    public void AGamepadJoinsTheMenuWithItsButtonAndItsStickTurnsThePage()
    {
        using (DataFolder data = new DataFolder())
        {
            Play.Boot("MenuReady");
            Input.SetKey(KeyCode.Joystick1Button0, true);
            Engine.Frame();
            Input.SetKey(KeyCode.Joystick1Button0, false);
            Engine.Frames(10);
            Character albert = Level.Instance.GetCharacter(Identity.Albert);
            Assert.Equal("Gamepad", albert.Controller.name);
            MainMenu menu = Object.FindObjectOfType<MainMenu>();
            Assert.Equal(0, menu.Selected);

            // The stick pushed right: its input axis reads below -0.4.
            Input.SetAxis("Joystick1LeftStickRight", -1f);
            Engine.Frames(10);
            Assert.True(albert.Controller.Direction(Separation.Individual).x > 0f);
            Assert.Equal(1, menu.Selected);
        }
    }
}
