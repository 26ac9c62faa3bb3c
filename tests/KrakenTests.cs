// The kraken fight in the Kraken region: Baxter hauls the rope Albert floats on until Albert's
// umbrella reaches the maw, and Albert's swing kills the kraken.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class KrakenTests
{
    /// <summary>
    /// Albert taps to swing the umbrella; its animation reaches the swing frame.
    /// </summary>
    static void Swing(Character a_Albert)
    {
        Play.Hold(0f, KeyCode.Space);
        a_Albert.GetComponent<AnimationEventProxy>().SendAnimationEvent("OnSwordAttack");
        Engine.Frame();
    }

    [Fact]
    public void PullingAlbertUpToTheMawLetsHisUmbrellaKillTheKraken()
    {
        using (DataFolder data = new DataFolder())
        {
            Play.StartCoop("Kraken");
            Character albert = Level.Instance.GetCharacter(Identity.Albert);
            Character baxter = Level.Instance.GetCharacter(Identity.Baxter);

            // The rope hangs from Baxter's hand (1, 0) down to Albert, 1 to 3 long.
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

            // One maw, reached only from a rope shorter than 1.5.
            Kraken kraken = Assets.Child(fight, "Kraken").AddComponent<Kraken>();
            kraken.m_KrakenInterface = Resources.Load<KrakenInterface>("GameState/KrakenInterface");
            kraken.m_AttackedPrefab = Engine.CreatePrefab("Attacked");
            kraken.m_SpitPrefab = Engine.CreatePrefab("Spit").AddComponent<Spit>();
            GameObject mawObject = Assets.Child(kraken.gameObject, "Maw");
            mawObject.AddComponent<LineRenderer>();
            Maw maw = mawObject.AddComponent<Maw>();
            Assets.Set(maw, "m_DisableOnDestroy", new List<GameObject>());
            Assets.Set(maw, "m_Rope", Assets.Child(mawObject, "Neck").AddComponent<PhysicsRope>());
            Assets.Set(maw, "m_CopyTransform", mawObject.AddComponent<CopyTransform>());
            Assets.Set(maw, "m_SetToDynamic", mawObject.AddComponent<Rigidbody2D>());
            Assets.Set(maw, "m_AttackHint", Assets.Child(mawObject, "AttackHint"));
            GameObject mouth = Assets.Child(mawObject, "Mouth");
            mouth.transform.position = new Vector3(1f, -1f, 0f);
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
            umbrellaObject.AddComponent<Umbrella>();
            fight.SetActive(true);
            Engine.Frame();

            albert.SetResource(umbrella);
            albert.AddBehaviour("KrakenFightBehaviour", fight);
            baxter.AddBehaviour("KrakenPullBehaviour", fight);
            Engine.Frame();
            Assert.Equal(new Vector3(1f, -3f, 0f), albert.transform.position);

            Swing(albert);
            Assert.False(maw.IsDestroyed);

            // Baxter holds his primary: a yank, then a steady haul to the shortest rope.
            Input.SetKey(KeyCode.Return, true);
            Engine.Seconds(7f);
            Input.SetKey(KeyCode.Return, false);
            Assert.Equal(1f, settings.m_Teather.Length, 2);
            Assert.Equal(-1f, albert.transform.position.y, 2);

            Swing(albert);
            Assert.True(maw.IsDestroyed);
            Assert.False(albert.HasBehaviour("KrakenFightBehaviour"));
            Assert.False(baxter.HasBehaviour("KrakenPullBehaviour"));
            Assert.True(albert.HasBehaviour("CutsceneBehaviour"));
            Assert.True(baxter.HasBehaviour("CutsceneBehaviour"));
            Assert.False(baxter.HasBehaviour("PathBehaviour"));
            Assert.True(baxter.GetComponent<KrakenPullBehaviour>().IsRetract);
        }
    }
}
