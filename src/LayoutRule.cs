/*
 * Describes the layout type a rule accepts, optionally negated, and tests it against another rule
 * or a type.
 */
using UnityEngine;

public class LayoutRule : MonoBehaviour
{
	public Axis m_Direction;
	public Section.LayoutType m_Type = Section.LayoutType.All;
	public bool m_NotType;

	public bool Matches(LayoutRule a_Rule)
	{
		// Both rules must accept each other's type; a plain rule of type X still rejects an All
		// rule, because All differs from X.
		if (m_Type == Section.LayoutType.All || ((!m_NotType && m_Type == a_Rule.m_Type) || (m_NotType && m_Type != a_Rule.m_Type)))
		{
			if (a_Rule.m_Type == Section.LayoutType.All || ((!a_Rule.m_NotType && a_Rule.m_Type == m_Type) || (a_Rule.m_NotType && a_Rule.m_Type != m_Type)))
			{
				return true;
			}
		}

		return false;
	}

	public bool MatchesType(Section.LayoutType a_Type)
	{
		// Only the first half of Matches: whether this rule alone accepts the given type.
		if (m_Type == Section.LayoutType.All || ((!m_NotType && m_Type == a_Type) || (m_NotType && m_Type != a_Type)))
		{
			return true;
		}

		return false;
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.magenta;
		Gizmos.DrawCube(transform.position, Vector3.one * 0.1f);
	}
}
