/*
 * Base action that gathers a list of GameObjects and runs a hook on each of them. Refresh rebuilds
 * the list from one of three sources in turn: the explicit list, then the single object, then the
 * search flags, which add up on top of each other. It then shuffles and caps the list if asked.
 * OnAction is sealed and always refreshes before calling OnObjectsAction, so subclasses override
 * OnObjectsAction or OnEachObjectAction and always see an up-to-date list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectAction : SingleAction
{
    public List<GameObject> m_Objects = new List<GameObject>();	// Objects to test.
    public bool m_TestThisGameobject;			// Add this game object to the test list.
    [Tooltip("Does NOT use current object if null.")]
    public GameObject m_Object = null;				// A single object to test.
    [Tooltip("If null use current object.")]
    public Transform m_SearchInTransform = null;	// When looking for children where should we start. Null for this transform.
    public bool m_SearchInLevel = false;		// Search in the level.
    public bool m_SearchChildren = false;		// Search the transform for children.
    public bool m_SearchTriggerMonitor = false;	// Will add to the test list the linked triggers.
    public bool m_SearchSnapPointCurrent = false;	// Adds the current snap pointed to by the current snap point if it has any.
    public bool m_DirectChildren = false;		// Will test direct children instead of deep searches children.
    public Identity m_UseCharacter = Identity.None;	// Adds all players attached to the level.
    [Tooltip("If specified will return only sections fitting this type.")]
    public StoryType m_SectionStoryType = StoryType.None;
    [Tooltip("Search child by name.")]
    public string m_FilterByName = string.Empty;
    public bool m_Shuffle = false;
    /// <summary>
    /// Any negative value turns the cap off; 0 leaves the list empty.
    /// </summary>
    public int m_MaximumCount = -1;				// Maximum number of children to include. If -1 include all.
    public Transform m_ParentOf = null;
    /// <summary>
    /// Refresh may replace this list with a new one when it applies the cap, so a reference kept
    /// from before Refresh can go stale.
    /// </summary>
    protected List<GameObject> m_TestObjects = new List<GameObject>(); // The list of objects to test after refreshing.
	
    protected override void Start()
    {
        Refresh();
        base.Start();
    }
	
    public void Refresh()
    {
        m_TestObjects.Clear();
        m_TestObjects.AddRange(m_Objects);
		
        // m_Object is used only when m_Objects is empty.
        if (m_TestObjects.Count == 0) Helpers.AddNotNull(m_TestObjects, m_Object);
		
        // The search flags are used only when neither explicit source gave any object. Each
        // enabled search adds its own results, so the same object can appear more than once.
        if (m_TestObjects.Count == 0)
        {
            // No objects defined so use search properties.
            Transform lSearchTransform = (m_SearchInTransform ? m_SearchInTransform : transform);
            if (m_SearchChildren)
            {
                List<Transform> lFoundObjects = Helpers.FindAllContaining(lSearchTransform, m_FilterByName);
                lFoundObjects.ForEach(t => m_TestObjects.Add(t.gameObject));
            }
			
            if (m_SearchInLevel)
            {
                // Level search always starts at the level root and ignores m_SearchInTransform. An
                // empty filter name matches every child, because Contains with an empty string is
                // true.
                lSearchTransform = Level.Instance.transform;
                if (m_DirectChildren)
                {
                    for (int i = 0; i < lSearchTransform.childCount; ++i)
                    {
                        if (lSearchTransform.GetChild(i).name.Contains(m_FilterByName))
                        {
                            m_TestObjects.Add(lSearchTransform.GetChild(i).gameObject);
                        }
                    }
                }
                else
                {
                    List<Transform> lFoundObjects = Helpers.FindAllContaining(lSearchTransform, m_FilterByName);
                    lFoundObjects.ForEach(t => m_TestObjects.Add(t.gameObject));
                }
            }
			
            if (m_SearchTriggerMonitor)
            {
                // Search for trigger monitors.
                TriggerMonitor[] lMonitors = GetComponents<TriggerMonitor>();
                foreach (TriggerMonitor lMonitor in lMonitors)
                {
                    GameObject lGo = lMonitor.m_TriggeredOn;
                    if (lGo)
                    {
                        // An empty filter accepts any object the monitor was triggered on.
                        if (m_FilterByName == string.Empty || lGo.name.Contains(m_FilterByName))
                            m_TestObjects.Add(lGo);
                    }
                }
            }

            SnapPoint[] lSnapPoints = GetComponents<SnapPoint>();
            // The current snap and the attached object are both added, so one snap point can add
            // two objects.
            if (lSnapPoints.Length > 0 && m_SearchSnapPointCurrent)
            {
                foreach (SnapPoint lSnapPoint in lSnapPoints)
                {
                    if (lSnapPoint.CurrentSnap)
                    {
                        m_TestObjects.Add(lSnapPoint.CurrentSnap.gameObject);
                    }
                    if (lSnapPoint.IsAttached)
                    {
                        m_TestObjects.Add(lSnapPoint.CurrentAttached.gameObject);
                    }
                }
            }
			
            // m_DirectChildren here adds this object's own children without the name filter,
            // whether or not level search is on. With both flags set, the level's children and
            // this object's children are both included.
            if (m_DirectChildren)
            {
                for (int i = 0; i < transform.childCount; ++i)
                {
                    m_TestObjects.Add(transform.GetChild(i).gameObject);
                }
            }
			
            if (m_UseCharacter != Identity.None)
            {
                m_TestObjects.AddRange(Level.Instance.GetCharacters(m_UseCharacter).ConvertAll(c => c.gameObject));
            }

            if (m_ParentOf && m_ParentOf.parent)
            {
                m_TestObjects.Add(m_ParentOf.parent.gameObject);
            }
			
            if (m_TestThisGameobject) m_TestObjects.Add(gameObject);
			
            if (m_SectionStoryType != StoryType.None)
            {
                // The story-type filter runs after every search, including the one that adds this
                // object. It drops any object that has no Section or whose Section has a different
                // story type.
                m_TestObjects.RemoveAll(t => !t.GetComponent<Section>() || t.GetComponent<Section>().m_StoryType != m_SectionStoryType);
            }
        }
		
        // Shuffling happens before the cap, so a capped list holds a random subset.
        if (m_Shuffle && m_TestObjects.Count > 0)
        {
            Helpers.Shuffle( m_TestObjects );
        }
		
        if (m_MaximumCount >= 0 && m_TestObjects.Count >= m_MaximumCount)
        {
            // For example, 5 objects with a maximum of 3 keep the first three. When there are
            // fewer objects than the maximum, the list is left as it is.
            m_TestObjects = m_TestObjects.GetRange(0, m_MaximumCount);
        }
    }
	
    public override sealed void OnAction()
    {
        Refresh();
        OnObjectsAction();
        // The base OnAction runs only after all objects have been processed.
        base.OnAction();
    }
	
    protected virtual void OnObjectsAction()
    {
        m_TestObjects.ForEach(g => OnEachObjectAction(g));
    }
	
    protected virtual void OnEachObjectAction(GameObject a_GameObject)
    {
    }
}
