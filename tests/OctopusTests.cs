// Job 15 on the ship: an escaped octopus inks the room it swims in; Albert nets it and deposits it in
// the specimen tank, and Baxter's spray cleans the ink.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class OctopusTests
{
    /// <summary>
    /// Creates a named child of a_Parent at a world position and adds T to it; the water and the
    /// room are built this way, and their colliders mark where octopuses are kept or swim.
    /// </summary>
    static T Part<T>(GameObject a_Parent, string a_Name, Vector2 a_Position) where T : Component
    {
        GameObject child = Assets.Child(a_Parent, a_Name);
        child.transform.position = a_Position;
        return child.AddComponent<T>();
    }

    static Octopus AddOctopus(Transform a_Parent, Vector2 a_Position)
    {
        GameObject go = new GameObject("Octopus");
        // The octopus stays inactive until its look-at target, wait time and ink prefab are set,
        // so it activates with all of them in place.
        go.SetActive(false);
        go.transform.SetParent(a_Parent, false);
        go.transform.position = a_Position;
        go.AddComponent<Animator>();
        go.AddComponent<CircleCollider2D>();
        Octopus octopus = go.AddComponent<Octopus>();
        octopus.m_LookAtTarget = go.AddComponent<LookAt2D>();
        octopus.m_WaitTime = new Vector2(0.2f, 0.2f);
        // The InkSplat component is loaded only to reach its GameObject; if the resource is
        // missing, Resources.Load returns null and this line throws.
        octopus.m_InkSplat = Resources.Load<InkSplat>("GameState/Ink").gameObject;
        go.SetActive(true);
        return octopus;
    }

    /// <summary>
    /// A tool prefab used with the primary button while held, as Character.SetResource takes it.
    /// </summary>
    static T Tool<T>(string a_Name, Resource.Type a_Type) where T : ActionResource
    {
        // The Resource and the returned T sit on one prefab, so the caller can hand the Resource
        // to a character and still reach the tool through T.
        GameObject prefab = Engine.CreatePrefab(a_Name);
        Resource resource = prefab.AddComponent<Resource>();
        resource.m_Type = a_Type;
        resource.m_BehaviourName = "ActionResourceBehaviour";
        return prefab.AddComponent<T>();
    }

    [Fact]
    public void ANettedOctopusIsDepositedInTheTankAndItsInkIsSprayedClean()
    {
        // The using block disposes the DataFolder when the test ends, even if an assertion throws.
        using (new DataFolder())
        {
            Play.Boot("Ship");
            GameObject level = Level.Instance.gameObject;
            Character albert = Level.Instance.GetCharacter(Identity.Albert);
            Character baxter = Level.Instance.GetCharacter(Identity.Baxter);
            // Space and Return also serve later as the primary keys: Space swings Albert's net and
            // Return fires Baxter's spray.
            Play.Press(KeyCode.Space);
            Play.Press(KeyCode.Return);

            // The tank holds the specimen inside it; full with two, it tells its lid.
            GameObject tank = Assets.Child(level, "Tank");
            // The tank is built inactive so that its actions activate with their events, region
            // and targets already set.
            tank.SetActive(false);
            BoxCollider2D water = Part<BoxCollider2D>(tank, "Water", new Vector2(-3f, 0f));
            water.gameObject.AddComponent<SpecimenTank>();
            Useable useable = tank.AddComponent<Useable>();
            // Using the tank needs a FullNet, which Albert holds only after the catch.
            useable.m_Require.Add(new RequireResource() { m_ResourceType = Resource.Type.FullNet });
            DepositOctopusAction deposit = tank.AddComponent<DepositOctopusAction>();
            deposit.m_OnEvent = "Ready";
            deposit.m_Region = water;
            // The kept octopus counts as one, so depositing the escaped one reaches two and raises
            // "Full", which the ActivateAction answers by switching the lid on.
            deposit.m_FullCount = 2;
            deposit.m_FullEvent = "Full";
            GameObject lid = Assets.Child(tank, "Lid");
            lid.SetActive(false);
            ActivateAction close = tank.AddComponent<ActivateAction>();
            close.m_OnEvent = "Full";
            close.m_Target = lid;
            close.m_SetActive = true;
            tank.SetActive(true);
            // It is parented under the water and placed at its centre, and after two seconds it
            // counts as Captured.
            Octopus kept = AddOctopus(water.transform, water.transform.position);

            // The escaped one swims about a room and, once told to, inks where it stops.
            BoxCollider2D room = Part<BoxCollider2D>(level, "Room", new Vector2(3f, 0f));
            room.size = new Vector2(0.5f, 0.5f);
            room.gameObject.AddComponent<Section>();
            // It is parented to the level rather than the water, so it is not Captured.
            Octopus escaped = AddOctopus(level.transform, room.transform.position);
            SquirtOctopusAction squirt = level.AddComponent<SquirtOctopusAction>();
            // The chained assignment sets both flags true, so squirting starts at once.
            squirt.m_SetIsSquirting = squirt.m_OnStart = true;
            Engine.Seconds(2f);
            Assert.True(kept.Captured);
            Assert.False(escaped.Captured);
            // Assert.Single demands exactly one splat, and it must sit beneath the room.
            InkSplat splat = Assert.Single(room.GetComponentsInChildren<InkSplat>());

            // Albert swings the net over the octopus.
            Net net = Tool<Net>("Net", Resource.Type.EmptyNet);
            // Swing starts inactive; after Space the test sends the trigger callback by hand, so
            // the catch does not rely on a physics contact.
            GameObject swing = Assets.Child(net.gameObject, "Swing");
            swing.SetActive(false);
            net.m_NetCollider = swing.AddComponent<BoxCollider2D>();
            swing.AddComponent<TriggerMonitor>();
            swing.AddComponent<CaptureOctopusAction>().m_Net = net;
            net.m_CapturedTransform = Assets.Child(net.gameObject, "Bag").transform;
            // One SoundProperties instance serves as both the swing sound and the catch sound.
            net.m_SwingSound = net.m_CatchSound = ScriptableObject.CreateInstance<SoundProperties>();
            albert.SetResource(net.GetComponent<Resource>());
            Play.Press(KeyCode.Space);
            // Swing is looked up under the resource Albert holds now, and OnTriggerEnter2D is
            // delivered by name with the escaped octopus's collider.
            Engine.Send(albert.GetResource().transform.Find("Swing").gameObject, "OnTriggerEnter2D", escaped.GetComponent<Collider2D>());
            Assert.True(escaped.Captured);
            Assert.Equal(Resource.Type.FullNet, albert.GetResourceType());

            // At the tank he lets it go in; the tank is full.
            useable.AddReady(albert);
            Engine.Frames(2);
            // Depositing moves the octopus under the water and inside its bounds, and it empties
            // the net.
            Assert.Same(water.transform, escaped.transform.parent);
            Assert.True(water.OverlapPoint(escaped.transform.position));
            Assert.Equal(Resource.Type.EmptyNet, albert.GetResourceType());
            Assert.True(lid.activeSelf);

            // Baxter sprays the ink away.
            Spray spray = Tool<Spray>("Spray", Resource.Type.Spray);
            spray.m_CleanWithin = Assets.Child(spray.gameObject, "Reach").AddComponent<BoxCollider2D>();
            // A 20 by 20 reach makes sure the splat in the room falls within what the spray
            // cleans.
            spray.m_CleanWithin.GetComponent<BoxCollider2D>().size = new Vector2(20f, 20f);
            baxter.SetResource(spray.GetComponent<Resource>());
            Play.Press(KeyCode.Return);
            Engine.Seconds(1f);
            // After one second the splat is only marked cleaned; it leaves the room two seconds
            // later.
            Assert.True(splat.Cleaned);
            Assert.True(GameState.Instance.IsAnyInkCleaned);
            Engine.Seconds(2f);
            Assert.Empty(room.GetComponentsInChildren<InkSplat>());
        }
    }
}
