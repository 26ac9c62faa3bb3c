// The controller kinds of the main menu, through the host's own scene registration.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ControlsTests
{
    [Fact]
    public void AGamepadJoinsTheMenuWithItsButtonItsStickTurnsThePageAndItsSticksWalkASoloGame()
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

            // A on the solo page: each character takes a half of the pad and walks with its stick.
            Input.SetAxis("Joystick1LeftStickRight", 0f);
            Play.Press(KeyCode.Joystick1Button0);
            Engine.Seconds(2f);
            Assert.Equal(CoopType.Singleplayer, GameState.Instance.CoopType);
            albert = Level.Instance.GetCharacter(Identity.Albert);
            Character baxter = Level.Instance.GetCharacter(Identity.Baxter);
            Assert.Equal("GamepadSoloLeft", albert.Controller.name);
            Assert.Equal("GamepadSoloRight", baxter.Controller.name);
            Input.SetAxis("Joystick1LeftStickRight", -1f);
            Input.SetAxis("Joystick1RightStickLeft", -1f);
            Engine.Seconds(0.3f);
            Assert.True(albert.transform.position.x > -1f);
            Assert.True(baxter.transform.position.x < 1f);
        }
    }
}
