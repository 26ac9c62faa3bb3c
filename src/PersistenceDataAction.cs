/*
 * Marks or clears a persistence key in game state on action; Restore sends m_RestoreEvent.
 */
using UnityEngine;

// Receives & Loads scene data
public class PersistenceDataAction : SingleAction
{
    public GameObject m_RestoreTarget;
    public bool m_ClearKey;

    public string m_PersistenceKey = string.Empty;
    public string m_RestoreEvent = string.Empty;

	private int restoreFrame;

    public override void OnAction()
    {
		// Writes are skipped in the frame Restore ran, so an action that the restore event
		// triggers in that frame leaves the key as it is.
		if (restoreFrame != Time.frameCount)
		{
			if (!m_ClearKey)
				DeepSingleton<GameState>.Instance.SetActionDataKey(m_PersistenceKey, true);
			else
				DeepSingleton<GameState>.Instance.ClearActionDataKey(m_PersistenceKey);
		}
    }

    public void Restore()
    {
		restoreFrame = Time.frameCount;
        Events.Send(gameObject, m_RestoreEvent, m_RestoreTarget ? m_RestoreTarget : gameObject);
    }
}
