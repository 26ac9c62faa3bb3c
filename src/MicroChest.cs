/*
 * Runs a lever puzzle where lever i is worth 2 to the power i. Start picks a target as a sum of
 * distinct lever values, and Update sums the active levers, sets the progress bar, blinks a hint
 * lamp and sends an event each time the match state changes. As every value is a distinct power of
 * two, only one set of levers hits the target.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MicroChest : MonoBehaviour
{
	#region Fields
	public List<IProgressBar> m_Target = new List<IProgressBar>();
	public IProgressBar m_Current = null;
	public List<GameObject> m_Values = new List<GameObject>();
	public List<GameObject> m_Pulls = new List<GameObject>();
	public bool m_SimpleSolution = false;
	public GameObject m_EventTarget = null;
	public GameObject m_TargetLamp = null;
	public string m_SendMatchEvent = string.Empty;
	public string m_SendDifferentEvent = string.Empty;
	[SerializeField] private bool m_Debug = false;
	int m_MaximumValue = 0;
	int m_TargetValue = 0;
	int m_CurrentValue = 0;
	bool m_Match = false;
	float m_TargetLampTime = 0.0f;
	float m_TargetLampWait = 0.0f;
	float m_PreviousProgress = 0.0f;
	float m_TargetLampMaxWait = 1.4f;
	float m_TargetLampFlash = 0.2f;
	float m_TargetLampSpeedup = 0.3f;
	#endregion Fields

	#region Methods
	private void Start()
	{
		// Shuffling the lever objects first randomises which lever holds which power of two.
		m_Values.Shuffle();
		List<int> values = new List<int>();
		List<string> valueStrings = new List<string>();
		for (int i = 0; i < m_Values.Count; ++i)
			values.Add(GetValue(i));
		m_MaximumValue = values.Sum();
		// The largest value never joins the target; example: 5 levers give 1, 2, 4, 8, 16 with a
		// maximum of 31, and three terms from shuffled 4, 1, 8, 2 give 13, a bar target of 13/31.
		values.RemoveAt(values.Count - 1);
		values.Shuffle();
		// The target sums 1 value, or 3 to 4 values drawn once, as many as remain (3 with 4
		// levers).
		int terms = m_SimpleSolution ? 1 : Mathf.Min(Dice.Range(3, 5), values.Count);
		for (int i = 0; i < terms; ++i)
		{
			m_TargetValue += values[i];
			valueStrings.Add(values[i].ToString());
		}
		float target = (float)m_TargetValue / (float)m_MaximumValue;
		m_Target.ForEach(t => t.SetValue(target, true));
		m_TargetLampWait = m_TargetLampMaxWait;
		if (m_Debug)
			Debug.Log("MicroChest calculated a target value of " + m_TargetValue + " (" + string.Join(",", valueStrings.ToArray()) + ") from a maximum of " + m_MaximumValue );
	}

	private void Update()
	{
		int value = 0;
		for (int i = 0; i < m_Values.Count; ++i)
		{
			bool leverActive = m_Values[i].activeSelfT();
			value += leverActive ? GetValue(i) : 0;
		}
		m_CurrentValue = value;
		// The lamp lights for m_TargetLampFlash seconds at each cycle start, then stays dark for a
		// wait that grows by m_TargetLampSpeedup up to m_TargetLampMaxWait; after a reset to zero
		// the waits run 0.3, 0.6, 0.9, 1.2, 1.4.
		m_TargetLampTime -= GameTime.delta;
		if (m_TargetLampTime < m_TargetLampWait)
		{
			m_TargetLamp.SetActiveT(false);
			if (m_TargetLampTime <= 0)
			{
				m_TargetLampWait = Mathf.Min(m_TargetLampWait + m_TargetLampSpeedup, m_TargetLampMaxWait);
				m_TargetLampTime = m_TargetLampWait + m_TargetLampFlash;
				m_TargetLamp.SetActiveT(true);
			}
		}
		m_Current.SetValue((float)m_CurrentValue / (float)m_MaximumValue, false);
		// Reset timer when the current value crosses the target.
		float previous = m_PreviousProgress;
		float next = m_Current.GetValue(true);
		float target = (float)m_TargetValue / (float)m_MaximumValue;
		if ((previous <= target && next > target) || (next <= target && previous > target))
		{
			m_TargetLampWait = 0;
			m_TargetLampTime = 0;
		}
		m_PreviousProgress = m_Current.GetValue(true);
		bool matches = m_CurrentValue == m_TargetValue;
		if (matches && !m_Match)
		{
			m_Match = true;
			Events.Send(gameObject, m_SendMatchEvent, m_EventTarget ? m_EventTarget : gameObject);
		}
		else if (!matches && m_Match)
		{
			m_Match = false;
			Events.Send(gameObject, m_SendDifferentEvent, m_EventTarget ? m_EventTarget : gameObject);
		}
		// Sent every frame while all pull and lever objects are inactive.
		if (m_Pulls.All(p => !p.activeSelfT()))
		{
			if (m_Values.All(p => !p.activeSelfT()))
				Events.Send(gameObject, "UnsnapAll");
		}
	}
	
	private int GetValue(int a_Number)
	{
		return Mathf.RoundToInt(Mathf.Pow(2, a_Number));
	}

	public void UnsnapHint()
	{
		// Walks from the highest value down and unsnaps at most one lever: the first whose removal
		// would not land exactly on the target and that sits in one of this chest's snap points.
		for (int i = m_Values.Count - 1; i >= 0; --i)
		{
			int value = GetValue(i);
			if (m_CurrentValue - value != m_TargetValue)
			{
				SnapPoint leverSnap = m_Values[i].transform.parent.parent.GetComponentInChildren<SnapPoint>();
				SnapPoint gridSnap = GetComponentsInChildren<SnapPoint>().FirstOrDefault(sp => sp.CurrentSnap == leverSnap);
				if (gridSnap)
				{
					gridSnap.Unsnap(gridSnap.transform.position);
					break;
				}
			}
		}
	}
	#endregion Methods
}
