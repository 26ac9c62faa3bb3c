using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A rope of linked bodies, m_Transforms from start to end (the direct children when left empty).
/// Links are held together by DistanceJoint2D components on the links (or on this object).
/// Setting Length shares it evenly between the joints; a rope without joints lays its links out
/// evenly from the first one towards the last instead. Length reads back the last value set.
/// </summary>
public class PhysicsRope : MonoBehaviour
{
	public List<Transform> m_Transforms = new List<Transform>();

	private float m_Length = -1f;

	/// <summary>
	/// Total rope length; never below zero. Before it is first set it is measured from the joints
	/// (or from the link positions).
	/// </summary>
	public float Length
	{
		get
		{
			if (m_Length < 0f)
			{
				m_Length = Measure();
			}
			return m_Length;
		}
		set
		{
			m_Length = Mathf.Max(0f, value);
			Apply();
		}
	}

	private void Awake()
	{
		if (m_Transforms.Count == 0)
		{
			for (int i = 0; i < transform.childCount; ++i)
			{
				m_Transforms.Add(transform.GetChild(i));
			}
		}
	}

	private List<DistanceJoint2D> Joints()
	{
		List<DistanceJoint2D> joints = new List<DistanceJoint2D>();
		joints.AddRange(GetComponents<DistanceJoint2D>());
		foreach (Transform link in m_Transforms)
		{
			if (link == null || link == transform)
			{
				continue;
			}
			joints.AddRange(link.GetComponents<DistanceJoint2D>());
		}
		// Joints destroyed this frame still show up until the end of the frame.
		joints.RemoveAll(j => j == null);
		return joints;
	}

	private List<Transform> Links()
	{
		List<Transform> links = new List<Transform>(m_Transforms);
		links.RemoveAll(t => t == null);
		return links;
	}

	private float Measure()
	{
		List<DistanceJoint2D> joints = Joints();
		float length = 0f;
		if (joints.Count > 0)
		{
			joints.ForEach(j => length += j.distance);
			return length;
		}

		List<Transform> links = Links();
		for (int i = 1; i < links.Count; ++i)
		{
			length += Vector2.Distance(links[i - 1].position, links[i].position);
		}
		return length;
	}

	private void Apply()
	{
		List<DistanceJoint2D> joints = Joints();
		if (joints.Count > 0)
		{
			float distance = m_Length / joints.Count;
			joints.ForEach(j => j.distance = distance);
			return;
		}

		List<Transform> links = Links();
		if (links.Count < 2)
		{
			return;
		}
		// The rope keeps its direction; a rope bunched on one spot hangs straight down.
		Vector2 start = links[0].position;
		Vector2 direction = (Vector2)links[links.Count - 1].position - start;
		direction = direction.magnitude > Mathf.Epsilon ? direction.normalized : Vector2.down;
		float spacing = m_Length / (links.Count - 1);
		for (int i = 1; i < links.Count; ++i)
		{
			Vector2 point = start + direction * spacing * i;
			links[i].position = new Vector3(point.x, point.y, links[i].position.z);
		}
	}
}
