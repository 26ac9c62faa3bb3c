/*
 * Drives the Storyteller and GameState singletons from an action. Depending on its flags, it
 * generates a story, starts it running and saves persistent state, in that order.
 */
using UnityEngine;

public class StorytellerAction : SingleAction
{
    public bool m_GenerateNew = false;
    public bool m_StartRunning = false;
    public bool m_SavePersistence = false;

    void Awake()
    {
        DeepSingleton<Storyteller>.Instance.name = DeepSingleton<Storyteller>.Instance.name;
    }

    public override void OnAction()
    {
        if (m_GenerateNew)
        {
            // m_GenerateNew is always true inside this branch, so GenerateStory always receives
            // true.
            DeepSingleton<Storyteller>.Instance.GenerateStory(m_GenerateNew);
        }

        if (m_StartRunning)
        {
            DeepSingleton<Storyteller>.Instance.StartRunning();
        }

        if (m_SavePersistence)
        {
            DeepSingleton<GameState>.Instance.SaveToPersistence();
        }
    }
}
