using UnityEngine;

public class CopyObjectTransformAction : ObjectAction
{
    public Transform m_CopyToObject;
    public Transform m_CopyFromObject;

    public bool m_Position = true;
    public bool m_Rotation = true;

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Acts only on the first test object: with m_CopyToObject set it copies that object's pose
    /// onto m_CopyToObject.
    /// </summary>
    protected override void OnObjectsAction()
    {
        if (m_TestObjects.Count > 0)
        {
            if (m_CopyToObject != null)
            {
                if (m_Position)
                    m_CopyToObject.position = Helpers.First(m_TestObjects).transform.position;

                if (m_Rotation)
                    m_CopyToObject.rotation = Helpers.First(m_TestObjects).transform.rotation;
            }

            // With m_CopyFromObject set, the first object takes its pose after any copy onto
            // m_CopyToObject.
            if (m_CopyFromObject != null)
            {
                if (m_Position)
                    Helpers.First(m_TestObjects).transform.position = m_CopyFromObject.transform.position;

                if (m_Rotation)
                    Helpers.First(m_TestObjects).transform.rotation = m_CopyFromObject.transform.rotation;
            }
        }
    }
}
