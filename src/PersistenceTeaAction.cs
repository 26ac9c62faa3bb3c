/*
 * Saves four tea progress flags into game state and persistence on action; Restore activates or
 * deactivates the four matching objects from the stored flags.
 */
using UnityEngine;

// Receives & Loads scene data
public class PersistenceTeaAction : SingleAction
{
    public bool m_MakeEnabled;
    public bool m_PlaceEnabled;
    public bool m_TalkEnabled;
    public bool m_OnTableEnabled;

    public GameObject m_Make;
    public GameObject m_Place;
    public GameObject m_Talk;
    public GameObject m_OnTable;

    // Don't activate when set
    public override void OnAction()
    {
        // Every flag is written, so each action replaces all four stored values before saving.
        DeepSingleton<GameState>.Instance.TeaData.Make = m_MakeEnabled;
        DeepSingleton<GameState>.Instance.TeaData.Place = m_PlaceEnabled;
        DeepSingleton<GameState>.Instance.TeaData.Talk = m_TalkEnabled;
        DeepSingleton<GameState>.Instance.TeaData.Table = m_OnTableEnabled;
        DeepSingleton<GameState>.Instance.SaveToPersistence();
    }

    public void Restore()
    {
        // Restore reads TeaData as it stands now, not the inspector flags, so it shows whatever
        // was last saved or loaded there.
        Helpers.SetActiveT(m_Make, DeepSingleton<GameState>.Instance.TeaData.Make);
        Helpers.SetActiveT(m_Place, DeepSingleton<GameState>.Instance.TeaData.Place);
        Helpers.SetActiveT(m_Talk, DeepSingleton<GameState>.Instance.TeaData.Talk);
        Helpers.SetActiveT(m_OnTable, DeepSingleton<GameState>.Instance.TeaData.Table);
    }
}
