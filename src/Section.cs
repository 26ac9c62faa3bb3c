/*
 * Base component for ship sections. It holds layout, position and story preferences for other code
 * to read, and it looks up its child environment and parent Placement anew on each access. It also
 * provides CleanInk and empty character and lifecycle hooks for subclasses to override.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Section : MonoBehaviour
{
    public enum LayoutType
    {
        Unknown,
        None,
        All,
        Story,
        Ladder,
        Stairs
    }

    // Exposed.

    public static Vector2 DEFAULTSIZE = new Vector2(1.5f, 1.2f);
    public LayoutType m_LayoutType;
	public Axis m_PositionPreference;
	public StoryType m_StoryType;
    public List<Axis> m_ExcludeDecorationEdges = new List<Axis>(); // A list of edges on which no decoration will spawn.

	public Vector2 m_CleanInkLocation = Vector2.zero;
	public float m_CleanInkRadius = 1.0f;

    public ShipEnvironment Environment
    {
        get { return GetComponentInChildren<ShipEnvironment>(); }
    }
    public Placement Placement
    {
        get { return GetComponentInParent<Placement>(); }
    }

	// Protected Methods.

	protected void CleanInk()
	{
		InkSplat[] inkSplats = Level.Instance.GetComponentsInChildren<InkSplat>();
		foreach (InkSplat splat in inkSplats)
		{
			// The distance is measured in 2D from this position plus m_CleanInkLocation, so depth
			// is ignored; with radius 1, a splat 0.9 away is cleaned.
			if (Vector2.Distance(splat.transform.position, (Vector2)transform.position + m_CleanInkLocation) < m_CleanInkRadius)
				splat.Clean(false);
		}
		string alsoClean = "Tea [Food]";
		if (gameObject.name != alsoClean)
		{
			// Each section named Tea [Food] in the level is cleaned along with this one; the name
			// check stops that section from cleaning itself again.
			Level.Instance.GetComponentsInChildren<Section>().Where(s => s.name == alsoClean).ToList().ForEach(s => s.CleanInk());
		}
	}

	protected void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere(transform.position + (Vector3)m_CleanInkLocation, m_CleanInkRadius);
	}

	// Public Methods.

	public virtual void OnCharacterEnter (Character a_Character){}
	public virtual void OnCharacterLeave (Character a_Character){}

	// MonoBehaviour implementation.

	protected virtual void Start()
	{}
	protected virtual void Update()
	{}
}
