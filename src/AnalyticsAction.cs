/*
 * On firing, sends one design analytics event whose identifier is built from a category and
 * subcategory. The object's name, or an override, goes with it as text.
 */
using UnityEngine;

public class AnalyticsAction : SingleAction
{
    [SerializeField]
    private string m_EventCategory = string.Empty;
    [SerializeField]
    private string m_SubCategory = string.Empty;
    [Tooltip("Uses gameObject name by default.")]
    [SerializeField]
    private string m_NameOverride = string.Empty;

    public override void OnAction()
    {
        // Only an exactly empty override falls back to the game object's name; an override of
        // spaces is sent as it is.
        DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(new string[]
                                                                                     {
                                                                                         this.m_EventCategory,
                                                                                         this.m_SubCategory
                                                                                     }),
                                                            this.m_NameOverride == string.Empty ? this.gameObject.name : this.m_NameOverride);
    }
}
