// Job 13 through the host's own ship scene: a puzzle section is weakened, failed and fixed by the
// actions a scene would hold, with its warning, dire effect and story tick.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PuzzleSectionTests
{
    /// <summary>
    /// The ship with a section in the level that a_Allowed attempts may fix before it is bypassed:
    /// "Break" weakens it, "Fail" records a failed attempt, "Mend" a successful one. The warning
    /// template's marks tell the two results apart.
    /// </summary>
    static PuzzleSection Ship(int a_Allowed)
    {
        Scenes.Register();
        WeakWarning template = Assets.Warning.GetComponent<WeakWarning>();
        template.m_SuccessSprite = new Sprite() { name = "Success" };
        template.m_FailureSprite = new Sprite() { name = "Failure" };
        // Every load of the ship holds the room, a continued game's too.
        SceneManager.sceneLoaded += (a_Scene, a_Mode) => BuildRoom(a_Allowed);
        SceneManager.LoadScene("Ship");
        Engine.Seconds(1f);
        Events.Update();
        return Room();
    }

    static PuzzleSection Room()
    {
        return Level.Instance.transform.Find("Engine Room").GetComponent<PuzzleSection>();
    }

    static void BuildRoom(int a_Allowed)
    {
        GameObject room = new GameObject("Engine Room");
        room.SetActive(false);
        room.transform.SetParent(Level.Instance.transform, false);
        PuzzleSection section = room.AddComponent<PuzzleSection>();
        section.m_DireEffect = DireEffects.Type.GreyscaleScreen;
        section.m_AllowedAttempts = a_Allowed;
        WeakenPuzzleSectionAction weaken = room.AddComponent<WeakenPuzzleSectionAction>();
        weaken.m_OnEvent = "Break";
        weaken.m_Object = room;
        room.AddComponent<MarkPuzzleSectionAction>().m_OnEvent = "Fail";
        MarkPuzzleSectionAction mend = room.AddComponent<MarkPuzzleSectionAction>();
        mend.m_OnEvent = "Mend";
        mend.m_IsFailure = false;
        room.SetActive(true);
    }

    static void Send(PuzzleSection a_Section, string a_Event)
    {
        Events.Send(a_Section.gameObject, a_Event, a_Section.gameObject);
    }

    [Fact]
    public void ASectionIsWeakenedFailedAndFixed()
    {
        using (new DataFolder())
        {
            PuzzleSection section = Ship(2);
            GreyscalePostEffect effect = DireEffects.Instance.GetComponent<GreyscalePostEffect>();
            int tick = Storyteller.Instance.GetTick();

            Send(section, "Break");
            Assert.True(section.IsWeakened);
            Assert.Same(Interface.Instance.m_WarningGroup, section.Warning.transform.parent);
            WeakWarning warning = section.Warning.GetComponent<WeakWarning>();
            Assert.False(effect.IsEnabled());

            Send(section, "Fail");
            Assert.True(effect.IsEnabled());
            Assert.True(warning.m_Marks[0].gameObject.activeSelf);
            Assert.Equal("Failure", warning.m_Marks[0].Sprite.name);
            Assert.Equal(tick, Storyteller.Instance.GetTick());

            // The last allowed attempt fixes the section: marked, then the warning goes.
            Send(section, "Mend");
            Assert.Equal("Success", warning.m_Marks[1].Sprite.name);
            Assert.False(section.IsWeakened);
            Assert.False(effect.IsEnabled());
            Assert.Equal(tick + 1, Storyteller.Instance.GetTick());
            Engine.Frame();
            Assert.Equal(0, Interface.Instance.m_WarningGroup.childCount);
        }
    }

    [Fact]
    public void AContinuedSectionIsMarkedWithItsSavedFailure()
    {
        using (new DataFolder())
        {
            PuzzleSection section = Ship(2);
            Send(section, "Break");
            Send(section, "Fail");

            GameState.Instance.LoadFromPersistence();
            Engine.Seconds(3f);
            section = Room();
            Assert.True(section.IsWeakened);
            WeakWarning warning = section.Warning.GetComponent<WeakWarning>();
            Assert.Equal("Failure", warning.m_Marks[0].Sprite.name);
            Assert.True(warning.m_Marks[0].gameObject.activeSelf);
            Assert.False(warning.m_Marks[1].gameObject.activeSelf);
        }
    }

    /// <summary>
    /// With one allowed attempt, a first-try fix advances the story; a failure uses the last
    /// allowed attempt and advances it instead, so the fix that follows does not.
    /// </summary>
    [Fact]
    public void TheStoryTicksOnceWithinOrPastTheAllowedAttempts()
    {
        using (new DataFolder())
        {
            PuzzleSection section = Ship(1);
            int tick = Storyteller.Instance.GetTick();

            Send(section, "Break");
            Send(section, "Mend");
            Assert.Equal(tick + 1, Storyteller.Instance.GetTick());

            Send(section, "Break");
            Send(section, "Fail");
            Assert.Equal(tick + 2, Storyteller.Instance.GetTick());
            Assert.True(section.IsFixedOrBypassed);
            Send(section, "Mend");
            Assert.False(section.IsWeakened);
            Assert.Equal(tick + 2, Storyteller.Instance.GetTick());
        }
    }
}
