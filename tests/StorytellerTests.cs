using System.Linq;
using UnityEngine;
using Xunit;

public class StorytellerTests
{
    [Fact]
    public void AVoyageRepeatsForItsSeedAndLettersDoNotRepeatWithinAnAlphabet()
    {
        using (DataFolder data = new DataFolder())
        {
            Scenes.Register();
            Storyteller storyteller = Storyteller.Instance;
            GameState.Instance.RandomSeed = 42;
            storyteller.GenerateStory(false);
            string numbers = storyteller.m_RandomNumberString;
            string letters = storyteller.m_RandomLetterString;

            GameState.Instance.RandomSeed = 43;
            storyteller.GenerateStory(false);
            Assert.NotEqual(letters, storyteller.m_RandomLetterString);

            GameState.Instance.RandomSeed = 42;
            storyteller.GenerateStory(false);
            Assert.Equal(numbers, storyteller.m_RandomNumberString);
            Assert.Equal(letters, storyteller.m_RandomLetterString);
            Assert.Equal(100, numbers.Length);
            Assert.True(numbers.All(char.IsDigit));
            Assert.Equal(26, letters.Substring(0, 26).Distinct().Count());
            Assert.True(letters.All(c => c >= 'A' && c <= 'Z'));
        }
    }
}
