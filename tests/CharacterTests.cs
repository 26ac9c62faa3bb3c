// Job 12 through the host's own ship scene: a character walks up to a useable, holds the primary
// key to use it and takes the item it provides.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CharacterTests
{
    /// <summary>
    /// The ship with Albert joined on the keyboard's left half, the storyteller supplying a tool,
    /// and a useable on the floor at a_X that provides that tool, set up further by a_Setup.
    /// </summary>
    static Useable Ship(float a_X, System.Action<Useable> a_Setup = null)
    {
        Scenes.Register();
        Resource tool = Engine.CreatePrefab("Tool").AddComponent<Resource>();
        tool.m_Type = Resource.Type.Tool;
        Resources.Load<Storyteller>("Singletons/Storyteller").m_ResourceSuppliers.Add(new ResourceTypeSupplier() { m_Type = Resource.Type.Tool, m_Resource = tool });
        SceneManager.LoadScene("Ship");
        Engine.Seconds(1f);
        Input.SetKey(KeyCode.Space, true);
        Engine.Frame();
        Input.SetKey(KeyCode.Space, false);
        Engine.Frames(10);

        GameObject hatch = new GameObject("Hatch");
        hatch.SetActive(false);
        hatch.transform.SetParent(Level.Instance.transform, false);
        hatch.transform.position = new Vector3(a_X, 0f, 0f);
        Useable useable = hatch.AddComponent<Useable>();
        useable.m_Provides.Add(Resource.Type.Tool);
        a_Setup?.Invoke(useable);
        hatch.SetActive(true);
        Engine.Frames(2);
        Events.Update();
        return useable;
    }

    [Fact]
    public void ACharacterWalksToAUseableAndHoldsPrimaryToUseIt()
    {
        using (new DataFolder())
        {
            Useable hatch = Ship(1.2f);
            Character albert = Level.Instance.GetCharacter(Identity.Albert);
            albert.AddBehaviour<PathBehaviour>();
            albert.AddBehaviour<InputUseableBehaviour>();

            Input.SetKey(KeyCode.D, true);
            Engine.Seconds(1f);
            Input.SetKey(KeyCode.D, false);
            Assert.True(albert.transform.position.x > 0.8f);

            Input.SetKey(KeyCode.Space, true);
            Engine.Seconds(1.5f);
            Assert.Contains(albert, hatch.Using);
            Input.SetKey(KeyCode.Space, false);
            Engine.Frame();

            Events.Send(hatch.gameObject, "Success", hatch.gameObject);
            Assert.Empty(hatch.Using);
            Assert.Equal(Resource.Type.Tool, albert.GetResourceType());
        }
    }

    /// <summary>
    /// An empty hand counts for a set-to-behaviour that checks for any resource: the user gets the
    /// behaviour and only the other character is paused in a cutscene until the use ends.
    /// </summary>
    [Fact]
    public void AnEmptyHandedUserGetsTheBehaviourOfAnyResource()
    {
        using (new DataFolder())
        {
            Useable hatch = Ship(-1f, u =>
            {
                u.m_SetToBehaviour.Add(new SetToBehaviour() { m_BehaviourName = "ReadyBehaviour", m_CheckResource = Resource.Type.Any });
                u.m_PauseOtherPlayers = true;
            });
            Character albert = Level.Instance.GetCharacter(Identity.Albert);
            Character baxter = Level.Instance.GetCharacter(Identity.Baxter);

            hatch.AddReady(albert);
            Engine.Frame();
            Assert.True(albert.HasBehaviour("ReadyBehaviour"));
            Assert.False(albert.HasBehaviour("CutsceneBehaviour"));
            Assert.True(baxter.HasBehaviour("CutsceneBehaviour"));

            Events.Send(hatch.gameObject, "Success", hatch.gameObject);
            Assert.False(albert.HasBehaviour("ReadyBehaviour"));
            Assert.False(baxter.HasBehaviour("CutsceneBehaviour"));
        }
    }

    /// <summary>
    /// Clearing the hand lets go of every object attached to it and hands back the held one.
    /// </summary>
    [Fact]
    public void ClearingTheHandReleasesEveryAttachedObject()
    {
        using (new DataFolder())
        {
            Play.Boot("Ship");
            Character albert = Level.Instance.GetCharacter(Identity.Albert);
            GameObject held = new GameObject("Held");
            albert.Item = held;
            new GameObject("Second").transform.SetParent(albert.m_ItemAttachment.transform, false);
            new GameObject("Third").transform.SetParent(albert.m_ItemAttachment.transform, false);

            Assert.Same(held, albert.DetatchItem());
            Assert.Equal(0, albert.m_ItemAttachment.transform.childCount);
        }
    }

    /// <summary>
    /// A character with no pointer, woken where no interface exists, still animates.
    /// </summary>
    [Fact]
    public void ACharacterWithoutPointerOrInterfaceStillAnimates()
    {
        using (new DataFolder())
        {
            Scenes.Register();
            GameObject root = new GameObject("Extra");
            root.SetActive(false);
            Animator animator = root.AddComponent<Animator>();
            Character extra = root.AddComponent<Character>();
            extra.m_Identity = Identity.Albert;
            extra.m_ItemAttachment = Assets.Child(root, "attach");
            root.SetActive(true);

            extra.AnimIsMove = true;
            Assert.True(animator.GetBool("IsMove"));
        }
    }

    /// <summary>
    /// A use of an object that provides nothing leaves the user empty-handed, with no error.
    /// </summary>
    [Fact]
    public void AUseThatProvidesNothingHandsNothing()
    {
        using (new DataFolder())
        {
            Useable hatch = Ship(-1f, u => u.m_Provides.Clear());
            Character albert = Level.Instance.GetCharacter(Identity.Albert);
            hatch.AddReady(albert);
            Engine.Frame();
            Assert.Contains(albert, hatch.Using);

            List<string> log = Play.Logged(() => Events.Send(hatch.gameObject, "Success", hatch.gameObject));
            Assert.Null(albert.GetResource());
            Assert.DoesNotContain(log, l => l.StartsWith("Error"));
        }
    }

    /// <summary>
    /// A missing requirement whose only line is Baxter's: when Albert alone tries the object, Baxter
    /// says it and Albert's try ends.
    /// </summary>
    [Fact]
    public void AMissingRequirementIsSaidByTheCharacterItsLineIsFor()
    {
        using (new DataFolder())
        {
            SpeechProperties needKey = ScriptableObject.CreateInstance<SpeechProperties>();
            SpeechLine line = new SpeechLine();
            Assets.Set(line, "m_PathId", "HandsFull");
            Assets.Set(line, "m_Identity", Identity.Baxter);
            needKey.m_Lines.Lines.Add(line);
            Useable hatch = Ship(-1f, u => u.m_Require.Add(new RequireResource() { m_ResourceType = Resource.Type.Key, m_OverrideRequire = needKey }));
            Character albert = Level.Instance.GetCharacter(Identity.Albert);
            Character baxter = Level.Instance.GetCharacter(Identity.Baxter);

            hatch.AddReady(albert);
            Engine.Frame();
            Assert.True(baxter.IsSpeaking);
            Assert.Empty(hatch.Ready);
            Assert.Empty(hatch.Using);
        }
    }

    /// <summary>
    /// Merging two connected floor nodes leaves one node joined once to the rest of the line, and
    /// the line's end points are pulled in by the character width.
    /// </summary>
    [Fact]
    public void MergedPathNodesKeepOneConnectionEach()
    {
        using (new DataFolder())
        {
            Pathfinding pathfinding = new GameObject("Level").AddComponent<Pathfinding>();
            pathfinding.m_BakeCharacterWidth = 0.5f;
            PathfindingNode[] nodes = new PathfindingNode[3];
            float[] xs = { 0f, 0.1f, 2f };
            for (int i = 0; i < 3; i++)
            {
                nodes[i] = Assets.Child(pathfinding.gameObject, "Floor").AddComponent<PathfindingNode>();
                nodes[i].transform.position = new Vector3(xs[i], 0f, 0f);
                nodes[i].m_Type.Add(PathfindingNode.Type.Floor);
                nodes[i].m_Merge = i < 2;
                if (i > 0)
                {
                    nodes[i].m_Connections.Add(nodes[i - 1]);
                    nodes[i - 1].m_Connections.Add(nodes[i]);
                }
            }

            pathfinding.RunMerge();
            Assert.Equal(new[] { nodes[2] }, nodes[0].m_Connections);
            Assert.Equal(new[] { nodes[0] }, nodes[2].m_Connections);
            Assert.Equal(0.55f, nodes[0].Position.x, 4);
            Assert.Equal(1.5f, nodes[2].Position.x, 4);
        }
    }

    /// <summary>
    /// A one-row grid lays its children along the middle of its box, and a random ordering
    /// shuffles them out of hierarchy order.
    /// </summary>
    [Fact]
    public void GridArrangementsPlaceARowAndShuffleARandomOne()
    {
        using (new DataFolder())
        {
            Random.InitState(1);
            GridArrangement[] grids = new GridArrangement[2];
            for (int g = 0; g < 2; g++)
            {
                GameObject grid = new GameObject("Grid");
                grid.SetActive(false);
                grids[g] = grid.AddComponent<GridArrangement>();
                grids[g].m_GridSize = new Vector2Int(3, 1);
                grids[g].m_Ordering = g == 0 ? Arrangement.OrderBy.Alphabetical : Arrangement.OrderBy.Random;
                grids[g].size = new Vector2(3f, 1f);
                foreach (string name in new[] { "A", "B", "C" })
                {
                    Assets.Child(grid, name);
                }
                grid.SetActive(true);
            }
            Engine.Frame();

            Transform row = grids[0].transform;
            Assert.Equal(new Vector3(-1.5f, 0f, 0f), row.GetChild(0).localPosition);
            Assert.Equal(new Vector3(0f, 0f, 0f), row.GetChild(1).localPosition);
            Assert.Equal(new Vector3(1.5f, 0f, 0f), row.GetChild(2).localPosition);
            Transform shuffled = grids[1].transform;
            Assert.NotEqual(new[] { -1.5f, 0f, 1.5f }, new[] { 0, 1, 2 }.Select(i => shuffled.GetChild(i).localPosition.x));
        }
    }

    /// <summary>
    /// A line with corner vertices passes over an empty slot and goes on drawing, with no exception.
    /// </summary>
    [Fact]
    public void ACornerLineSkipsAnEmptySlot()
    {
        using (new DataFolder())
        {
            TransformLine line = new GameObject("Line").AddComponent<TransformLine>();
            line.m_AddCornerVertices = true;
            line.m_Transforms.Add(new GameObject("Start").transform);
            line.m_Transforms.Add(null);
            line.m_Transforms.Add(new GameObject("End").transform);

            List<string> log = Play.Logged(Engine.Frame);
            Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
        }
    }
}
