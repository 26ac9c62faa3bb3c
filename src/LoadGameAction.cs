/*
 * Logs a load analytics event, sends the configuration analytics, then loads the saved game state
 * from persistence.
 */
using UnityEngine;

public class LoadGameAction : SingleAction
{
    public override void OnAction()
    {
        DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.STORY, StoryCategory.COOP), "Load");
        DeepSingleton<Configuration>.Instance.SendAnalytics();
        DeepSingleton<GameState>.Instance.LoadFromPersistence();
    }
}
