/*
 * Watches one object's active state and reacts once per change. On activation it blocks cancelling
 * the micro, shows a confirmation object and stores a completion flag in game state. On
 * deactivation it allows cancelling and hides the confirmation, leaving the flag as set.
 */
using UnityEngine;

public class Connections : MonoBehaviour
{
	#region Fields
	public static string ConnectionsCompletePersistence = "CONNECTIONS_COMPLETE";
	[SerializeField] private Micro m_Micro = null;
	[SerializeField] private GameObject m_WatchForComplete = null;
	[SerializeField] private GameObject m_Confirmation = null;
	/// <summary>
	/// Last seen state, so each handler fires on the transition only, not every frame.
	/// </summary>
	private bool m_State = false;
	#endregion Fields

	#region Methods
	private void Update()
	{
		if (m_WatchForComplete.activeSelfT() && !m_State)
		{
			m_State = true;
			OnComplete();
		}
		else if (!m_WatchForComplete.activeSelfT() && m_State)
		{
			m_State = false;
			OnUncomplete();
		}
	}
	
	private void OnComplete()
	{
		m_Micro.AllowCancel = false;
		m_Confirmation.SetActiveT(true);
		GameState.Instance.SetActionDataKey(ConnectionsCompletePersistence, true);
	}
	
	private void OnUncomplete()
	{
		m_Micro.AllowCancel = true;
		m_Confirmation.SetActiveT(false);
	}
	#endregion Methods
}
