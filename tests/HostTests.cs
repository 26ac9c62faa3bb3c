// Boots the main menu through the host's own scene registration.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HostTests
{
    [Fact]
    public void MenuReadyBootsAndAKeyJoinsAPlayer()
    {
        // The DataFolder sits in a using block, so it is disposed when the test ends, even if an
        // assertion throws.
        using (DataFolder data = new DataFolder())
        {
            Play.Boot("MenuReady");

            Assert.Equal("MenuReady", SceneManager.GetActiveScene().name);
            Assert.Equal("en", Language.Instance.LanguageCode);
            Character albert = Level.Instance.GetCharacter(Identity.Albert);
            Assert.NotNull(albert);
            Assert.NotNull(Level.Instance.GetCharacter(Identity.Baxter));
            // The menu initialised: the cup follows Albert's hand.
            MainMenu menu = UnityEngine.Object.FindObjectOfType<MainMenu>();
            Assert.Equal("attach", menu.transform.Find("Cup").GetComponent<CopyTransform>().m_Target.name);

            // Space is held for a single frame and then released. Ten more frames pass before the
            // joined controller and the selection are checked.
            Input.SetKey(KeyCode.Space, true);
            Engine.Frame();
            Input.SetKey(KeyCode.Space, false);
            Engine.Frames(10);
            Assert.Equal("KeyboardLeft", albert.Controller.name);
            // Selection becomes page 0 once a player joins. MenuTests shows it reads -1 when no
            // player is joined.
            Assert.Equal(0, menu.Selected);
        }
    }

    [Fact]
    public void TwoPlayersStartACoopGameThatTheNextRunsMenuContinues()
    {
        using (DataFolder data = new DataFolder())
        {
            Play.Boot("MenuReady");
            // Space joins Albert on KeyboardLeft and Return joins Baxter on KeyboardRight, as
            // asserted below. The second Space then acts with page 0 selected, and two seconds
            // later the Introduction scene is active.
            Play.Press(KeyCode.Space);
            Play.Press(KeyCode.Return);
            Play.Press(KeyCode.Space);
            Engine.Seconds(2f);
            Assert.Equal("Introduction", SceneManager.GetActiveScene().name);
            Assert.Equal(CoopType.Multiplayer, GameState.Instance.CoopType);
            // Each player keeps the character joined as across the scene change.
            Assert.Equal("KeyboardLeft", Level.Instance.GetCharacter(Identity.Albert).Controller.name);
            Assert.Equal("KeyboardRight", Level.Instance.GetCharacter(Identity.Baxter).Controller.name);
            // The seed is kept so the next run can check that Continue restores the same random
            // seed.
            int seed = GameState.Instance.RandomSeed;

            // A new run boots the menu again, and the first MenuItem found there is named
            // Continue.
            DataFolder.NewRun();
            Play.Boot("MenuReady");
            Play.Press(KeyCode.Space);
            Assert.Equal("Continue", UnityEngine.Object.FindObjectOfType<MainMenu>().GetComponentInChildren<MenuItem>().name);
            Play.Press(KeyCode.Space);
            Engine.Seconds(2f);
            Assert.Equal("Introduction", SceneManager.GetActiveScene().name);
            Assert.Equal(GameRegion.Introduction, GameState.Instance.Region);
            Assert.Equal(seed, GameState.Instance.RandomSeed);
        }
    }

    [Fact]
    public void TheSoloPageStartsAGameWhereOnePlayersKeysWalkBothCharacters()
    {
        using (DataFolder data = new DataFolder())
        {
            Play.Boot("MenuReady");
            Play.Press(KeyCode.Space);
            // D moves the selection to page 1. Here that is the solo page, which starts the game
            // as Singleplayer.
            Play.Press(KeyCode.D);
            Play.Press(KeyCode.Space);
            Engine.Seconds(2f);

            Assert.Equal("Introduction", SceneManager.GetActiveScene().name);
            Assert.Equal(CoopType.Singleplayer, GameState.Instance.CoopType);
            Character albert = Level.Instance.GetCharacter(Identity.Albert);
            Character baxter = Level.Instance.GetCharacter(Identity.Baxter);
            Assert.Equal("KeyboardSoloLeft", albert.Controller.name);
            Assert.Equal("KeyboardSoloRight", baxter.Controller.name);

            // The region lets them walk; the keyboard's halves walk them.
            Input.SetKey(KeyCode.D, true);
            // D walks Albert and LeftArrow walks Baxter. After 0.3 s the assertions only check
            // that each has moved past a bound on its own side.
            Input.SetKey(KeyCode.LeftArrow, true);
            Engine.Seconds(0.3f);
            Assert.True(albert.transform.position.x > -1f);
            Assert.True(baxter.transform.position.x < 1f);
        }
    }
}
