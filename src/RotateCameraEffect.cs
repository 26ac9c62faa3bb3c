/*
 * Rocks the camera angle back and forth on a sine wave and turns 2D and 3D gravity to match. While
 * fading, the swing is scaled by fade progress.
 */
using UnityEngine;

public class RotateCameraEffect : DireEffect
{
	public float m_Period = 20f;
	public float m_MaximumAngle = 20f;

    private float m_Elapsed;

    private float m_GravityMagnitude;

    protected override void Awake()
    {
        // Gravity strength is captured before base Awake, because disabling there already runs the
        // gravity update and needs this magnitude.
        m_GravityMagnitude = Physics2D.gravity.magnitude;
        base.Awake();
    }

    protected override void UpdateRun()
    {
        this.UpdateWithLerp();
    }

    protected override void UpdateInOut(float a_T, bool a_In)
    {
        this.UpdateWithLerp(a_T);
    }

    void UpdateWithLerp(float a_Lerp = 1f)
    {
        m_Elapsed += GameTime.delta / m_Period;
        // With the default 20-second period, the angle reaches its full 20 degrees after 5 seconds
        // and returns to 0 after 10.
        float angle = Mathf.Sin(m_Elapsed * Mathf.PI * 2f) * m_MaximumAngle * a_Lerp;
        MonoSingleton<CameraController>.Instance.OffsetAngle = angle;
        Physics2D.gravity = -Helpers.Vector2FromAngle(angle) * m_GravityMagnitude;
        Physics.gravity = Physics2D.gravity;
    }
}
