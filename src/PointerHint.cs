/*
 * Tutorial hint that follows a pointer and, after 14 s and 20 s of game time, shows the current
 * controller's move and primary-button texts. Each part is dismissed by the action it describes:
 * moving more than m_MoveThreshold from the start position, or pressing primary. When both are
 * done, a GameState key per controller name is recorded and the hint destroys itself, so it is not
 * shown again. Create must run before Update, since it sets m_Pointer. Reset re-arms the hint on a
 * controller change, and a language change refreshes both texts.
 */
using System;
using UnityEngine;

public class PointerHint : MonoBehaviour
{
    public GameObject m_Visibility = null;
    public GameObject m_Movement = null;
    public GameObject m_Primary = null;
    public TextMesh m_MovementText = null;
    public TextMesh m_PrimaryText = null;
    private Pointer m_Pointer;
    private float m_TimeToMoveHint;
    private float m_TimeToPrimaryHint;
    private bool m_HasMoved = true;
    private bool m_HasPrimary = true;
    private bool m_Debug = false;
    private Vector2 m_PointerStart = Vector2.zero;
    private float m_MoveThreshold = 2f;

    /// <summary>
    /// The controller name, so dismissals are remembered per controller.
    /// </summary>
    private string Key
    {
      get
      {
        return this.m_Pointer.m_Character.Controller.name;
      }
    }

    public void Create(Pointer a_Pointer)
    {
        this.m_Pointer = a_Pointer;
        this.m_Pointer.m_Character.ControllerChanged += this.Reset;
        if (DeepSingleton<Language>.Instantiated)
            DeepSingleton<Language>.Instance.OnLanguageChanged += this.OnLanguageChanged;
        this.Reset();
    }

    private void OnDestroy()
    {
        this.m_Pointer.m_Character.ControllerChanged -= this.Reset;
        if (!DeepSingleton<Language>.Instantiated)
            return;
        DeepSingleton<Language>.Instance.OnLanguageChanged -= this.OnLanguageChanged;
    }

    private void Reset()
    {
        this.m_Movement.SetActiveT(false);
        this.m_Primary.SetActiveT(false);
        this.m_HasMoved = false;
        this.m_HasPrimary = false;
        // A stored key means this controller already dismissed both parts, so the hint is
        // destroyed at once.
        if (DeepSingleton<GameState>.Instantiated && DeepSingleton<GameState>.Instance.ActionData.Exists(a => a.Key == this.Key + "PointerHint"))
        {
            if (this.m_Debug)
                Debug.Log("Hint already dismissed for " + this.Key);
            this.BothDismissed();
        }
        else
        {
            // With the null controller, the hint is hidden without recording a key, so a later
            // real controller gets it via Reset.
            if (DeepSingleton<Controls>.Instantiated && this.m_Pointer.m_Character.Controller.name == Controls.NullControllerName)
            {
                this.m_HasMoved = true;
                this.m_HasPrimary = true;
                this.gameObject.SetActiveT(false);
            }
            else
            {
                // A controller with no move text skips the move hint.
                if (DeepSingleton<Controls>.Instantiated && this.m_Pointer.m_Character.Controller.PointerHintMove == string.Empty)
                    this.m_HasMoved = true;
                if (this.m_Debug)
                    Debug.Log("Showing hint for " + this.Key);
                this.m_TimeToMoveHint = 14f;
                this.m_TimeToPrimaryHint = 20f;
                // The distance for the move dismissal is measured from here.
                this.m_PointerStart = this.m_Pointer.transform.position;
                this.gameObject.SetActiveT(true);
            }
        }
    }

    private void Update()
    {
        this.m_Visibility.SetActiveT(this.m_Pointer && this.m_Pointer.gameObject.activeSelfT());
        // m_Visibility is set before the null check, so a destroyed pointer hides it.
        if (!this.m_Pointer || !this.m_Pointer.gameObject.activeSelfT())
            return;
        this.transform.position = this.m_Pointer.transform.position;
        if (!this.m_HasMoved)
        {
            this.m_TimeToMoveHint -= GameTime.delta;
            if (this.m_TimeToMoveHint <= 0.0f && !this.m_Movement.activeSelfT())
            {
                this.m_MovementText.text = this.m_Pointer.m_Character.Controller.PointerHintMove;
                this.m_Movement.SetActiveT(true);
                DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(new string[] { EventCategory.HINT, HintCategory.SHOW, HintShowCategory.MOVE }), this.Key);
            }
            // Moving counts even before the hint has appeared. For example, a move of 2.5 units
            // passes the threshold of 2.
            if (Vector2.Distance(this.m_PointerStart, this.m_Pointer.transform.position) > this.m_MoveThreshold)
            {
                this.m_HasMoved = true;
                this.m_Movement.SetActiveT(false);
                if (this.m_HasMoved && this.m_HasPrimary)
                    this.BothDismissed();
                DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(new string[] { EventCategory.HINT, HintCategory.HIDE, HintShowCategory.MOVE }), this.Key);
            }
        }
        if (!this.m_HasPrimary)
        {
            this.m_TimeToPrimaryHint -= GameTime.delta;
            if (this.m_TimeToPrimaryHint <= 0.0f && !this.m_Primary.activeSelfT())
            {
                this.m_PrimaryText.text = this.m_Pointer.m_Character.Controller.PointerHintPrimary;
                this.m_Primary.SetActiveT(true);
                DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(new string[] { EventCategory.HINT, HintCategory.SHOW, HintShowCategory.PRIMARY }), this.Key);
            }
            // A primary press also counts before its hint appears.
            if (this.m_Pointer.m_Character.Controller.PrimaryDown(Separation.Individual))
            {
                this.m_HasPrimary = true;
                this.m_Primary.SetActiveT(false);
                if (this.m_HasMoved && this.m_HasPrimary)
                    this.BothDismissed();
                DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(new string[] { EventCategory.HINT, HintCategory.HIDE, HintShowCategory.PRIMARY }), this.Key);
            }
        }
        // While either part is pending, the hint copies the pointer's layer so it shows alongside
        // the pointer in a micro or pause.
        if ((this.m_HasPrimary && this.m_HasMoved) || this.gameObject.layer == this.m_Pointer.gameObject.layer)
            return;
        this.gameObject.SetLayer(this.m_Pointer.gameObject.layer, true);
    }

    private void BothDismissed()
    {
        if (this.m_Debug)
            Debug.Log("Dismissed both for key " + this.Key);
        this.m_Pointer.m_Character.ControllerChanged -= this.Reset;
        // Reset only checks that the key exists, so the stored false value does not affect it.
        DeepSingleton<GameState>.Instance.SetActionDataKey(this.Key + "PointerHint", false);
        UnityEngine.Object.Destroy(this.gameObject);
    }

    private void OnLanguageChanged()
    {
        this.m_MovementText.text = this.m_Pointer.m_Character.Controller.PointerHintMove;
        this.m_PrimaryText.text = this.m_Pointer.m_Character.Controller.PointerHintPrimary;
    }
}
