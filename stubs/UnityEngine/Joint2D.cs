// Stand-in for the Unity engine (UnityEngine): 2D joints (Joint2D, AnchoredJoint2D, DistanceJoint2D, HingeJoint2D, SpringJoint2D) and ConstantForce2D. Joints hold their settings and constrain nothing; ConstantForce2D is applied by Physics2D.Simulate.
using System;

namespace UnityEngine
{
    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
        public bool enableCollision { get; set; }
        public float breakForce { get; set; } = float.PositiveInfinity;
        public float breakTorque { get; set; } = float.PositiveInfinity;

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponent<Rigidbody2D>(); }
        }

        public Vector2 reactionForce { get { return Vector2.zero; } }
        public float reactionTorque { get { return 0f; } }
    }

    public class AnchoredJoint2D : Joint2D
    {
        /// <summary>Anchor in this body's local space.</summary>
        public Vector2 anchor { get; set; }

        /// <summary>Anchor in the connected body's local space (world space without a connected body).</summary>
        public Vector2 connectedAnchor { get; set; }

        public bool autoConfigureConnectedAnchor { get; set; } = true;
    }

    public class DistanceJoint2D : AnchoredJoint2D
    {
        public float distance { get; set; } = 1f;
        public bool autoConfigureDistance { get; set; } = true;
        public bool maxDistanceOnly { get; set; }
    }

    public class SpringJoint2D : AnchoredJoint2D
    {
        public float distance { get; set; } = 1f;
        public bool autoConfigureDistance { get; set; } = true;
        public float dampingRatio { get; set; }
        public float frequency { get; set; } = 1f;
    }

    public struct JointAngleLimits2D
    {
        public float min;
        public float max;
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
        public float maxMotorTorque;
    }

    public class HingeJoint2D : AnchoredJoint2D
    {
        public bool useLimits { get; set; }
        public bool useMotor { get; set; }
        public JointAngleLimits2D limits { get; set; }
        public JointMotor2D motor { get; set; }
        public float jointAngle { get { return 0f; } }
        public float jointSpeed { get { return 0f; } }
    }

    /// <summary>A force (world space) and a relative force (the object's space) added to the body every physics step.</summary>
    public class ConstantForce2D : Behaviour
    {
        public Vector2 force { get; set; }
        public Vector2 relativeForce { get; set; }
        public float torque { get; set; }
    }
}
