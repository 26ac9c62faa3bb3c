/*
 * Detaches m_Target from a rope by destroying its DistanceJoint2D and removing its transform from
 * the PhysicsRope and TransformSpline lists on it or its parents.
 */
using UnityEngine;

public class DetatchFromRopeAction : SingleAction
{
    public GameObject m_Target;

    public override void OnAction()
    {
        if (m_Target == null)
            return;

        DistanceJoint2D joint = m_Target.GetComponent<DistanceJoint2D>();
        // Destroy is deferred until the end of the frame, so the joint still exists for the rest
        // of this call.
        if (joint)
            Destroy(joint);

        PhysicsRope physicsRope = m_Target.GetComponentInParent<PhysicsRope>();
        if (physicsRope)
            physicsRope.m_Transforms.Remove(m_Target.transform);

        TransformSpline transformSpline = m_Target.GetComponentInParent<TransformSpline>();
        if (transformSpline)
            transformSpline.m_Transforms.Remove(m_Target.transform);
    }
}
