/*
 * Keeps an ordered list of child transforms and passes it to subclasses, which override Arrange
 * and place each child by index through SetPosition. Start collects the children in hierarchy
 * order, sorts them by m_Ordering, then snaps them into place. Later changes to the children
 * update the list and re-arrange them with tweening. The list order, not the hierarchy order,
 * decides each child's slot.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// Fills space with arranged children
[ExecuteInEditMode]
public class Arrangement : MonoBehaviour {
	public enum OrderBy {
		Default,
		Alphabetical,
		Random
	}

	public enum InsertAt {
		First = 1,
		Last = 2,
		Random = 3
	}

	public InsertAt m_InsertAt = InsertAt.First;
	public OrderBy m_Ordering = OrderBy.Alphabetical;
	public float m_ArrangeTime = 0;

	protected List<Transform> m_Children = new List<Transform>();

	protected virtual void Start () {
		m_Children.Clear();
		for (int i = 0; i < transform.childCount; i++) {
			m_Children.Add(transform.GetChild(i));
		}

		Order();

		Arrange(true);
	}

	void OnTransformChildrenChanged () {
		List<Transform> currentChildren = new List<Transform>();

		for (int i = 0; i < transform.childCount; i++) {
			currentChildren.Add(transform.GetChild(i));
		}

		// When the count grows, only the first child missing from the list is inserted, at the
		// place m_InsertAt picks. When a child is removed or reordered, the list is rebuilt in
		// hierarchy order, which drops any alphabetical or random ordering.
		if (currentChildren.Count > m_Children.Count) {
			Transform diff = currentChildren.Except(m_Children).FirstOrDefault();
			if (m_InsertAt == InsertAt.First) {
				m_Children.Insert(0, diff);
			} else if (m_InsertAt == InsertAt.Random) {
				m_Children.Insert(Dice.Range(0, m_Children.Count - 1), diff);
			} else if (m_InsertAt == InsertAt.Last) {
				m_Children.Add(diff);
			}
		} else {
			m_Children = currentChildren;
		}

		Arrange();
	}

	public void Shuffle () {
		Helpers.Shuffle<Transform>(m_Children);
		Arrange();
	}

	public void Order () {
		if (m_Ordering == OrderBy.Alphabetical) {
			m_Children = m_Children.OrderBy((c) => c.name).ToList();
		} else if (m_Ordering == OrderBy.Random) {
			Helpers.Shuffle<Transform>(m_Children);
		}
	}

	protected void SetPosition (int a_ChildIndex, Vector2 a_Position, bool a_Snap = false) {
		Transform child = m_Children.ElementAtOrDefault(a_ChildIndex);
		child.gameObject.SetActiveT(true);
		// Snaps when asked, or when m_ArrangeTime is zero or below; otherwise LeanTween moves the
		// child over m_ArrangeTime seconds.
		if (a_Snap || m_ArrangeTime <= 0 || a_ChildIndex >= m_Children.Count) {
			child.localPosition = a_Position;
		} else {
			LeanTween.moveLocal(child.gameObject, a_Position, m_ArrangeTime);
		}
	}

	/// Define in subclasses
	public virtual void Arrange (bool a_Snap = false) {

	}
}
