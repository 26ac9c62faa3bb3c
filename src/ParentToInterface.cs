/*
 * At Start, moves its single child under an interface root while keeping the child's local
 * rotation and placing it at m_Offest. The root is the world interface when m_World is set,
 * otherwise the camera's interface. Afterwards the detached child follows this object's enable
 * state and is destroyed with it.
 */
using UnityEngine;

public class ParentToInterface : MonoBehaviour {
    public bool m_World = false;

    private Transform m_Child;
    public Vector2 m_Offest = Vector2.zero;

    private void Start() {
        // With zero or several children, m_Child stays null, so the enable, disable and destroy
        // handlers do nothing.
        if (transform.childCount != 1) {
            Debug.LogError("ParentToInterface does not have one parentable child!", gameObject);
            return;
        }
        DeepSingleton<ViewManager>.Instance.Resolve();
        MonoSingleton<CameraController>.Instance.Resolve();

        m_Child = transform.GetChild(0);
        // Assigning a parent keeps the world pose, so the local rotation is saved first and
        // restored after the move.
        Quaternion rotation = m_Child.localRotation;
        m_Child.parent = m_World ? SceneSingleton<Interface>.Instance.m_WorldInterface.transform : MonoSingleton<CameraController>.Instance.CameraInterface.transform;
        m_Child.localPosition = m_Offest;
        m_Child.localRotation = rotation;
    }

    private void OnEnable() {
        if (m_Child != null) {
            Helpers.SetActiveT(m_Child.gameObject, true);
        }
    }

    private void OnDisable() {
        if (m_Child != null) {
            Helpers.SetActiveT(m_Child.gameObject, false);
        }
    }

    private void OnDestroy() {
        if (m_Child != null) {
            Destroy(m_Child.gameObject);
        }
    }

}
