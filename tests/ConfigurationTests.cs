using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ConfigurationTests
{
    [Fact]
    public void SettingsAndRemappedKeysAreKeptAcrossANewInstanceUntilResetAll()
    {
        using (DataFolder data = new DataFolder())
        {
            Configuration first = Configuration.Instance;
            Assert.Equal(new List<string> { "Space", "Return" }, first.GetInputCodes("keyboard.primary"));
            first.SoundEnabled = false;
            first.SkipCoopSplash = true;
            first.LanguageCode = "fr";
            // Binding Space to back takes it off primary in the same configuration only.
            KeyboardController keyboard = ScriptableObject.CreateInstance<KeyboardController>();
            first.UnmapInputCodes(keyboard, new List<string> { "Space" });
            first.SetInputCodes("keyboard.back", new List<string> { "Space" });
            first.SetInputCodes("keyboardleft.stick", new List<string> { "Alpha1" });

            // A new run: every object is gone and PlayerPrefs are read back from the file.
            Engine.Reset();
            Configuration second = Configuration.Instance;
            Assert.NotSame(first, second);
            Assert.False(second.SoundEnabled);
            Assert.True(second.MusicEnabled);
            Assert.True(second.SkipCoopSplash);
            Assert.Equal("fr", second.LanguageCode);
            Assert.Equal(new List<string> { "Return" }, second.GetInputCodes("keyboard.primary"));
            Assert.Equal(new List<string> { "Space" }, second.GetInputCodes("keyboard.back"));
            Assert.Equal(new List<string> { "Space" }, second.GetInputCodes("keyboardleft.primary"));

            second.ResetAll();
            Engine.Reset();
            Assert.True(Configuration.Instance.SoundEnabled);
            Assert.Equal(new List<string> { "Space", "Return" }, Configuration.Instance.GetInputCodes("keyboard.primary"));
            // A binding stored in an earlier run is forgotten too.
            Assert.Empty(Configuration.Instance.GetInputCodes("keyboardleft.stick"));
        }
    }
}
