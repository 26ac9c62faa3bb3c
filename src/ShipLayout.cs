/*
 * Builds a ship layout on a grid from the story arc's sections. GenerateLayout runs the phases in
 * a fixed order, and each phase reads state left by the one before. First, template placement
 * grows a connected grid of empty placements, guided by Perlin noise. Next, each story section is
 * put into a placement, using its side preference where it can. Then hard, bridge and connector
 * links are worked out between columns, and the decoration passes each claim edges. Every grid
 * pass shares m_Placed, and the decoration passes share each placement's exclude-edge lists.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// RunMergePathfinding calls GetComponent&lt;Pathfinding&gt;, so the attribute keeps that component
/// on the same object.
/// </summary>
[RequireComponent(typeof(Pathfinding))]
public class ShipLayout : MonoBehaviour
{
	public bool m_DebugNoise = false;
	public bool m_DebugPlacement = false;

	/// <summary>
	/// Passed to Dice.Random to pick the factor that world positions are multiplied by before
	/// sampling Perlin noise in GetNoise.
	/// </summary>
	public Vector2 m_NoiseScaleRange = new Vector2(0.4f, 0.8f);

	/// <summary>
	/// RunConnectorPlacement picks one of these at random for each column that needs a connector.
	/// </summary>
	public List<Connector> m_Connectors = new List<Connector>();

	[Tooltip("Picks one from this list.")]
	public List<MajorDecoration> m_MajorDecoration = new List<MajorDecoration>();

	[Tooltip("Attached to the bottom of all sections, including internal ones.")]
	public List<Transform> m_InternalDecoration = new List<Transform>();

	[Tooltip("Attempt to place one of these for each direction.")]
	public List<InterestDecoration> m_InterestDecoration = new List<InterestDecoration>();

	[Tooltip("List of roofs with associated widths.")]
	public List<RoofChoice> m_RoofDecoration = new List<RoofChoice>();
	/// <summary>
	/// RunRoofDecorate divides the span between the lowest and highest column indices by this
	/// value, rounding up. The result is how many top placements are left without a single-width
	/// roof.
	/// </summary>
	public int m_SectionsPerTopDecoration = 4;

	[Tooltip("For walls where we can hang stuff.")]
	public List<Transform> m_WallDecoration = new List<Transform>();

	[Tooltip("Fallback that can always be placed.")]
	public Transform m_DefaultWallDecoration;

	/// <summary>
	/// Maps integer grid cells to section placements, one per cell. Connector placements are never
	/// added, so they are not moved by later column shifts.
	/// </summary>
	private Dictionary<Vector2Int, Placement> m_Placed = new Dictionary<Vector2Int, Placement>();
	/// <summary>
	/// Parent for every decoration object. SetupDecorate creates it, so every decorate pass must
	/// run after SetupDecorate.
	/// </summary>
	private Transform m_Decoration;

	/// <summary>
	/// Template cloned once for each story section in RunTemplatePlacement.
	/// </summary>
	public Placement m_Placement;
	/// <summary>
	/// Holds the story arc's prefab list from the previous run, because RunSectionPlacement
	/// overwrites the arc's entries with instances.
	/// </summary>
	List<Section> m_StoredPrefabs;

	/// <summary>
	/// Both debug flags are forced off here, so values set in the inspector are discarded at
	/// startup. Only changes made after Awake take effect.
	/// </summary>
	private void Awake()
	{
		m_DebugNoise = false;
		m_DebugPlacement = false;
	}

	public void GenerateLayout()
	{
		// The arc length decides how many placements are created, so an empty arc is filled first.
		if (DeepSingleton<Storyteller>.Instance.m_StoryArc.Count == 0)
		{
			Debug.LogWarning("Attempting to generate layout with empty story arc. Generating story arc first.");

			DeepSingleton<Storyteller>.Instance.GenerateStory(true);
		}

		// Seeding here means UnityEngine.Random draws made after this point repeat for the same
		// seed.
		Random.InitState(DeepSingleton<GameState>.Instance.RandomSeed);

		// Characters are unparented so they are not among the children passed to
		// Helpers.DestroyChildren. They are reparented once the layout is built.
		List<Character> characters = new List<Character>(GetComponentsInChildren<Character>());
		characters.ForEach(c => c.transform.parent = null);

		Helpers.DestroyChildren(transform);

		// Order matters. Sections need placed placements, links need sections in place, and
		// connectors shift placements before decorations read their positions.
		RunTemplatePlacement();
		RunSectionPlacement();
		RunConnectorPlacement();

		SetupDecorate();

		RunMajorDecorate();
		RunRoofDecorate();
		RunInterestDecorate();
		RunInternalDecorate();
		RunWallDecorate();

		// Runs last, so pathfinding merges the final positions after every connector shift.
		RunMergePathfinding();

		characters.ForEach(c => c.transform.parent = transform);
	}

	/// <summary>
	/// Copies the template's name, so the instance does not carry Unity's "(Clone)" suffix.
	/// </summary>
	Section InstantiateSection(Section a_TemplateSection)
	{
		Section t_Section = Instantiate<Section>(a_TemplateSection);

		t_Section.transform.parent = transform;

		t_Section.name = a_TemplateSection.name;

		return t_Section;
	}

	void RunTemplatePlacement()
	{
		// The random offset moves the noise sample window, so the same scale gives a different
		// noise field on each seed.
		Vector2 t_NoiseOffset = Dice.RandomVector(true) * 1000.0f;
		float t_NoiseScale = Dice.Random(m_NoiseScaleRange, true);

		if (m_DebugNoise)
		{
			DebugNoise(t_NoiseOffset, t_NoiseScale);
		}

		List<Section> t_StoryArc = DeepSingleton<Storyteller>.Instance.m_StoryArc;

		// The x component is the larger of the YPositive and YNegative preference counts, and y is
		// the larger of the XPositive and XNegative counts. They limit which directions the grid
		// may grow in while they stay nonzero.
		Vector2Int t_RequiredValidIterations = new Vector2Int(Mathf.Max(t_StoryArc.Count(s => s.m_PositionPreference == Axis.YPositive), t_StoryArc.Count(s => s.m_PositionPreference == Axis.YNegative)), Mathf.Max(t_StoryArc.Count(s => s.m_PositionPreference == Axis.XPositive), t_StoryArc.Count(s => s.m_PositionPreference == Axis.XNegative)));

		m_Placed.Clear();

		List<Placement> t_Placements = new List<Placement>();

		int t_PlacementCount = DeepSingleton<Storyteller>.Instance.m_StoryArc.Count;

		if (m_DebugPlacement)
		{
			Debug.Log("Creating " + t_PlacementCount + " placements for ship layout.", this);
		}

		for (int i = 0; i < t_PlacementCount; ++i)
		{
			Placement t_Placement = Instantiate<Placement>(m_Placement);

			t_Placement.name = "Placement " + i;

			t_Placements.Add(t_Placement);
		}

		// The first placement always takes grid cell (0,0) at the world origin, and the rest grow
		// outward from it.
		Placement t_Initial = Helpers.First(t_Placements);
		t_Placements.Remove(t_Initial);
		m_Placed.Add(Vector2Int.zero, t_Initial);

		t_Initial.transform.parent = transform;
		t_Initial.transform.position = Vector2.zero;

		// The origin placement counts as one step on both axes. A component with no preferences
		// drops to -1, which is nonzero, so its direction stays open until the clamp below sets it
		// to zero.
		t_RequiredValidIterations -= Vector2Int.one;

		while (t_Placements.Count != 0)
		{
			Placement t_Current = Helpers.First(t_Placements);
			t_Placements.Remove(t_Current);

			Placement t_BasePlacement = null;
			Vector2 t_BasePosition = Vector2.zero;
			Vector2Int t_BaseIndex = Vector2Int.zero;
			Axis t_ExpandDirection = Axis.Invalid;

			float t_NoiseMax = 0.0f;

			// Every empty neighbour cell of every placed placement is a candidate. The candidate
			// with the highest noise value wins, so the shape follows the noise field.
			foreach (KeyValuePair<Vector2Int, Placement> placementKvp in m_Placed)
			{
				Placement placement = placementKvp.Value;

				foreach (Axis axis in AxisExtensions.All)
				{
					Vector2Int t_GridIndex = placementKvp.Key + axis.ToVector2Int();
					// The world position is offset by the base placement's full Size along the
					// axis. A neighbour's position therefore depends on the size of the placement
					// it grows from.
					Vector3 t_GridPosition = placement.transform.position + Vector3.Scale(placement.Size, axis.ToVector2());

					float t_Noise = GetNoise(t_GridPosition, t_NoiseOffset, t_NoiseScale);

					// Positioning means we need all axis minimum occupied at all times.

					bool t_ValidPosition = false;


					// A direction is allowed when both counters are zero, or when the counter that
					// its axis vector picks out is nonzero. For XPositive (1,0), the dot product
					// is just the x component.
					if (t_RequiredValidIterations == Vector2Int.zero || Vector2.Dot(t_RequiredValidIterations, axis.ToVector2Int()) != 0)
					{
						t_ValidPosition = true;
					}

					// The comparison is strict and the maximum starts at 0, so a candidate whose
					// noise is exactly 0 is never chosen.
					if (!m_Placed.ContainsKey(t_GridIndex) && t_Noise > t_NoiseMax && t_ValidPosition)
					{
						t_NoiseMax = t_Noise;
						t_BasePosition = t_GridPosition;
						t_BaseIndex = t_GridIndex;
						t_BasePlacement = placement;
						t_ExpandDirection = axis;
					}
				}
			}

			// Nothing chosen means no empty cell passed the checks. The remaining placements stay
			// unparented, so RunSectionPlacement sees fewer children than sections.
			if (t_BasePlacement == null)
			{
				Debug.Log("Could not place placement!", this);

				break;
			}

			m_Placed.Add(t_BaseIndex, t_Current);

			t_Current.transform.position = t_BasePosition;
			t_Current.transform.parent = transform;

			// The shared edge is excluded on both placements, and later decoration passes skip
			// excluded edges.
			t_Current.ExcludeEdge(t_ExpandDirection.Opposite(), true);
			t_BasePlacement.ExcludeEdge(t_ExpandDirection, true);

			// This subtracts the absolute value of the direction and clamps at zero. Example:
			// (1,2) after an XPositive step becomes (0,2). After that only vertical steps pass the
			// check, until two of them bring the counters to (0,0).
			t_RequiredValidIterations = Vector2Int.Max(Vector2Int.zero, t_RequiredValidIterations - Vector2Int.Max(t_ExpandDirection.ToVector2Int(), Vector2Int.zero - t_ExpandDirection.ToVector2Int()));
		}
	}

	bool RunSectionPlacement()
	{
		// On a repeated run the arc still holds the previous instances, so the prefab list saved
		// last time is put back before instantiating again.
		if (m_StoredPrefabs != null)
		{
			DeepSingleton<Storyteller>.Instance.m_StoryArc = new List<Section>(m_StoredPrefabs);

			m_StoredPrefabs = null;
		}

		List<Section> t_StoryArc = DeepSingleton<Storyteller>.Instance.m_StoryArc;
		m_StoredPrefabs = new List<Section>(t_StoryArc);

		for (int i = 0; i < t_StoryArc.Count; ++i)
		{
			// Each arc entry is replaced in place by a new instance parented under this object.
			t_StoryArc[i] = InstantiateSection(t_StoryArc[i]);
		}

		// Only placements parented under this object are counted, so any left unplaced by the
		// template pass are excluded.
		List<Placement> t_Placements = new List<Placement>(GetComponentsInChildren<Placement>());
		List<Section> t_Registered = new List<Section>(t_StoryArc);

		// The sections are already instantiated when this returns false, and no section gets a
		// placement.
		if (t_Placements.Count < t_StoryArc.Count)
		{
			if (m_DebugPlacement)
			{
				Debug.LogWarning("More story elements than placements!", gameObject);
			}

			return false;
		}

		Dictionary<Axis, List<Placement>> t_PlacementDirectionMap = new Dictionary<Axis, List<Placement>>();

		// X sides use the outermost grid column on that side. Y sides use placements with nothing
		// beyond them in their column. One placement can appear in both an X list and a Y list.
		t_PlacementDirectionMap.Add(Axis.XPositive, PositionPlacementsInXDirection(Axis.XPositive));
		t_PlacementDirectionMap.Add(Axis.XNegative, PositionPlacementsInXDirection(Axis.XNegative));
		t_PlacementDirectionMap.Add(Axis.YPositive, PositionPlacementsInYDirection(Axis.YPositive));
		t_PlacementDirectionMap.Add(Axis.YNegative, PositionPlacementsInYDirection(Axis.YNegative));

		foreach (Axis positionType in new List<Axis>() { Axis.XPositive, Axis.XNegative, Axis.YPositive, Axis.YNegative})
		{
			List<Section> t_Current = t_Registered.Where(s => s.m_PositionPreference == positionType).ToList();
			List<Placement> t_CurrentList = new List<Placement>();
			t_PlacementDirectionMap.TryGetValue(positionType, out t_CurrentList);
			// Drops placements already given a section under an earlier preference, so a shared
			// corner placement is never filled twice.
			t_CurrentList = t_CurrentList.Where(p => t_Placements.Contains(p)).ToList();

			// When more sections prefer a side than that side has free placements, the rest stay
			// registered and get a random placement below.
			foreach (Section section in t_Current.Take(t_CurrentList.Count))
			{
				// Helpers.First is applied to whatever is left.
				Placement t_Selected = Helpers.First(t_CurrentList);

				t_Selected.SetSection(section);
				t_Registered.Remove(section);
				t_Placements.Remove(t_Selected);

				t_CurrentList.Remove(t_Selected);
			}
		}

		// Sections whose preferred side ran out of placements, and sections with any other
		// preference, get a random free placement.
		foreach (Section section in t_Registered)
		{
			Placement t_Selected = Helpers.PickRandom(t_Placements);

			t_Selected.SetSection(section);

			t_Placements.Remove(t_Selected);
		}

		// Clear the reference so next load does not cause issues.

		t_Registered.Clear();

		return true;
	}

	/// <summary>
	/// Walks each column except the last. Connector pieces go between column x and x+1, and
	/// everything to the right is shifted by the connector's offset. The connector type is chosen
	/// once per column, at the first cell from the top that is part of a hard link or is a bridge.
	/// </summary>
	bool RunConnectorPlacement()
	{
		Vector2Int t_PlacedExtentsX = GetPlacedExtentsX();
		Vector2Int t_PlacedExtentsY = GetPlacedExtentsY();

		Vector2Int t_Current = new Vector2Int(0, 0);

		CalculateSectionLinks();

		for (t_Current.x = t_PlacedExtentsX.x; t_Current.x < t_PlacedExtentsX.y; ++t_Current.x)
		{
			Connector t_ConnectorToUse = null;

			List<Placement> t_MovedPlacements = new List<Placement>();

			// Rows go top to bottom, so the first matching cell chooses the connector before any
			// piece check needs it.
			for (t_Current.y = t_PlacedExtentsY.y; t_Current.y >= t_PlacedExtentsY.x; --t_Current.y)
			{
				// Do we need a filler?

				if (t_ConnectorToUse == null)
				{
					if (IsPartOfHardLink(t_Current) || IsBridgeLink(t_Current))
					{
						t_ConnectorToUse = Helpers.PickRandom(m_Connectors);

						// These are captured once per column, before any shift for this column,
						// and moved only after all pieces for the column are placed.
						t_MovedPlacements = m_Placed.Where(p => p.Key.x > t_Current.x).Select(p => p.Value).ToList();
					}
				}

				Placement t_ConnectorToPlace = null;

				// Top and bottom cells use the Final variant when the cell itself is empty but its
				// right neighbour exists. They use the Blocked variant when there is no right
				// neighbour.
				if (IsTopOfHardLink(t_Current))
				{
					if (m_Placed.ContainsKey(t_Current + Axis.XPositive.ToVector2Int()))
					{
						if (m_Placed.ContainsKey(t_Current))
						{
							t_ConnectorToPlace = t_ConnectorToUse.m_TopPrefab;
						}
						else
						{
							// Terminate before.

							t_ConnectorToPlace = t_ConnectorToUse.m_TopFinalPrefab;
						}
					}
					else
					{
						// Cap.
						
						t_ConnectorToPlace = t_ConnectorToUse.m_TopBlockedPrefab;
					}
				}
				else if (IsBottomOfHardLink(t_Current))
				{
					if (m_Placed.ContainsKey(t_Current + Axis.XPositive.ToVector2Int()))
					{
						if (m_Placed.ContainsKey(t_Current))
						{
							t_ConnectorToPlace = t_ConnectorToUse.m_BottomPrefab;
						}
						else
						{
							// Terminate before.

							t_ConnectorToPlace = t_ConnectorToUse.m_BottomFinalPrefab;
						}
					}
					else
					{
						// Cap.

						t_ConnectorToPlace = t_ConnectorToUse.m_BottomBlockedPrefab;
					}
				}
				else if (IsPartOfHardLink(t_Current))
				{
					// Middle section

					t_ConnectorToPlace = t_ConnectorToUse.m_MiddlePrefab;
				}
				else if (IsBridgeLink(t_Current))
				{
					// Bridge section

					t_ConnectorToPlace = t_ConnectorToUse.m_BridgePrefab;
				}

				// A cell that is neither a link nor a bridge gets no piece.
				if (t_ConnectorToPlace)
				{
					PlaceConnector(t_ConnectorToUse, t_Current, t_ConnectorToPlace);
				}
			}

			// If no connector was chosen, the list is still empty, so the lambda never reads the
			// null connector.
			t_MovedPlacements.ForEach(p => p.transform.position += (Vector3)t_ConnectorToUse.m_Offset);
		}

		return true;
	}

	/// <summary>
	/// Places one connector piece flush against the placement at a_Position. If that cell is empty,
	/// it uses the placement to the right. It then excludes the touching edges on both sides and
	/// stores the connector's vertical offset for XPositive decorations.
	/// </summary>
	void PlaceConnector(Connector a_Connector, Vector2Int a_Position, Placement a_PlacementPrefab)
	{
		Vector3 t_PositionOffset = Vector3.zero;

		Placement t_BasePlacement = null;

		m_Placed.TryGetValue(a_Position, out t_BasePlacement);

		if (t_BasePlacement)
		{
			// The piece sits right of the base. Example: base at x=10 width 4 and piece width 2
			// gives 10+2+1 = 13, so the piece spans 12 to 14.
			t_PositionOffset = new Vector3(t_BasePlacement.Size.x * 0.5f + a_PlacementPrefab.Size.x * 0.5f, 0.0f, 0.0f);
		}
		else
		{
			m_Placed.TryGetValue(a_Position + Axis.XPositive.ToVector2Int(), out t_BasePlacement);

			if (t_BasePlacement)
			{
				// With only a right neighbour, the piece's left edge lines up with that
				// neighbour's left edge. Example: neighbour at 10 width 4 and piece width 2 gives
				// 10-2+1 = 9.
				t_PositionOffset = new Vector3(-t_BasePlacement.Size.x * 0.5f + a_PlacementPrefab.Size.x * 0.5f, 0.0f, 0.0f);
			}
			else
			{
				// The cell and its right neighbour are both empty, so nothing is instantiated.
				Debug.LogError("Attempting to place connector but all adjacent placements are null!", gameObject);

				return;
			}

		}

		Placement t_Final = Instantiate<Placement>(a_PlacementPrefab);

		t_Final.transform.parent = transform;
		t_Final.transform.position = t_BasePlacement.transform.position + t_PositionOffset;

		// The out variable is reused for both neighbours. Each lookup overwrites it.
		if (m_Placed.TryGetValue(a_Position, out t_BasePlacement))
		{
			if (m_DebugPlacement)
			{
				Debug.Log(a_PlacementPrefab.name + " exclude left");
			}

			t_BasePlacement.ExcludeEdge(Axis.XPositive, true);
			t_Final.ExcludeEdge(Axis.XNegative, true);
		}

		if (m_Placed.TryGetValue(a_Position + Axis.XPositive.ToVector2Int(), out t_BasePlacement))
		{
			if (m_DebugPlacement)
			{
				Debug.Log(a_PlacementPrefab.name + " exclude right");
			}

			t_BasePlacement.ExcludeEdge(Axis.XNegative, true);
			t_Final.ExcludeEdge(Axis.XPositive, true);
		}

		// Vector2.Scale with Vector2.up keeps only the y part of the connector offset.
		t_Final.m_DecorationOffset.Add(Axis.XPositive, Vector2.Scale(Vector2.up, a_Connector.m_Offset));
	}

	/// <summary>
	/// Marks link flags on placements. Within a row, a run of placements that each have a placement
	/// below gets a hard link on its leftmost cell and soft links on the rest. Then, in columns
	/// that have a hard link, placements with a right neighbour that are not part of a hard link
	/// become bridges.
	/// </summary>
	void CalculateSectionLinks()
	{
		Placement t_Placement = null;
		Placement t_PlacementUnder = null;
		Placement t_PlacementRight = null;

		Vector2Int t_PlacedExtentsX = GetPlacedExtentsX();
		Vector2Int t_PlacedExtentsY = GetPlacedExtentsY();
		Vector2Int t_Current = new Vector2Int(0, 0);

		for (t_Current.x = t_PlacedExtentsX.x; t_Current.x <= t_PlacedExtentsX.y; ++t_Current.x)
		{
			for (t_Current.y = t_PlacedExtentsY.y; t_Current.y >= t_PlacedExtentsY.x; --t_Current.y)
			{
				m_Placed.TryGetValue(t_Current, out t_Placement);
				m_Placed.TryGetValue(t_Current + Axis.YNegative.ToVector2Int(), out t_PlacementUnder);

				// Columns go left to right, so cells further right in a run are already
				// soft-linked when they are reached and never become hard links.
				if (t_Placement && t_PlacementUnder && !t_Placement.m_SoftLink)
				{
					t_Placement.m_HardLink = true;

					// Stops at the first cell in the row that lacks a placement or a placement
					// below it.
					for (int i = t_Current.x + 1; i <= t_PlacedExtentsX.y; ++i)
					{
						Vector2Int t_Index = new Vector2Int(i, t_Current.y);

						m_Placed.TryGetValue(t_Index, out t_Placement);
						m_Placed.TryGetValue(t_Index + Axis.YNegative.ToVector2Int(), out t_PlacementUnder);

						if (t_Placement && t_PlacementUnder)
						{
							t_Placement.m_SoftLink = true;
						}
						else
						{
							break;
						}
					}
				}
			}
		}

		// Go horizontally, find hard links on their right side.

		for (t_Current.x = t_PlacedExtentsX.x; t_Current.x <= t_PlacedExtentsX.y; ++t_Current.x)
		{
			if (ColumnHasHardLink(t_Current.x))
			{
				for (t_Current.y = t_PlacedExtentsY.y; t_Current.y >= t_PlacedExtentsY.x; --t_Current.y)
				{
					m_Placed.TryGetValue(t_Current, out t_Placement);
					m_Placed.TryGetValue(t_Current + Axis.XPositive.ToVector2Int(), out t_PlacementRight);

					if (t_Placement && t_PlacementRight)
					{
						// Hard-link cells get their connector from the hard-link pieces, so only
						// the other joined cells in the column are marked as bridges.
						if (ColumnHasHardLink(t_Current.x) && !IsPartOfHardLink(t_Current))
						{
							t_Placement.m_BridgeLink = true;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Copies each section's excluded decoration edges into both of its placement's decoration and
	/// wall exclude lists. It then blocks every edge shared by two grid placements, so internal
	/// walls get no decoration. Finally it creates the decoration container.
	/// </summary>
	void SetupDecorate()
	{
		Placement[] t_Placements = GetComponentsInChildren<Placement>();

		foreach (Placement placement in t_Placements)
		{
			placement.m_ExcludeDecorationEdges.AddRangeOnce(placement.GetSection().m_ExcludeDecorationEdges);
			placement.m_ExcludeWallEdges.AddRangeOnce(placement.GetSection().m_ExcludeDecorationEdges);
		}

		// Blocking around every occupied cell excludes both sides of each shared edge.
		m_Placed.Select(kvp => kvp.Key).ToList().ForEach(p => BlockAdjacentDecorationsAt(p));

		m_Decoration = new GameObject("Decoration").transform;
		m_Decoration.transform.parent = transform;
		m_Decoration.localPosition = Vector3.zero;
	}

	void RunMajorDecorate()
	{
		// A single major decoration is chosen and given the grid map to work from.
		MajorDecoration t_Decorate = Instantiate(Helpers.PickRandom(m_MajorDecoration));
		t_Decorate.transform.parent = m_Decoration;
		t_Decorate.Setup(this, m_Placed);
	}

	/// <summary>
	/// Caps columns with roofs. Runs of adjacent columns whose top placements share a height get
	/// one wide roof when a matching width exists. Of the remaining columns, after shuffling, all
	/// but the last t_PrefabsDesired get a single-width roof.
	/// </summary>
	public void RunRoofDecorate()
	{
		Vector2Int t_ExtentsX = GetPlacedExtentsX();
		// Example: columns -2 to 5 give 7/4 = 1.75, which rounds up to 2.
		int t_PrefabsDesired = Mathf.CeilToInt((float)(t_ExtentsX.y - t_ExtentsX.x) / (float)m_SectionsPerTopDecoration);

		List<KeyValuePair<Vector2Int, Placement>> t_AvailableTopPlacements = new List<KeyValuePair<Vector2Int, Placement>>();

		for (int i = t_ExtentsX.x; i <= t_ExtentsX.y; ++i)
		{
			// This picks the highest placement in the column whose top edge is still free, which
			// is not always the highest occupied cell. An empty result has a null Value and is
			// skipped.
			KeyValuePair<Vector2Int, Placement> topPlacement = m_Placed.Where(kvp => kvp.Key.x == i && kvp.Value.m_ExcludeDecorationEdges.Contains(Axis.YPositive) == false).OrderByDescending(kvp => kvp.Key.y).FirstOrDefault();
			
			if(topPlacement.Value)
			{
				t_AvailableTopPlacements.Add(topPlacement);
			}
		}

		// Clear any connecting indices.

		List<KeyValuePair<Vector2Int, Placement>> joined = new List<KeyValuePair<Vector2Int, Placement>>();
		for (int i = 0; i < t_AvailableTopPlacements.Count; ++i)
		{
			float same = t_AvailableTopPlacements[i].Value.transform.position.y;

			joined.Clear();
			joined.Add(t_AvailableTopPlacements[i]);

			int c = i + 1;
			// The list is in column order, so a run needs consecutive column indices and exactly
			// equal world heights.
			while (c < t_AvailableTopPlacements.Count && t_AvailableTopPlacements[c].Key.x == (joined.Last().Key.x + 1) && t_AvailableTopPlacements[c].Value.transform.position.y == same)
			{
				joined.Add(t_AvailableTopPlacements[c]);
				c++;
			}

			if (joined.Count > 1)
			{
				RoofChoice t_RoofChoice = Helpers.PickRandomWhere(m_RoofDecoration, r => r.m_Width == joined.Count);

				if (t_RoofChoice != null)
				{
					Transform t_ToPlace = Instantiate(t_RoofChoice.m_Prefab);
					t_ToPlace.transform.parent = m_Decoration;

					t_ToPlace.transform.position = new Vector3(joined.Average(p => p.Value.GetDecorationPosition(Axis.YPositive).x), joined.First().Value.GetDecorationPosition(Axis.YPositive).y, 0.0f);

					joined.ForEach(p => p.Value.m_ExcludeDecorationEdges.AddOnce(Axis.YPositive));

					// Claimed entries are removed and the index steps back, so the next element,
					// shifted into this slot, is considered too.
					t_AvailableTopPlacements.RemoveEach(joined);
					--i;
				}
				else
				{
					// With no roof of this width, i just moves on. A shorter run that starts one
					// column later can still get a roof.
					Debug.LogWarning("Could not find roof section for width : " + joined.Count, gameObject);
				}
			}
		}

		t_AvailableTopPlacements.Shuffle();

		// Example: 6 available and 2 desired means the first 4 shuffled entries get a roof, and 2
		// stay open.
		for (int i = 0;i < t_AvailableTopPlacements.Count - t_PrefabsDesired; ++i)
		{
			RoofChoice t_RoofChoice = Helpers.PickRandomWhere(m_RoofDecoration, r => r.m_Width == 1);

			Transform t_ToPlace = Instantiate(t_RoofChoice.m_Prefab);
			t_ToPlace.transform.parent = m_Decoration;

			t_ToPlace.transform.position = t_AvailableTopPlacements[i].Value.GetDecorationPosition(Axis.YPositive);

			t_AvailableTopPlacements[i].Value.m_ExcludeDecorationEdges.AddOnce(Axis.YPositive);
		}
	}

	/// <summary>
	/// Each axis gets as many attempts as there are placements with that edge free, with a minimum
	/// of one, counted before anything is placed. Each attempt takes a random unused interest
	/// decoration for that axis and the first placement with that edge free. An attempt is skipped
	/// when either is null.
	/// </summary>
	void RunInterestDecorate()
	{
		List<Axis> allAxis = new List<Axis>();

		AxisExtensions.All.ForEach(axis =>
		{
			int maxPlacements = Mathf.Max(1, m_Placed.Count(p => p.Value.m_ExcludeDecorationEdges.Contains(axis) == false));

			for (int i = 0; i < maxPlacements; ++i)
			{
				allAxis.Add(axis);
			}
		});

		List<InterestDecoration> t_AvailableDecoration = new List<InterestDecoration>(m_InterestDecoration);
		allAxis.Shuffle();

		foreach(Axis axis in allAxis)
		{
			InterestDecoration t_ToPlace = t_AvailableDecoration.PickRandomWhere(d => d.m_Axis == axis);

			// Placements are taken in dictionary order, not at random.
			var placementPair = m_Placed.FirstOrDefault(kvp => kvp.Value.m_ExcludeDecorationEdges.Contains(axis) == false);

			if (placementPair.Value != null && t_ToPlace != null)
			{
				Transform t_Decoration = Instantiate(t_ToPlace.transform);

				t_Decoration.parent = m_Decoration;
				t_Decoration.position = placementPair.Value.GetDecorationPosition(axis);

				placementPair.Value.m_ExcludeDecorationEdges.AddOnce(axis);

				// Block everything next door.

				t_ToPlace.m_FillPositions.ForEach(p => BlockAdjacentDecorationsAt(placementPair.Key + p));

				// Each interest decoration is placed at most once, so an axis with more attempts
				// than decorations runs out.
				t_AvailableDecoration.Remove(t_ToPlace);
			}
		}
	}

	/// <summary>
	/// Only placements with another placement directly below get internal decoration, placed at
	/// their bottom decoration position.
	/// </summary>
	void RunInternalDecorate()
	{
		List<Placement> placements = m_Placed.Where(kvp => m_Placed.ContainsKey(kvp.Key + Axis.YNegative.ToVector2Int())).Select(kvp => kvp.Value).ToList();

		foreach (Placement placement in placements)
		{
			Transform internalDecoration = Instantiate(Helpers.PickRandom(m_InternalDecoration));

			internalDecoration.parent = m_Decoration;
			internalDecoration.position = placement.GetDecorationPosition(Axis.YNegative);
		}
	}

	/// <summary>
	/// Covers every Placement child, including connectors, on both side walls. A random wall
	/// decoration goes where the decoration edge is free. Otherwise the default goes wherever the
	/// wall edge alone is free.
	/// </summary>
	void RunWallDecorate()
	{
		Placement[] placements = GetComponentsInChildren<Placement>();

		List<Axis> t_WallAxes = new List<Axis>() { Axis.XNegative, Axis.XPositive };

		t_WallAxes.ForEach(axis =>
		{
			// The filtered list is built before the loop, so ExcludeEdge calls inside do not
			// change which placements are visited for this axis.
			placements.Where(p => p.m_ExcludeWallEdges.Contains(axis) == false).ToList().ForEach(placement =>
			{
				bool lockFlip = false;

				Transform t_Decoration = null;

				if (placement.m_ExcludeDecorationEdges.Contains(axis) == false)
				{
					t_Decoration = Helpers.PickRandom(m_WallDecoration);

					// Only random wall decorations on the XNegative side are mirrored. The default
					// decoration keeps its scale.
					lockFlip = axis == Axis.XNegative;
				}
				else
				{
					t_Decoration = m_DefaultWallDecoration;
					
				}

				Transform t_Spawned = Instantiate(t_Decoration);
				t_Spawned.parent = m_Decoration;
				t_Spawned.position = placement.GetDecorationPosition(axis);
				t_Spawned.localScale = new Vector3(lockFlip ? -t_Spawned.localScale.x : t_Spawned.localScale.x, t_Spawned.localScale.y, t_Spawned.localScale.z);

				// Marks the edge as used once the decoration has been placed.
				placement.ExcludeEdge(axis, true);
			});
		});
	}

	void RunMergePathfinding()
	{
		GetComponent<Pathfinding>().RunMerge();
	}

	public Vector2Int GetPlacedExtentsX()
	{
		// x holds the minimum and y the maximum. On an empty m_Placed, Min throws.
		int t_Min = m_Placed.Min(k => k.Key.x);
		int t_Max = m_Placed.Max(k => k.Key.x);

		return new Vector2Int(t_Min, t_Max);
	}
	/// <summary>
	/// Same as the X version, on the y grid index.
	/// </summary>
	public Vector2Int GetPlacedExtentsY()
	{
		int t_Min = m_Placed.Min(k => k.Key.y);
		int t_Max = m_Placed.Max(k => k.Key.y);

		return new Vector2Int(t_Min, t_Max);
	}

	/// <summary>
	/// A hard link covers the hard-linked cell and the cell directly below it, so the cell itself
	/// or the one above is checked. The last column is never part of a link. The column before it
	/// also counts links found in the last column, because their connector sits there.
	/// </summary>
	bool IsPartOfHardLink(Vector2Int a_Position)
	{
		int t_MaxColumn = GetPlacedExtentsX().y;
		if (a_Position.x == t_MaxColumn)
		{
			return false;
		}

		Placement t_Placement = null;
		m_Placed.TryGetValue(a_Position, out t_Placement);

		if (t_Placement && t_Placement.m_HardLink)
		{
			return true;
		}

		Placement t_PlacementAbove = null;
		m_Placed.TryGetValue(a_Position + Axis.YPositive.ToVector2Int(), out t_PlacementAbove);

		if (t_PlacementAbove && t_PlacementAbove.m_HardLink)
		{
			return true;
		}

		if (a_Position.x == t_MaxColumn - 1)
		{
			Vector2Int t_PositionRight = a_Position + Axis.XPositive.ToVector2Int();
			m_Placed.TryGetValue(t_PositionRight, out t_Placement);

			if (t_Placement && t_Placement.m_HardLink)
			{
				return true;
			}

			m_Placed.TryGetValue(t_PositionRight + Axis.YPositive.ToVector2Int(), out t_PlacementAbove);

			if (t_PlacementAbove && t_PlacementAbove.m_HardLink)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Example: hard links at (2,2) and (2,1) with a placement at (2,0) make (2,2) the top, (2,1)
	/// the middle and (2,0) the bottom.
	/// </summary>
	bool IsTopOfHardLink(Vector2Int a_Position)
	{
		return IsPartOfHardLink(a_Position) && !IsPartOfHardLink(a_Position + Axis.YPositive.ToVector2Int());
	}
	bool IsBottomOfHardLink(Vector2Int a_Position)
	{
		return IsPartOfHardLink(a_Position) && !IsPartOfHardLink(a_Position + Axis.YNegative.ToVector2Int());
	}
	/// <summary>
	/// Reads the flag set by CalculateSectionLinks. Empty cells are never bridges.
	/// </summary>
	bool IsBridgeLink(Vector2Int a_Position)
	{
		Placement t_Placement;
		m_Placed.TryGetValue(a_Position, out t_Placement);

		return t_Placement && t_Placement.m_BridgeLink;
	}

	/// <summary>
	/// Mirrors IsPartOfHardLink's column rule. The last column is always false, and the one before
	/// it also counts the last column's hard links.
	/// </summary>
	bool ColumnHasHardLink(int a_ColumnIndex)
	{
		int t_FinalColumnIndex = GetPlacedExtentsX().y;

		if (a_ColumnIndex == t_FinalColumnIndex)
		{
			return false;
		}
		else if(a_ColumnIndex == t_FinalColumnIndex - 1)
		{
			// Include the right hand part of the node.

			return m_Placed.Any(k => (k.Key.x == a_ColumnIndex || k.Key.x == t_FinalColumnIndex) && (k.Value.m_HardLink == true));
		}
		else
		{
			return m_Placed.Any(k => (k.Key.x == a_ColumnIndex) && (k.Value.m_HardLink == true));
		}
	}

	void SortPlacementsInDirection(List<Placement> a_Placements, Axis a_Direction)
	{
		a_Placements.OrderBy(p => p.transform.position.x * -a_Direction.ToVector2().x + p.transform.position.y * -a_Direction.ToVector2().y);
	}

	/// <summary>
	/// The enum's zero value returns the first placement. Any other axis picks the placement
	/// furthest along that axis in world space.
	/// </summary>
	Placement BestPlacementInDirection(List<Placement> a_Placements, Axis a_Direction)
	{
		return a_Direction == default(Axis)
			? Helpers.First(a_Placements) : Helpers.WhereMax(a_Placements, p => Vector2.Dot(p.transform.position, a_Direction.ToVector2()));
	}

	Placement InstantiatePlacement(Placement a_TemplatePlacement)
	{
		Placement t_Placement = Instantiate<Placement>(a_TemplatePlacement);
		t_Placement.transform.parent = transform;

		return t_Placement;
	}

	/// <summary>
	/// Keeps only the placements whose grid index projects furthest along the axis, which is the
	/// outermost column, ordered by world y from highest to lowest. Example: for XNegative with
	/// columns -1, 0 and 2, the values are 1, 0 and -2, so column -1 is kept.
	/// </summary>
	List<Placement> PositionPlacementsInXDirection(Axis a_Axis)
	{
		Dictionary<Placement, int> t_Selected = new Dictionary<Placement, int>();

		foreach (KeyValuePair<Vector2Int, Placement> kvp in m_Placed)
		{
			Vector2Int t_Position = kvp.Key;

			int t_Value = t_Position.x * a_Axis.ToVector2Int().x + t_Position.y * a_Axis.ToVector2Int().y;

			t_Selected.Add(kvp.Value, t_Value);
		}

		// Max throws on an empty map.
		int t_HighestValue = t_Selected.Max(kvp => kvp.Value);
		List<Placement> t_OrderedByValue = t_Selected.OrderByDescending(kvp => kvp.Value).Where(kvp => kvp.Value == t_HighestValue).Select(kvp => kvp.Key).OrderByDescending(p => p.transform.position.y).ToList();

		return t_OrderedByValue;
	}

	/// <summary>
	/// A placement is selected when stepping from it along the axis, up to the edge of the grid's
	/// bounding box, finds no other placement. Cells already on the boundary skip the loop and are
	/// selected. Example: with (0,0) and (0,1), YPositive selects only (0,1).
	/// </summary>
	List<Placement> PositionPlacementsInYDirection(Axis a_Axis)
	{
		List<Placement> t_Selected = new List<Placement>();

		Vector2Int t_PlacedExtentsX = GetPlacedExtentsX();
		Vector2Int t_PlacedExtentsY = GetPlacedExtentsY();

		foreach (KeyValuePair<Vector2Int, Placement> kvp in m_Placed)
		{
			bool t_SpaceOccupied = false;

			Vector2Int t_IndexAdjacentTest = kvp.Key + a_Axis.ToVector2Int();

			while (t_IndexAdjacentTest.x >= t_PlacedExtentsX.x && t_IndexAdjacentTest.x <= t_PlacedExtentsX.y && t_IndexAdjacentTest.y >= t_PlacedExtentsY.x && t_IndexAdjacentTest.y <= t_PlacedExtentsY.y)
			{
				t_SpaceOccupied |= m_Placed.ContainsKey(t_IndexAdjacentTest);

				if (t_SpaceOccupied)
				{
					break;
				}

				t_IndexAdjacentTest += a_Axis.ToVector2Int();
			}

			if (!t_SpaceOccupied)
			{
				t_Selected.Add(kvp.Value);
			}
		}

		// Orders the selection by how far each placement lies along the axis in world space,
		// furthest first.
		return t_Selected.OrderByDescending(p => Vector2.Dot(p.transform.position, a_Axis.ToVector2())).ToList();
	}

	/// <summary>
	/// For each of the four neighbours of a_Position, excludes the neighbour's edge that faces back
	/// toward a_Position. a_Position itself may be empty.
	/// </summary>
	void BlockAdjacentDecorationsAt(Vector2Int a_Position)
	{
		AxisExtensions.All.ForEach(a =>
		{
			Placement t_Other = null;
			m_Placed.TryGetValue(a_Position + a.ToVector2Int(), out t_Other);

			if (t_Other)
			{
				t_Other.m_ExcludeDecorationEdges.AddOnce(a.Opposite());
			}
		});
	}

	/// <summary>
	/// Samples Unity's Perlin noise at the offset plus the scaled position, so one offset and scale
	/// give one consistent field across all candidate positions.
	/// </summary>
	float GetNoise(Vector2 a_Position, Vector2 a_NoiseOffset, float a_Scale)
	{
		return Mathf.PerlinNoise(a_NoiseOffset.x + a_Position.x * a_Scale,
						a_NoiseOffset.y + a_Position.y * a_Scale);
	}

	/// <summary>
	/// Draws a grid of spheres under this object, each scaled by its noise value. They are removed
	/// only by the next GenerateLayout's DestroyChildren.
	/// </summary>
	void DebugNoise(Vector2 a_NoiseOffset, float a_Scale)
	{
		for (float x = -6.0f; x <= 6.0f; x += 1.5f)
		{
			for (float y = -3.0f; y <= 3.0f; y += 1.2f)
			{
				GameObject t_Sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
				t_Sphere.transform.parent = transform;
				float t_Noise = GetNoise(new Vector2(x, y), a_NoiseOffset, a_Scale);

				t_Sphere.transform.localScale = new Vector3(t_Noise, t_Noise, t_Noise);
				t_Sphere.transform.position = new Vector3(x, y, 0.0f);
			}
		}
	}
}
