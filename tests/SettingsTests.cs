// Job 5 through the settings menu's own classes, as a settings scene holds them, beside the host's
// main menu: a carousel of a sound page, a display page and a key page, and the key picker.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

public class SettingsTests
{
    class Settings
    {
        public ControlsMenu m_Menu;
        public GameObject m_SoundOff;
        public TextMesh m_Resolution;
        public TextMesh m_Primary;
    }

    /// <summary>
    /// The main menu, joined by a_Join, then the settings shown in its place. The sound page lists
    /// sound, music, language and reset; the display page fullscreen and resolution; the key page
    /// the primary key of the keyboard's left half.
    /// </summary>
    static Settings Open(KeyCode a_Join)
    {
        Play.Boot("MenuReady");
        Play.Press(a_Join);

        Settings settings = new Settings();
        GameObject root = new GameObject("Settings");
        root.SetActive(false);
        settings.m_Menu = Assets.Carousel<ControlsMenu>(root, "Sound", "Display", "Keys");
        SettingsMenuItem sound = Page<SettingsMenuItem>(root, "Sound");
        settings.m_SoundOff = Assets.Child(sound.gameObject, "SoundOff");
        Assets.Set(sound, "m_SoundOption", new DisplayOptionToggle() { Off = settings.m_SoundOff });
        Assets.Set(sound, "m_MusicOption", new DisplayOptionToggle());
        Item<MenuObject>(sound, "Sound", sound.ToggleSound);
        Item<MenuObject>(sound, "Music", sound.ToggleMusic);
        Item<MenuObject>(sound, "Language", sound.NextLanguage);
        Item<MenuObject>(sound, "Reset", sound.ResetPreferences);

        DisplayMenuItem display = Page<DisplayMenuItem>(root, "Display");
        Assets.Set(display, "m_FullscreenOption", new DisplayOptionToggle());
        settings.m_Resolution = Assets.Child(display.gameObject, "Resolution").AddComponent<TextMesh>();
        Assets.Set(display, "m_Resolution", settings.m_Resolution);
        Item<MenuObject>(display, "Fullscreen", display.ToggleFullscreen);
        Item<MenuObject>(display, "NextResolution", display.NextResolution);

        OptionsMenuItem keys = Page<OptionsMenuItem>(root, "Keys");
        MenuObjectRemap primary = Item<MenuObjectRemap>(keys, "Primary", null);
        primary.m_OnClick.AddListener(primary.RemapKey);
        Assets.Set(primary, "m_Controller", Resources.Load<IController>("Input/KeyboardLeft"));
        Assets.Set(primary, "m_ButtonId", "primary");
        settings.m_Primary = Assets.Child(primary.gameObject, "Value").AddComponent<TextMesh>();
        Assets.Set(primary, "m_ValueText", settings.m_Primary);

        GameObject picker = new GameObject("SelectKeyView");
        picker.SetActive(false);
        Assets.Set(settings.m_Menu, "m_SelectKeyView", picker.AddComponent<SelectKeyView>());
        root.SetActive(true);
        ViewManager.Instance.SwitchToView(settings.m_Menu);
        settings.m_Menu.Selected = 0;
        Engine.Seconds(0.6f);
        return settings;
    }

    /// <summary>
    /// Replaces the plain page the carousel made under a_Name with a page of type T.
    /// </summary>
    static T Page<T>(GameObject a_Menu, string a_Name) where T : MenuItem
    {
        GameObject page = a_Menu.transform.Find(a_Name).gameObject;
        Object.DestroyImmediate(page.GetComponent<MenuItem>());
        return page.AddComponent<T>();
    }

    static T Item<T>(MenuItem a_Page, string a_Name, UnityAction a_Click) where T : MenuObject
    {
        T item = Assets.Child(a_Page.gameObject, a_Name).AddComponent<T>();
        item.m_MenuItemList = true;
        item.m_OnClick = new UnityEvent();
        if (a_Click != null)
        {
            item.m_OnClick.AddListener(a_Click);
        }
        return item;
    }

    /// <summary>
    /// Sound off, the next language chosen, windowed at the first resolution of the list, and E for the
    /// left keyboard's primary key, picked by pressing it: E then is the primary key, and all of it
    /// is kept in a new run until the reset item clears it.
    /// </summary>
    [Fact]
    public void ChangesAndARemapThroughTheMenuAreKeptUntilReset()
    {
        using (new DataFolder())
        {
            Settings settings = Open(KeyCode.Space);
            Play.Press(KeyCode.Space);
            Assert.False(Configuration.Instance.SoundEnabled);
            Assert.True(settings.m_SoundOff.activeSelf);
            Play.Press(KeyCode.S);
            Play.Press(KeyCode.S);
            Play.Press(KeyCode.Space);
            // The table has one language: the next is English again, now chosen.
            Assert.Equal("en", Configuration.Instance.LanguageCode);

            Play.Press(KeyCode.D);
            Engine.Seconds(0.6f);
            Play.Press(KeyCode.Space);
            Play.Press(KeyCode.S);
            Play.Press(KeyCode.Space);
            Assert.Equal("1280 x 720", settings.m_Resolution.text);
            Assert.Equal(1920, Screen.width);
            Engine.Seconds(1.4f);
            Assert.Equal(1280, Screen.width);
            Assert.Equal(720, Screen.height);
            Assert.False(Screen.fullScreen);

            Play.Press(KeyCode.D);
            Engine.Seconds(0.6f);
            Play.Press(KeyCode.Space);
            Assert.Equal("...", settings.m_Primary.text);
            Play.Press(KeyCode.E);
            Assert.Equal(new List<string> { "E" }, Configuration.Instance.GetInputCodes("keyboardleft.primary"));
            Assert.Equal(Language.Instance.GetFromKeyCode("E"), settings.m_Primary.text);
            // Back on the sound page, Space no longer clicks and E does.
            Play.Press(KeyCode.A);
            Play.Press(KeyCode.A);
            Engine.Seconds(0.6f);
            Play.Press(KeyCode.W);
            Play.Press(KeyCode.Space);
            Assert.True(Configuration.Instance.MusicEnabled);
            Play.Press(KeyCode.E);
            Assert.False(Configuration.Instance.MusicEnabled);

            // A new run: E joins, and the menu shows what was chosen.
            DataFolder.NewRun();
            settings = Open(KeyCode.E);
            Assert.Equal("KeyboardLeft", Level.Instance.GetCharacter(Identity.Albert).Controller.name);
            Assert.Equal("en", Configuration.Instance.LanguageCode);
            Assert.True(settings.m_SoundOff.activeSelf);
            Assert.Equal("1280 x 720", settings.m_Resolution.text);
            Assert.False(Screen.fullScreen);
            Assert.Equal(Language.Instance.GetFromKeyCode("E"), settings.m_Primary.text);

            Play.Press(KeyCode.S);
            Play.Press(KeyCode.S);
            Play.Press(KeyCode.S);
            Play.Press(KeyCode.E);
            Assert.Empty(Configuration.Instance.LanguageCode);
            Assert.True(Configuration.Instance.SoundEnabled);
            Assert.True(Configuration.Instance.MusicEnabled);
            Assert.Equal(new List<string> { "Space" }, Configuration.Instance.GetInputCodes("keyboardleft.primary"));
        }
    }
}
