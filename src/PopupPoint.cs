/*
 * Anchors a popup. Create instantiates the interface's popup prefab here, parents it, sets its
 * icon and picks its type from the Useable, then leaves it hidden. UpdateState then shows or hides
 * it. In AUTO mode the popup is shown only while the Useable has hovering characters, and their
 * identities are passed to the popup.
 */
using System;
using UnityEngine;

public class PopupPoint : MonoBehaviour {
    public Sprite m_Icon;

    private Popup m_Popup;
    private Useable m_Useable;
    
    public Useable Useable {
        get {
            return m_Useable;
        }
    }

    public Popup Popup {
        get {
            return m_Popup;
        }
    }

	public void Create( Useable a_Useable) {
        Popup popup = (Popup)Instantiate(SceneSingleton<Interface>.Instance.m_PopupPrefab,transform.position,Quaternion.identity);
        popup.m_PopupPoint = this;
        popup.transform.parent = transform;
        popup.Icon = m_Icon;
        m_Popup = popup;
        m_Useable = a_Useable;

        if (Useable) {
            // Priority order: requiring both identities gives TWOPLAYER, then talk-only gives
            // SPEECH, then providing anything gives OBJECT. A Useable matching more than one of
            // these takes the earliest.
            if (Useable.m_RequireIdentity == Identity.All) {
                popup.Type = PopupType.TWOPLAYER;
            }
            else if (Useable.m_TalkOnly) {
                popup.Type = PopupType.SPEECH;
            }
            else if (Useable.m_Provides.Count > 0) {
                popup.Type = PopupType.OBJECT;
            }
            else {
                popup.Type = PopupType.DEFAULT;
            }
        } else {
            popup.Type = PopupType.DEFAULT;
        }

        // The direct SetActive(false) makes the popup inactive immediately, whatever
        // Helpers.SetActiveT does.
        Helpers.SetActiveT(Popup.gameObject, false);
        Popup.gameObject.SetActive(false);
    }

	public void UpdateState( PopupState a_State = PopupState.AUTO)
    {
		// Before Create there is no popup, and every state is ignored.
		if (!Popup) {
			return;
		}
		// HIDE, or AUTO with no Useable, hides the popup and disables its speech collider.
		if (a_State == PopupState.HIDE || (a_State == PopupState.AUTO && !m_Useable)) {
			Helpers.SetActiveT(Popup.gameObject, false);
			ShowCollider(false);
			return;
		}
		if ( a_State == PopupState.SHOW ) {
			Helpers.SetActiveT(Popup.gameObject, true);
			ShowCollider(true);
			return;
		}

		// AUTO with a Useable shows the popup only while something hovers, and leaves the speech
		// collider as it was.
		Helpers.SetActiveT(Popup.gameObject, m_Useable.Hover.Count > 0);
		Popup.SetHover(m_Useable.Hover.ConvertAll(c => c.m_Identity));
    }

    public void ShowCollider(bool a_Show) {
        Popup.m_SpeechCollider.enabled = a_Show;
    }

    private void OnDrawGizmos() {
        Gizmos.color = Color.cyan;
        Gizmos.DrawSphere(transform.position,0.03f);
    }
}
