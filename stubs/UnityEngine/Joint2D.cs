// Stand-in for the Unity engine (UnityEngine): 2D joints (Joint2D, AnchoredJoint2D, DistanceJoint2D) and ConstantForce2D. They hold their settings and constrain nothing.
using System;

namespace UnityEngine
{
    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
    }

    public class AnchoredJoint2D : Joint2D
    {
        /// <summary>Anchor in the connected body's local space (world space without a connected body).</summary>
        public Vector2 connectedAnchor { get; set; }
    }

    public class DistanceJoint2D : AnchoredJoint2D
    {
        public float distance { get; set; } = 1f;
    }

    /// <summary>A force (world space) and a relative force (the object's space) added to the body every physics step.</summary>
    public class ConstantForce2D : Behaviour
    {
        public Vector2 relativeForce { get; set; }
    }
}
