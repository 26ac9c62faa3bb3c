/*
 * Times the attack and defend hints of the kraken fight. OnAction fills both hint texts from the
 * fighting character's controller and starts the attack-hint coroutine. After a delay it shows the
 * attack hint until CountAttack has been called three times, then after another delay shows one
 * maw's hint unless the defend phase has begun. A maw hit calls StartDefendHint, which hides all
 * maw hints and starts a defend-hint coroutine that runs the same way against CountDefend.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class KrakenHints : SingleAction {
    [SerializeField]
    float m_AttackHintTime;
    [SerializeField]
    float m_MawHintTime;
    [SerializeField, Header("Time after first attack on kraken")]
    float m_DefendHintTime;
    [SerializeField]
    GameObject m_AttackHint;
    [SerializeField]
    GameObject m_DefendHint;
    [SerializeField]
    TextMesh m_AttackText;
    [SerializeField]
    TextMesh m_DefendText;
    [SerializeField]
    bool m_Debug;
    int m_AttackCount;
    int m_DefendCount;
    bool m_WaitingForDefendHint;

    /// <summary>
    /// Looked up on every access: the controller of the first character with a
    /// KrakenFightBehaviour.
    /// </summary>
    IController Controller { get {
        return MonoSingleton<Level>.Instance.GetCharacters(Identity.All).FirstOrDefault(c => c.HasBehaviour("KrakenFightBehaviour")).Controller;
    } }

    public override void OnAction() {
        if (m_Debug) {
            Debug.Log("Starting timer for kraken attack hint.");
        }
        m_DefendText.text = Controller.PointerHintPrimary;
        m_AttackText.text = Controller.PointerHintPrimary;

        base.OnAction();
        StartCoroutine(ShowAttackHint());
    }

    public void StartDefendHint() {
        // The flag lets only the first call start the defend coroutine; later calls just hide maw
        // hints again.
        if (!m_WaitingForDefendHint) {
            if (m_Debug) {
                Debug.Log("Starting timer for kraken defend hint.");
            }
            StartCoroutine(ShowDefendHint());
        }
        m_WaitingForDefendHint = true;

        FindObjectsOfType<Maw>().ToList().ForEach(m => m.HideAttackHint());
    }

    IEnumerator ShowAttackHint() {
        yield return new WaitForSeconds(m_AttackHintTime);
        
        // Fewer than three counted attacks; if three already happened, the hint is never shown but
        // the hide message below is still sent.
        if (m_AttackCount <= 2) {
            var controller = Controller;
            if (m_Debug) {
                Debug.Log("Showing kraken attack hint for " + controller.name);
            }
            m_AttackHint.SetActiveT(true);
            DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.HINT, HintCategory.SHOW, HintShowCategory.ATTACK), controller.name);
        }
        
        // Polls once per frame until the third attack is counted.
        while (m_AttackCount <= 2) {
            yield return new WaitForEndOfFrame();
        }

        m_AttackHint.SetActiveT(false);
        DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.HINT, HintCategory.HIDE, HintShowCategory.ATTACK), string.Empty);
        yield return new WaitForSeconds(m_MawHintTime);

        var maw = FindObjectOfType<Maw>();
        // The maw hint is skipped once the defend phase has started.
        if (maw && !m_WaitingForDefendHint) {
            maw.ShowAttackHint();
        }
    }

    IEnumerator ShowDefendHint() {
        yield return new WaitForSeconds(m_DefendHintTime);

        // Same threshold as the attack hint: shown only before the third CountDefend.
        if (m_DefendCount <= 2) {
            var controller = Controller;
            if (m_Debug) {
                Debug.Log("Showing kraken defend hint for " + controller.name);
            }
            m_DefendHint.SetActiveT(true);
            DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.HINT, HintCategory.SHOW, HintShowCategory.DEFEND), controller.name);
        }

        while (m_DefendCount <= 2) {
            yield return new WaitForEndOfFrame();
        }

        m_DefendHint.SetActiveT(false);
        DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.HINT, HintCategory.HIDE, HintShowCategory.DEFEND), string.Empty);
    }

    public void CountAttack() {
        m_AttackCount++;
    }

    public void CountDefend() {
        m_DefendCount++;
    }
}
