// Stand-in for the Unity engine (UnityEngine): Rigidbody2D and its enums (RigidbodyType2D, RigidbodyConstraints2D, CollisionDetectionMode2D, RigidbodyInterpolation2D, ForceMode2D). Holds velocities and forces; Physics2D.Simulate integrates them (no collisions).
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

    public enum RigidbodyInterpolation2D
    {
        None = 0,
        Interpolate = 1,
        Extrapolate = 2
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
        private bool m_Sleeping;

        /// <summary>Force and torque gathered since the last physics step.</summary>
        internal Vector2 m_Force;
        internal float m_Torque;

        public Vector2 velocity { get; set; }

        /// <summary>Degrees per second.</summary>
        public float angularVelocity { get; set; }

        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float gravityScale { get; set; } = 1f;
        public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;
        public RigidbodyConstraints2D constraints { get; set; }
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }
        public RigidbodyInterpolation2D interpolation { get; set; }
        public bool simulated { get; set; } = true;
        public bool useAutoMass { get; set; }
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

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
            set
            {
                constraints = value
                    ? constraints | RigidbodyConstraints2D.FreezeRotation
                    : constraints & ~RigidbodyConstraints2D.FreezeRotation;
            }
        }

        /// <summary>The body's position: the transform's x, y.</summary>
        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        /// <summary>The body's angle in degrees: the transform's rotation about z.</summary>
        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { SetAngle(value); }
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
            m_Sleeping = false;
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force / m_Mass;
            }
            else
            {
                m_Force += force;
            }
        }

        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode = ForceMode2D.Force)
        {
            AddForce(transform.TransformDirection(relativeForce), mode);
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
            m_Sleeping = false;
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

        public void Sleep() { m_Sleeping = true; }
        public void WakeUp() { m_Sleeping = false; }
        public bool IsSleeping() { return m_Sleeping; }
        public bool IsAwake() { return !m_Sleeping; }

        public Vector2 GetPoint(Vector2 point)
        {
            return transform.InverseTransformPoint(point);
        }

        public Vector2 GetRelativePoint(Vector2 relativePoint)
        {
            return transform.TransformPoint(relativePoint);
        }

        public Vector2 GetPointVelocity(Vector2 point)
        {
            Vector2 arm = point - worldCenterOfMass;
            float omega = angularVelocity * Mathf.Deg2Rad;
            return velocity + new Vector2(-omega * arm.y, omega * arm.x);
        }

        /// <summary>One step of plain integration: gravity, forces and drag into velocity, velocity into the transform.</summary>
        internal void Step(float a_DeltaTime, Vector2 a_Gravity)
        {
            if (!simulated || bodyType == RigidbodyType2D.Static || a_DeltaTime <= 0f)
            {
                m_Force = Vector2.zero;
                m_Torque = 0f;
                return;
            }
            if (bodyType == RigidbodyType2D.Dynamic && !m_Sleeping)
            {
                foreach (ConstantForce2D constant in GetComponents<ConstantForce2D>())
                {
                    if (constant.enabled)
                    {
                        m_Force += constant.force + (Vector2)transform.TransformDirection(constant.relativeForce);
                        m_Torque += constant.torque;
                    }
                }
                Vector2 v = velocity + (a_Gravity * gravityScale + m_Force / m_Mass) * a_DeltaTime;
                v *= 1f / (1f + a_DeltaTime * drag);
                float w = angularVelocity + m_Torque / inertia * a_DeltaTime;
                w *= 1f / (1f + a_DeltaTime * angularDrag);
                velocity = v;
                angularVelocity = w;
            }
            m_Force = Vector2.zero;
            m_Torque = 0f;
            if (m_Sleeping)
            {
                return;
            }
            Vector2 move = velocity * a_DeltaTime;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
            {
                move.x = 0f;
                velocity = new Vector2(0f, velocity.y);
            }
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
            {
                move.y = 0f;
                velocity = new Vector2(velocity.x, 0f);
            }
            if (move.x != 0f || move.y != 0f)
            {
                position += move;
            }
            if ((constraints & RigidbodyConstraints2D.FreezeRotation) != 0)
            {
                angularVelocity = 0f;
            }
            else if (angularVelocity != 0f)
            {
                SetAngle(rotation + angularVelocity * a_DeltaTime);
            }
        }
    }
}
