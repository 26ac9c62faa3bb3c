// Stand-in for the Unity engine (UnityEngine): Rigidbody2D and its enums (RigidbodyType2D, RigidbodyConstraints2D, CollisionDetectionMode2D, ForceMode2D). Holds velocities and forces and simulates nothing.
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public enum CollisionDetectionMode2D
    {
        None = 0,
        Discrete = 0,
        Continuous = 1
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public class Rigidbody2D : Component
    {
        private float m_Mass = 1f;
        private float m_Inertia = -1f;

        /// <summary>Force and torque gathered since the last physics step.</summary>
        internal Vector2 m_Force;
        internal float m_Torque;

        public Vector2 velocity { get; set; }

        /// <summary>Degrees per second.</summary>
        public float angularVelocity { get; set; }

        public float drag { get; set; }
        public float gravityScale { get; set; } = 1f;
        public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;
        public RigidbodyConstraints2D constraints { get; set; }
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }
        public bool simulated { get; set; } = true;
        public Vector2 centerOfMass { get; set; }

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = Math.Max(0.0001f, value); }
        }

        /// <summary>Rotational inertia: set, or that of a unit square of this mass.</summary>
        public float inertia
        {
            get { return m_Inertia > 0f ? m_Inertia : m_Mass / 6f; }
            set { m_Inertia = value; }
        }

        /// <summary>The body's position: the transform's x, y.</summary>
        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public Vector2 worldCenterOfMass
        {
            get { return transform.TransformPoint(centerOfMass); }
        }

        private void SetAngle(float a_Angle)
        {
            Vector3 euler = transform.eulerAngles;
            transform.rotation = Quaternion.Euler(euler.x, euler.y, a_Angle);
        }

        public void AddForce(Vector2 force)
        {
            AddForce(force, ForceMode2D.Force);
        }

        /// <summary>Force is applied over the next physics step; an impulse changes the velocity at once.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force / m_Mass;
            }
            else
            {
                m_Force += force;
            }
        }

        /// <summary>A force at a world point: the force plus the torque it makes about the centre of mass.</summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            AddForce(force, mode);
            Vector2 arm = position - worldCenterOfMass;
            float torque = arm.x * force.y - arm.y * force.x;
            AddTorque(torque * Mathf.Rad2Deg, mode);
        }

        /// <summary>Torque (in the engine's degree units) over the next step; an impulse changes angularVelocity at once.</summary>
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            if (mode == ForceMode2D.Impulse)
            {
                angularVelocity += torque / inertia;
            }
            else
            {
                m_Torque += torque;
            }
        }

        /// <summary>Moves the body (and its transform) to the position at once.</summary>
        public void MovePosition(Vector2 position)
        {
            this.position = position;
        }

        /// <summary>Turns the body (and its transform) to the angle in degrees at once.</summary>
        public void MoveRotation(float angle)
        {
            SetAngle(angle);
        }
    }
}
