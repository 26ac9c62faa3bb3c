/*
 * Passes the other object to OnTrigger on 2D trigger enter, exit or stay, and accepts only
 * m_Collider when one is set. After a stay test succeeds, stay tests pause until the next enter,
 * exit, enable or disable.
 */
using UnityEngine;

[RequireComponent( typeof( Collider2D ) )]
public class TriggerMonitor : PhysicsMonitor
{
    /// <summary>
    /// This flag gates only the stay tests; enter and exit events always run.
    /// </summary>
    bool m_TestStay = true;
    
    void OnEnable()
    {
        m_TestStay = true;
    }
    void OnDisable()
    {
        m_TestStay = true;
    }
    
	void OnTriggerStay2D( Collider2D other )
	{
        if (m_OnStay && m_TestStay)
        {
            if (other == m_Collider || m_Collider == null)
            {
                // A successful stay test stops OnTrigger from being called again on every
                // following frame.
                if (OnTrigger( other.gameObject ))
                {
                    // Stop testing until re-enabled again.
                    m_TestStay = false;
                }
            }
        }
	}
	
    void OnTriggerEnter2D( Collider2D other )
    {
        // Any enter resets the gate, even one from a collider that the filter then rejects.
        m_TestStay = true;
        
        if (other == m_Collider || m_Collider == null)
        {
            if (m_SendOn == EnterExit.Enter || m_SendOn == EnterExit.Both)
            {
                OnTrigger( other.gameObject );
            }
        }
    }

    void OnTriggerExit2D( Collider2D other )
    {
        m_TestStay = true;

        if (other == m_Collider || m_Collider == null)
        {
            if (m_SendOn == EnterExit.Exit || m_SendOn == EnterExit.Both)
            {
                OnTrigger( other.gameObject );
            }
        }
    }
}
