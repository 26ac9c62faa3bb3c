/*
 * Instantiates m_SpawnCount copies of templates, chosen in order or by spawn chance, and places
 * each one. For each copy OnAction picks a parent, then a position from a region, a grid, a
 * transform or this object. It can then override that position with a random path point and
 * reparent to that path node. Finally it applies an extra angle, scale, angle rounding and a
 * starting velocity.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnAction : SingleAction
{
	public List<GameObjectSpawnChance> m_Templates = new List<GameObjectSpawnChance>();

	public bool m_SpawnInOrder;

	public int m_SpawnCount = 1;

	[Tooltip("Uses current if null.")]
	public Transform m_ParentTransform;

	public bool m_LevelAsParent;

	public bool m_ParentAsParent;

	public BoxCollider2D m_SpawnRegion;

	public MicroGrid m_SpawnGrid;

	[Tooltip("Uses current if null.")]
	public Transform m_SpawnTransform;

	public Vector2 m_SpawnAngleRange = Vector2.zero;

	public bool m_AddSpawnAngle;

	public bool m_RoundSpawnAngle;

	public float m_RoundAngleIncrements;

	public bool m_SpawnOnPath;

	public List<PathfindingNode.Type> m_PathFilter = new List<PathfindingNode.Type>();

	public Vector2 m_Velocity = Vector2.zero;

	public float m_AddRandomVelocity;

	public Vector3 m_Scale = Vector3.one;

	public override void OnAction()
	{
		base.OnAction();
		for (int i = 0; i < m_SpawnCount; i++)
		{
			// If no template can be picked, SpawnInstance returns null and this copy is skipped.
			GameObject instance = SpawnInstance(i);
			if (!instance)
			{
				continue;
			}
			// The parent is chosen in priority order: explicit transform, then level, then this
			// object's parent, then this object.
			if (m_ParentTransform)
			{
				instance.transform.parent = m_ParentTransform;
			}
			else if (m_LevelAsParent)
			{
				instance.transform.parent = MonoSingleton<Level>.Instance.transform;
			}
			else if (m_ParentAsParent)
			{
				instance.transform.parent = base.transform.parent;
			}
			else
			{
				instance.transform.parent = base.transform;
			}
			// Positions are set in world space after parenting, so the parent does not offset
			// them.
			if (m_SpawnRegion)
			{
				instance.transform.position = m_SpawnRegion.RandomPoint();
			}
			else if (m_SpawnGrid)
			{
				instance.transform.position = m_SpawnGrid.NextPoint();
			}
			else if (m_SpawnTransform)
			{
				instance.transform.position = m_SpawnTransform.position;
			}
			else
			{
				instance.transform.position = base.transform.position;
			}
			// Path spawning replaces the position picked above and, when a node is returned, the
			// parent too.
			if (m_SpawnOnPath)
			{
				PathfindingNode node = null;
				instance.transform.position = MonoSingleton<Level>.Instance.Pathfinding.RandomPointOnPath(m_PathFilter, out node);
				if (node)
				{
					instance.transform.parent = node.transform;
				}
			}
			if (m_AddSpawnAngle)
			{
				// Adds a random angle drawn from m_SpawnAngleRange to the template's own rotation.
				Helpers.AddAngle(instance.transform, Dice.Random(m_SpawnAngleRange));
			}
			// Scaling is componentwise: a template scale of (2,2,1) with m_Scale (0.5,1,1) gives
			// (1,2,1).
			instance.transform.localScale = Vector3.Scale(instance.transform.localScale, m_Scale);
			if (m_RoundSpawnAngle)
			{
				float angle = Helpers.GetAngle(instance.transform);
				// Snaps the angle to the nearest multiple: with increments of 90, an angle of 130
				// becomes 90 and 140 becomes 180.
				angle = Mathf.Round(angle / m_RoundAngleIncrements) * m_RoundAngleIncrements;
				Helpers.SetAngle(instance.transform, angle);
			}
			Rigidbody2D body = instance.GetComponent<Rigidbody2D>();
			if (body)
			{
				// Only copies with a Rigidbody2D get a velocity: the base velocity plus
				// Dice.InsideUnitCircle scaled by m_AddRandomVelocity.
				body.velocity = m_Velocity + Dice.InsideUnitCircle() * m_AddRandomVelocity;
			}
		}
	}

	private GameObject SpawnInstance(int a_Index)
	{
		// In-order mode cycles through the templates by copy index: with 3 templates, copies 0 to
		// 4 use templates 0, 1, 2, 0, 1.
		GameObject template = (m_SpawnInOrder ? m_Templates[a_Index % m_Templates.Count].m_Object : GameObjectSpawnChance.Get(m_Templates));
		if (template)
		{
			return Object.Instantiate(template);
		}
		Debug.LogWarning("Could not spawn instance!", this);
		return null;
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(base.transform.position, 0.01f);
		// Draws the base velocity direction from this object at a tenth of its length.
		Gizmos.DrawLine(base.transform.position, base.transform.position + m_Velocity.ToVector3() * 0.1f);
	}
}
