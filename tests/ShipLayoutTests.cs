/*
 * Checks the procedural ship layout. Each test seeds the story, builds a level with one placement
 * prefab, one connector set and decoration prefabs, and fires the layout action's event to lay the
 * story arc out. Each test, and each new run, opens a DataFolder and calls Scenes.Register before
 * Generate. The checks then read the arc's sections and the placements under the layout: their
 * positions, their sizes and whether they join into one piece. Describe turns a layout into a
 * string so that two runs can be compared.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShipLayoutTests
{
    /// <summary>
    /// A placement one cell high; the narrow ones are connector pieces, each holding a ladder
    /// section of its own.
    /// </summary>
    static Placement PlacementPrefab(string a_Name, float a_Width)
    {
        GameObject prefab = Engine.CreatePrefab(a_Name);
        prefab.AddComponent<BoxCollider2D>();
        Placement placement = prefab.AddComponent<Placement>();
        // The 1.2 height matters to the lower-sails check: half of it, 0.6, lies between a cell's
        // centre and its bottom edge.
        Assets.Set(placement, "m_Size", new Vector2(a_Width, 1.2f));
        // Widths under 1 mark connector pieces. Every connector prefab below is 0.5 wide and the
        // main placement is 1.5 wide, so only the connectors get a ladder child.
        if (a_Width < 1f)
        {
            Assets.Child(prefab, "Ladder").AddComponent<Section>().m_LayoutType = Section.LayoutType.Ladder;
        }
        return placement;
    }

    /// <summary>
    /// The ship scene for a_Seed: the story from the seed, then the layout with its placement,
    /// connector and decoration prefabs, built by GenerateLayoutAction on its event.
    /// </summary>
    static ShipLayout Generate(int a_Seed)
    {
        // The seed is set before the story is generated, so both the arc and the layout follow
        // from it.
        GameState.Instance.RandomSeed = a_Seed;
        Storyteller.Instance.GenerateStory(false);
        GameObject level = new GameObject("Level");
        // The level stays inactive while its components are filled in. SetActive(true) at the end
        // enables them all at once, with every prefab and list already set.
        level.SetActive(false);
        level.AddComponent<Pathfinding>();
        ShipLayout layout = level.AddComponent<ShipLayout>();
        layout.m_Placement = PlacementPrefab("Placement", 1.5f);
        layout.m_Connectors.Add(new Connector() {
            m_TopPrefab = PlacementPrefab("Top", 0.5f), m_TopBlockedPrefab = PlacementPrefab("TopBlocked", 0.5f),
            m_TopFinalPrefab = PlacementPrefab("TopFinal", 0.5f), m_MiddlePrefab = PlacementPrefab("Middle", 0.5f),
            m_BottomPrefab = PlacementPrefab("Bottom", 0.5f), m_BottomBlockedPrefab = PlacementPrefab("BottomBlocked", 0.5f),
            m_BottomFinalPrefab = PlacementPrefab("BottomFinal", 0.5f), m_BridgePrefab = PlacementPrefab("Bridge", 0.5f),
            m_Offset = new Vector2(0.5f, 0f) });
        SailsDecoration sails = Engine.CreatePrefab("Sails").AddComponent<SailsDecoration>();
        sails.m_TopTransform = Assets.Child(sails.gameObject, "Top").transform;
        sails.m_ForeTransform = Assets.Child(sails.gameObject, "Fore").transform;
        sails.m_LowerTransform = Assets.Child(sails.gameObject, "Lower").transform;
        layout.m_MajorDecoration.Add(sails);
        layout.m_InternalDecoration.Add(Engine.CreatePrefab("Floorboards").transform);
        layout.m_RoofDecoration.Add(new RoofChoice() { m_Width = 1, m_Prefab = Engine.CreatePrefab("Roof").transform });
        layout.m_WallDecoration.Add(Engine.CreatePrefab("Porthole").transform);
        layout.m_DefaultWallDecoration = Engine.CreatePrefab("Wall").transform;
        GameObject generate = Assets.Child(level, "GenerateLayout");
        generate.AddComponent<GenerateLayoutAction>().m_OnEvent = "Generate";
        level.SetActive(true);
        // One frame passes so the enabled components have run before the event reaches the layout
        // action.
        Engine.Frame();

        Events.Send(generate, "Generate", generate);
        return layout;
    }

    static string Describe(ShipLayout a_Layout)
    {
        // Gives each placement's name and world position in child order, joined with "; ". Two
        // runs with equal strings have the same pieces in the same places.
        return string.Join("; ", a_Layout.GetComponentsInChildren<Placement>().Select(p => p.name + " " + p.transform.position));
    }

    [Fact]
    public void TheArcIsLaidOutOnJoinedCellsWithConnectorsAndRepeatsForItsSeed()
    {
        using (DataFolder data = new DataFolder())
        {
            Scenes.Register();
            ShipLayout layout = Generate(42);

            // Every section of the arc sits in a placement of its own.
            List<Section> arc = Storyteller.Instance.m_StoryArc;
            Assert.All(arc, s => Assert.NotNull(s.Placement));
            Assert.Equal(arc.Count, arc.Select(s => s.Placement).Distinct().Count());
            // The placements and connector pieces never overlap and join edge to edge into one
            // ship, although each connector column moves the columns to its right apart.
            List<Placement> boxes = layout.GetComponentsInChildren<Placement>().ToList();
            // At least one placement is a prefab instance, whose name Unity ends with (Clone).
            Assert.Contains(boxes, b => b.name.EndsWith("(Clone)"));
            // This is a flood fill. The for loop re-reads joined.Count, so boxes added during the
            // walk are visited too, and the contains check adds each box only once.
            List<Placement> joined = new List<Placement> { boxes[0] };
            for (int i = 0; i < joined.Count; i++)
            {
                foreach (Placement other in boxes.Where(b => b != joined[i]))
                {
                    Vector2 offset = other.transform.position - joined[i].transform.position;
                    // gap is the distance between the two boxes' edges on each axis, negative
                    // where their extents overlap. Example: a 1.5-wide cell and a 0.5-wide
                    // connector 1.0 apart at the same height give gap.x = 1.0 - 1.0 = 0 and gap.y
                    // = 0 - 1.2 = -1.2.
                    Vector2 gap = new Vector2(Mathf.Abs(offset.x), Mathf.Abs(offset.y)) - (other.Size + joined[i].Size) * 0.5f;
                    Assert.False(gap.x < -0.01f && gap.y < -0.01f, other.name + " overlaps " + joined[i].name);
                    // Joined means one gap is about zero and the other is negative, so the boxes
                    // share a stretch of edge. Boxes meeting only at a corner have both gaps near
                    // zero and are not joined.
                    if (Mathf.Abs(Mathf.Max(gap.x, gap.y)) < 0.01f && Mathf.Min(gap.x, gap.y) < -0.01f && !joined.Contains(other))
                    {
                        joined.Add(other);
                    }
                }
            }
            // Reaching every box from the first means the pieces form one connected ship.
            Assert.Equal(boxes.Count, joined.Count);
            // The lower sails hang under the lowest cell.
            Transform lower = layout.GetComponentInChildren<SailsDecoration>().m_LowerTransform;
            // This is the bottom edge of the lowest section, compared to three decimals.
            Assert.Equal(arc.Min(s => s.transform.position.y) - 0.6f, lower.position.y, 3);

            // A new run of the same seed lays out the same ship; another seed does not.
            string first = Describe(layout);
            // Each new run clears the data and registers the scenes again before building a fresh
            // level from the seed.
            string NewRun(int a_Seed)
            {
                DataFolder.NewRun();
                Scenes.Register();
                return Describe(Generate(a_Seed));
            }
            // Seed 43 runs between the two seed-42 layouts, so the final equality holds even with
            // a different seed run just before.
            Assert.NotEqual(first, NewRun(43));
            Assert.Equal(first, NewRun(42));
        }
    }

    [Fact]
    public void SectionsTakeTheSideOfTheShipTheyPrefer()
    {
        using (DataFolder data = new DataFolder())
        {
            Scenes.Register();
            Storyteller story = Storyteller.Instance;
            // The preferences are set on the storyteller's sections before Generate, since the
            // story is generated inside it.
            story.m_Arrivals[0].m_PositionPreference = Axis.XNegative;
            story.m_Departures[0].m_PositionPreference = Axis.XPositive;
            story.m_Climaxes[0].m_PositionPreference = Axis.YPositive;
            story.m_Climaxes[0].m_CrisisSection.m_PositionPreference = Axis.YNegative;
            Generate(1);

            List<Vector3> cells = story.m_StoryArc.Select(s => s.transform.position).ToList();
            // Finds an arc section by its name so its position can be compared with every cell.
            Vector3 Cell(string a_Name) => story.m_StoryArc.First(s => s.name == a_Name).transform.position;
            Assert.Equal(cells.Min(c => c.x), Cell("Arrival").x);
            Assert.Equal(cells.Max(c => c.x), Cell("Departure").x);
            // An equal x means the same column: the climax has no cell above it, and the crisis
            // has none below it.
            Assert.DoesNotContain(cells, c => c.x == Cell("Climax").x && c.y > Cell("Climax").y);
            Assert.DoesNotContain(cells, c => c.x == Cell("Crisis").x && c.y < Cell("Crisis").y);
        }
    }

    /// <summary>
    /// The four empty sections prefer the left side, which has fewer cells: the first takes it and
    /// the rest are placed elsewhere.
    /// </summary>
    [Fact]
    public void SectionsBeyondTheCellsOfTheirSideArePlacedElsewhere()
    {
        using (DataFolder data = new DataFolder())
        {
            Scenes.Register();
            Storyteller story = Storyteller.Instance;
            story.m_Empty.m_PositionPreference = Axis.XNegative;
            Generate(1);

            List<Section> arc = story.m_StoryArc;
            Assert.All(arc, s => Assert.NotNull(s.Placement));
            Assert.Equal(arc.Count, arc.Select(s => s.Placement).Distinct().Count());
            // Sorted by x, the first section must be one named Empty.
            Assert.Equal("Empty", arc.OrderBy(s => s.transform.position.x).First().name);
        }
    }
}
