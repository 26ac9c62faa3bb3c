// The vehicles of the space walk and the Mars descent, and the winch, built in a region scene and
// driven by the two keyboard halves (Albert: WASD and Space, Baxter: arrows and Return). The 2D
// physics stand-in simulates nothing: bodies keep the velocity set on them, and the test plays the
// contacts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class VehicleTests
{
    /// <summary>
    /// A bar on a_Parent, drawn twice as wide as its value.
    /// </summary>
    static ProgressBar Bar(GameObject a_Parent, string a_Name)
    {
        GameObject bar = Assets.Child(a_Parent, a_Name);
        bar.transform.localScale = new Vector3(2f, 1f, 1f);
        return bar.AddComponent<ProgressBar>();
    }

    static GameObject Root(string a_Name)
    {
        GameObject root = Assets.Child(Level.Instance.gameObject, a_Name);
        root.SetActive(false);
        return root;
    }

    static Character Albert { get { return Level.Instance.GetCharacter(Identity.Albert); } }
    static Character Baxter { get { return Level.Instance.GetCharacter(Identity.Baxter); } }

    [Fact]
    public void TheEvaThrustsOnItsOxygenAndItsArmBreaksARock()
    {
        using (DataFolder data = new DataFolder())
        {
            Play.StartCoop("Ship");
            GameObject rocks = Assets.Child(Level.Instance.gameObject, "Rocks");
            GameObject rock = Assets.Child(rocks, "RockBig_BYNAME");
            rock.transform.position = new Vector3(1f, 0f, 0f);
            rock.layer = LayerMask.NameToLayer("Mining");
            rock.AddComponent<CircleCollider2D>().radius = 0.3f;
            rock.AddComponent<Recorder>();

            // Albert steers and thrusts, Baxter works the arm.
            GameObject root = Root("EVA");
            root.AddComponent<Rigidbody2D>();
            VehicleEVA eva = root.AddComponent<VehicleEVA>();
            eva.m_Seats.Add(new VehicleSeat() { m_Identity = Identity.Albert, m_Transform = Assets.Child(root, "Pilot").transform });
            eva.m_Seats.Add(new VehicleSeat() { m_Identity = Identity.Baxter, m_ControlsMovement = false, m_ControlsRotation = false, m_Transform = Assets.Child(root, "Miner").transform });
            eva.m_MoveEffect = Assets.Child(root, "Thrust");
            eva.m_FuelIndicator = Bar(root, "Fuel");
            eva.m_TimeRemaining = Bar(root, "Oxygen");
            eva.m_TotalSeconds = 60f;
            eva.m_AirEscape = ScriptableObject.CreateInstance<SoundProperties>();
            eva.m_Pincers = Assets.Child(root, "Pincers").AddComponent<Animator>();
            eva.m_ArmTarget = Assets.Child(root, "ArmTarget").transform;
            eva.m_Pickup = Assets.Child(eva.m_ArmTarget.gameObject, "Pickup").AddComponent<CircleCollider2D>();
            eva.m_Pickup.radius = 0.2f;
            eva.m_RockParent = rocks.transform;
            eva.m_DetritusPrefab = Engine.CreatePrefab("Detritus");
            eva.m_MediumPrefab = Engine.CreatePrefab("Medium");
            eva.m_CoalPrefab = Engine.CreatePrefab("Coal");
            root.SetActive(true);
            Engine.Frame();
            Albert.AddBehaviour("VehicleBehaviour", root);
            Baxter.AddBehaviour("MiningArmBehaviour", root);
            Engine.Frame();

            // A second of thrust burns a fifth of the tank; the bars draw at their values.
            Input.SetKey(KeyCode.Space, true);
            Engine.Seconds(1f);
            Assert.True(eva.m_MoveEffect.activeSelf);
            Play.Hold(0f, KeyCode.Space);
            Assert.Equal(4f, eva.FuelRemaining, 2);
            Assert.Equal(1.6f, eva.m_FuelIndicator.transform.localScale.x, 2);
            Assert.InRange(eva.m_TimeRemaining.GetValue(), 0.95f, 0.99f);
            Assert.Equal(2f * eva.m_TimeRemaining.GetValue(), eva.m_TimeRemaining.transform.localScale.x, 3);

            // Baxter swings the arm right onto the rock and closes the pincers on it.
            Play.Hold(1f, KeyCode.RightArrow);
            Assert.Equal(new Vector3(1f, 0f, 0f), eva.m_ArmTarget.localPosition);
            Play.Hold(0f, KeyCode.Return);
            Assert.Equal(3, rocks.transform.Cast<Transform>().Count(t => t.name == "Medium(Clone)"));
            Assert.Equal(0, rocks.transform.Cast<Transform>().Count(t => t.name == "Coal(Clone)"));
            Assert.Equal(new List<string> { "Break" }, rock.GetComponent<Recorder>().m_Received);
        }
    }

    /// <summary>
    /// A co-op game on Mars with the lander 10 units above the planet's anchor, Albert on the
    /// throttle and Baxter steering, one dent to show before a hard hit explodes it; a_Ground is
    /// the planet it touches.
    /// </summary>
    static VehicleLanding BoardLander(out Collider2D a_Ground)
    {
        Play.StartCoop("Mars");
        GameObject root = Root("Lander");
        root.AddComponent<Rigidbody2D>();
        VehicleLanding lander = root.AddComponent<VehicleLanding>();
        lander.m_Seats.Add(new VehicleSeat() { m_Identity = Identity.Albert, m_ControlsRotation = false, m_Transform = root.transform });
        lander.m_Seats.Add(new VehicleSeat() { m_Identity = Identity.Baxter, m_ControlsMovement = false, m_Transform = root.transform });
        lander.m_MoveEffect = Assets.Child(root, "Thrust");
        lander.m_FuelIndicator = Bar(root, "Fuel");
        lander.m_FuelWarning = Assets.Child(root, "FuelWarning");
        lander.m_DamageOnVelocity = true;
        lander.m_VelocityIndicatorScale = 0.25f;
        lander.m_VelocityIndicator = Bar(root, "Speed");
        lander.m_VelocityWarning = Assets.Child(root, "SpeedWarning");
        lander.m_HitVisuals.Add(Assets.Child(root, "Dent"));
        lander.m_HitVisuals[0].SetActive(false);
        lander.m_HitSound = ScriptableObject.CreateInstance<SoundProperties>();
        lander.m_AltitudeText = Assets.Child(root, "Altitude").AddComponent<TextMesh>();
        lander.m_AltitudeMi = 100f;
        root.AddComponent<Recorder>();

        GameObject planet = Engine.CreatePrefab("Mars");
        planet.AddComponent<BoxCollider2D>().size = new Vector2(20f, 1f);
        GameObject mars = Root("Mars");
        lander.m_Mars = mars.AddComponent<Mars>();
        lander.m_Mars.m_CopyHorizontal = root.transform;
        lander.m_Mars.m_MarsPrefab = planet;
        lander.m_Mars.m_MarsTransform = Assets.Child(mars, "Anchor").transform;
        lander.m_Mars.m_MarsTransform.localPosition = new Vector3(0f, -10f, 0f);
        root.SetActive(true);
        mars.SetActive(true);
        Engine.Frame();
        a_Ground = mars.GetComponentInChildren<Collider2D>();
        Albert.AddBehaviour("VehicleBehaviour", root);
        Baxter.AddBehaviour("VehicleBehaviour", root);
        Engine.Frame();
        return lander;
    }

    /// <summary>
    /// a_Lander rests on a_Ground for a_Seconds, as the physics engine reports the contact.
    /// </summary>
    static List<string> Rest(VehicleLanding a_Lander, Collider2D a_Ground, float a_Seconds)
    {
        for (float t = 0f; t < a_Seconds; t += Engine.FrameTime)
        {
            Engine.Send(a_Lander.gameObject, "OnCollisionStay2D", new Collision2D() { collider = a_Ground });
            Engine.Frame();
        }
        return a_Lander.GetComponent<Recorder>().m_Received;
    }

    [Fact]
    public void TheLanderBurnsItsFuelAndSettlesOnMarsOnlyWhenSlow()
    {
        using (DataFolder data = new DataFolder())
        {
            VehicleLanding lander = BoardLander(out Collider2D ground);
            Assert.Equal("100 mi.", lander.m_AltitudeText.text);

            // A second of thrust burns a fifth of the tank; past five the engine stops.
            Input.SetKey(KeyCode.Space, true);
            Engine.Seconds(1f);
            Assert.True(lander.m_MoveEffect.activeSelf);
            Assert.Equal(1.6f, lander.m_FuelIndicator.transform.localScale.x, 2);
            Engine.Seconds(4.5f);
            Assert.False(lander.m_MoveEffect.activeSelf);
            Assert.True(lander.m_FuelWarning.activeSelf);
            Play.Hold(0f, KeyCode.Space);

            // Falling at 3 fills three quarters of the speed bar and warns; a hit then dents it
            // and resting at that speed never settles.
            Rigidbody2D body = lander.GetComponent<Rigidbody2D>();
            body.velocity = new Vector2(0f, -3f);
            Engine.Frame();
            Assert.Equal(1.5f, lander.m_VelocityIndicator.transform.localScale.x, 3);
            Assert.True(lander.m_VelocityWarning.activeSelf);
            Engine.Send(lander.gameObject, "OnCollisionEnter2D", new Collision2D() { collider = ground });
            Assert.True(lander.m_HitVisuals[0].activeSelf);
            Assert.Empty(Rest(lander, ground, 4f));

            body.velocity = new Vector2(0f, -0.05f);
            Assert.Empty(Rest(lander, ground, 2.9f));
            Assert.Equal(new List<string> { "Settle" }, Rest(lander, ground, 0.2f));
            Assert.False(lander.m_VelocityWarning.activeSelf);
        }
    }

    [Fact]
    public void TheLanderExplodesComingToRestTilted()
    {
        using (DataFolder data = new DataFolder())
        {
            VehicleLanding lander = BoardLander(out Collider2D ground);
            lander.transform.rotation = Quaternion.Euler(0f, 0f, 30f);
            Assert.Equal(new List<string> { "Explode" }, Rest(lander, ground, 0.1f));
        }
    }

    [Fact]
    public void TwoPlayersPumpingTheWinchHoistTheCageToTheTop()
    {
        using (DataFolder data = new DataFolder())
        {
            Play.StartCoop("Ship");
            GameObject root = Root("Cage");
            Cage cage = root.AddComponent<Cage>();
            foreach (Identity identity in new Identity[] { Identity.Albert, Identity.Baxter })
            {
                CageGrip grip = new CageGrip() { m_Identity = identity, m_Open = Assets.Child(root, "Open"), m_Closed = Assets.Child(root, "Closed") };
                grip.m_Closed.SetActive(false);
                cage.m_CageGrips.Add(grip);
            }
            Recorder top = root.AddComponent<Recorder>();
            root.SetActive(true);
            Engine.Frame();
            Albert.AddBehaviour("WinchBehaviour", root);
            Baxter.AddBehaviour("WinchBehaviour", root);

            // A push as much sideways as up, without a grip, leaves the handle in the middle.
            Play.Hold(1f, KeyCode.W, KeyCode.D);

            // One haul from the middle lifts only as far as the handle travels; so each in turn
            // grips and hauls his handle down while the other pushes his back up.
            Play.Hold(1f, KeyCode.Space, KeyCode.S);
            Assert.Equal(45f * 0.005f, cage.transform.position.y, 3);
            for (int i = 0; i < 4; i++)
            {
                Play.Hold(0.5f, KeyCode.Space, KeyCode.S, KeyCode.UpArrow);
                Play.Hold(0.5f, KeyCode.Return, KeyCode.DownArrow, KeyCode.W);
            }
            Assert.Equal(2f, cage.transform.position.y, 3);
            Assert.Contains("ReachedTop", top.m_Received);

            // Let go, and the cage drops back.
            Engine.Seconds(4f);
            Assert.Equal(0f, cage.transform.position.y, 3);
        }
    }
}
