// The kraken fight in the Kraken region: Baxter hauls the rope Albert floats on until Albert's
// umbrella reaches the maw, and Albert's swing kills the kraken; the kraken spits at whoever hit
// it last, and Albert's held umbrella deflects the spit.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class KrakenTests
{
    static Character Albert { get { return Level.Instance.GetCharacter(Identity.Albert); } }
    static Character Baxter { get { return Level.Instance.GetCharacter(Identity.Baxter); } }

    /// <summary>
    /// Albert taps to swing the umbrella; its animation reaches the swing frame.
    /// </summary>
    static void Swing()
    {
        Play.Hold(0f, KeyCode.Space);
        Albert.GetComponent<AnimationEventProxy>().SendAnimationEvent("OnSwordAttack");
        Engine.Frame();
    }

    /// <summary>
    /// A co-op fight: the rope hangs 3 long from Baxter's hand at (1, 0) down to Albert, and can be
    /// hauled in to 1; the kraken's one maw of a_Hitpoints has its mouth at a_Mouth. Albert holds
    /// the umbrella (a press held 0.2 s opens it, a swing lasts 0.2 s and rests 0.2 s) and floats
    /// on the rope, Baxter holds the rope.
    /// </summary>
    static Kraken Fight(Vector3 a_Mouth, int a_Hitpoints)
    {
        Play.StartCoop("Kraken");
        GameObject fight = Assets.Child(Level.Instance.gameObject, "Fight");
        fight.SetActive(false);
        GameObject teather = Assets.Child(fight, "Teather");
        teather.transform.position = new Vector3(1f, 0f, 0f);
        KrakenFightSettings settings = fight.AddComponent<KrakenFightSettings>();
        settings.m_Teather = teather.AddComponent<PhysicsRope>();
        settings.m_TeatherStart = Assets.Child(teather, "Start").transform;
        Assets.Child(teather, "Link").transform.localPosition = new Vector3(0f, -1.5f, 0f);
        settings.m_TeatherEnd = Assets.Child(teather, "End").transform;
        settings.m_TeatherEnd.localPosition = new Vector3(0f, -3f, 0f);
        settings.m_TeatherEnd.gameObject.AddComponent<ConstantForce2D>();
        settings.m_RopeDistances = new Vector2(1f, 3f);
        settings.m_UmbrellaFactorFloat = 1;
        settings.m_UmbrellaFactorDefend = 2;

        // Two spit hits take the encroach to its last value; a spit comes every two seconds.
        Kraken kraken = Assets.Child(fight, "Kraken").AddComponent<Kraken>();
        kraken.m_KrakenInterface = Resources.Load<KrakenInterface>("GameState/KrakenInterface");
        kraken.m_AttackedPrefab = Engine.CreatePrefab("Attacked");
        kraken.m_SpitPrefab = Engine.CreatePrefab("Spit").AddComponent<Spit>();
        kraken.m_SpitPrefab.m_Speed = 10f;
        kraken.m_SpitPrefab.m_HitEffectPrefab = Engine.CreatePrefab("Splash");
        kraken.m_RestTime = Vector2.one;
        kraken.m_EncroachValues.AddRange(new float[] { 0f, 0.5f, 0.9f });
        kraken.gameObject.AddComponent<Recorder>();
        // One tentacle: at rest it reaches into a box above, in menace for the kraken's target,
        // the rope's end until someone hits it.
        Tentacle tentacle = Assets.Child(kraken.gameObject, "Tentacle").AddComponent<Tentacle>();
        tentacle.m_Target = Assets.Child(tentacle.gameObject, "Target").transform;
        tentacle.m_Tip = Assets.Child(tentacle.gameObject, "Tip").transform;
        GameObject rest = Assets.Child(kraken.gameObject, "Rest");
        rest.transform.position = new Vector3(5f, 5f, 0f);
        kraken.m_RestTargets.Add(rest.AddComponent<BoxCollider2D>());
        kraken.m_Target = settings.m_TeatherEnd;
        GameObject mawObject = Assets.Child(kraken.gameObject, "Maw");
        mawObject.AddComponent<LineRenderer>();
        Maw maw = mawObject.AddComponent<Maw>();
        maw.m_Hitpoints = a_Hitpoints;
        Assets.Set(maw, "m_DisableOnDestroy", new List<GameObject>());
        Assets.Set(maw, "m_Rope", Assets.Child(mawObject, "Neck").AddComponent<PhysicsRope>());
        Assets.Set(maw, "m_CopyTransform", mawObject.AddComponent<CopyTransform>());
        Assets.Set(maw, "m_SetToDynamic", mawObject.AddComponent<Rigidbody2D>());
        Assets.Set(maw, "m_AttackHint", Assets.Child(mawObject, "AttackHint"));
        GameObject mouth = Assets.Child(mawObject, "Mouth");
        mouth.transform.position = a_Mouth;
        mouth.AddComponent<BoxCollider2D>();
        mouth.AddComponent<Hitbox>();

        // Its death hands both characters over to a cutscene (a solo option stays out).
        KrakenSuccessAction success = kraken.gameObject.AddComponent<KrakenSuccessAction>();
        success.m_OnEvent = "KrakenKilled";
        success.m_Behaviours.Add(new BehaviourOption() { m_Behaviour = "CutsceneBehaviour" });
        success.m_Behaviours.Add(new BehaviourOption() { m_CoopType = CoopType.Singleplayer, m_Behaviour = "PathBehaviour" });

        GameObject umbrellaObject = Assets.Child(fight, "Umbrella");
        Resource umbrella = umbrellaObject.AddComponent<Resource>();
        umbrella.m_Type = Resource.Type.Umbrella;
        umbrella.m_IsPrefab = false;
        umbrella.m_BehaviourName = "ActionResourceBehaviour";
        Umbrella tool = umbrellaObject.AddComponent<Umbrella>();
        tool.m_Animator = umbrellaObject.AddComponent<Animator>();
        tool.m_DetectHold = true;
        tool.m_HoldThreshold = tool.m_ActionTime = tool.m_WaitTime = 0.2f;
        fight.SetActive(true);
        Engine.Frame();

        Albert.SetResource(umbrella);
        Albert.AddBehaviour("KrakenFightBehaviour", fight);
        Baxter.AddBehaviour("KrakenPullBehaviour", fight);
        Engine.Frame();
        return kraken;
    }

    [Fact]
    public void PullingAlbertUpToTheMawLetsHisUmbrellaKillTheKraken()
    {
        using (DataFolder data = new DataFolder())
        {
            // The maw is reached only from a rope shorter than 1.5.
            Kraken kraken = Fight(new Vector3(1f, -1f, 0f), 1);
            Maw maw = kraken.GetComponentInChildren<Maw>();
            Assert.Equal(new Vector3(1f, -3f, 0f), Albert.transform.position);
            Swing();
            Assert.False(maw.IsDestroyed);

            // Baxter holds his primary: a yank, then a steady haul to the shortest rope.
            Input.SetKey(KeyCode.Return, true);
            Engine.Seconds(7f);
            Input.SetKey(KeyCode.Return, false);
            Assert.Equal(1f, Object.FindObjectOfType<KrakenFightSettings>().m_Teather.Length, 2);
            Assert.Equal(-1f, Albert.transform.position.y, 2);

            Swing();
            Assert.True(maw.IsDestroyed);
            Assert.Equal(new List<string> { "KrakenKilled" }, kraken.GetComponent<Recorder>().m_Received);
            Assert.False(Albert.HasBehaviour("KrakenFightBehaviour"));
            Assert.False(Baxter.HasBehaviour("KrakenPullBehaviour"));
            Assert.True(Albert.HasBehaviour("CutsceneBehaviour"));
            Assert.True(Baxter.HasBehaviour("CutsceneBehaviour"));
            Assert.False(Baxter.HasBehaviour("PathBehaviour"));
            Assert.True(Baxter.GetComponent<KrakenPullBehaviour>().IsRetract);
        }
    }

    [Fact]
    public void AlbertsOpenUmbrellaDeflectsTheSpitThatOtherwiseLetsTheKrakenWin()
    {
        using (DataFolder data = new DataFolder())
        {
            // A hit that leaves the maw alive makes Albert the kraken's target.
            Kraken kraken = Fight(new Vector3(1f, -3f, 0f), 2);
            Swing();
            Engine.Seconds(0.5f);
            ProgressInk encroach = kraken.m_KrakenInterface.m_Encroach;

            // As it menaces, its tentacle reaches for Albert.
            Transform reach = kraken.GetComponentInChildren<Tentacle>().m_Target;
            bool reachedAlbert = false;
            Input.SetKey(KeyCode.Space, true);
            for (int i = 0; i < 300; i++)
            {
                Engine.Frame();
                reachedAlbert |= reach.position == Albert.m_Body.transform.position;
            }
            Assert.True(reachedAlbert);
            Assert.Equal(0f, encroach.GetValue());
            Play.Hold(0f, KeyCode.Space);

            Engine.Seconds(5f);
            Assert.Equal(0.9f, encroach.GetValue());
            Assert.Equal(new List<string> { "CameraShake", "CameraShake", "KrakenWins" }, kraken.GetComponent<Recorder>().m_Received);
            Assert.Equal(0.9f, GameState.Instance.Pigment);
        }
    }
}
