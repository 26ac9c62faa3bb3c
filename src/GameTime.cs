/*
 * Pausable game clock: deltaTime and the static delta read zero while IsPaused, otherwise Unity's
 * frame delta; Awake requests 60 frames per second.
 */
using UnityEngine;

public class GameTime : DeepSingleton<GameTime>
{
    public bool IsPaused { get; set; }

    public float deltaTime
    {
        get
        {
            return IsPaused ? 0 : Time.deltaTime;
        }
    }

    public static float delta
    {
        get
        {
            return DeepSingleton<GameTime>.Instance.deltaTime;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        Application.targetFrameRate = 60;
    }
}
