/*
 * Copies CompareValue from the uniques onto the targets, optionally shuffling the uniques first,
 * and cycles through them when targets outnumber them.
 */
using System.Collections.Generic;

public class SetUniqueAction : SingleAction
{
	public List<Unique> m_Targets = new List<Unique>();

	public List<Unique> m_Uniques = new List<Unique>();

	public bool m_Shuffle;

	public override void OnAction()
	{
		if (m_Shuffle)
		{
			m_Uniques.Shuffle(true);
		}
		for (int i = 0; i < m_Targets.Count; i++)
		{
			// With 3 targets and 2 uniques, the targets take values from uniques 0, 1 and 0.
			m_Targets[i].CompareValue = m_Uniques[i % m_Uniques.Count].CompareValue;
		}
	}
}
