/*
 * Keeps this object at the position of the Useable given to SetFromUseable and follows it every
 * frame. OnEnable runs the same update, so the object jumps there as soon as it is enabled.
 */
using UnityEngine;

public class Description : MonoBehaviour {
    
    public float m_HoverTime = 0.1f;
    
    private Useable m_Useable;
    
    void Start () {
        
    }
    
    public void SetFromUseable(Useable a_Useable) {       
        m_Useable = a_Useable;
    }
    
    void Update() {
        if (m_Useable == null) {
            return;
        }
        transform.position = m_Useable.transform.position;
    }
    
    private void OnEnable() {
        Update();
    }
}
