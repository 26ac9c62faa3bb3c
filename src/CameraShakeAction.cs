/*
 * When fired, shakes the camera for a set duration with a fixed number of random offsets. Each
 * offset is scaled by the eased fraction of shakes still remaining.
 */
using UnityEngine;

public class CameraShakeAction : SingleAction
{
    public float m_Magnitude = 1f;

    public float m_Duration = 1f;
    public int m_Shakes = 10;

    public TweenType m_Easing = TweenType.easeOutQuad;

    int m_ShakeCount;
    float m_ShakeTime;

    CameraController m_Controller;

    protected override void Start()
    {
        m_Controller = MonoSingleton<CameraController>.Instance;
        if (m_Controller == null)
        {
            Debug.LogWarning("CameraShake has no controller.");
        }

        base.Start();
    }

    protected override void Update()
    {
        base.Update();

        if (m_Controller && m_ShakeCount > 0)
        {
            m_ShakeTime += GameTime.delta;

            // Each shake lasts duration divided by count; with the defaults of 1 second and 10
            // shakes, a new offset comes every 0.1 seconds.
            if (m_ShakeTime > m_Duration / m_Shakes)
            {
                // Progress is remaining over total, so with 10 shakes the first uses 10/10 of the
                // eased curve and the last 1/10.
                float delta = LeanTween.tween(0f, 1f, (float)m_ShakeCount / m_Shakes, m_Easing) * m_Magnitude;
                m_Controller.Shake = Helpers.RandomOnUnitCircle3d() * delta;
                m_ShakeTime = 0f;
                m_ShakeCount -= 1;

                // After the last shake the offset is reset to zero, so the camera does not stay
                // displaced.
                if (m_ShakeCount == 0) m_Controller.Shake = Vector3.zero;
            }
        }
    }

    public override void OnAction()
    {
        base.OnAction();

        m_ShakeCount = m_Shakes;
    }
}
