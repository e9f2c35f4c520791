// Stand-in for Unity's engine: frame time at 60 frames per second, scaled and unscaled.
namespace UnityEngine;

public static class Time
{
    internal static double now, fixedNow;
    internal static bool inFixedStep;
    static float frameDelta;

    public static float timeScale = 1;
    public static float fixedDeltaTime = 0.02f;
    public static int frameCount { get; private set; }

    // Inside FixedUpdate and the physics step: the fixed step's time and length.
    public static float time => (float)(inFixedStep ? fixedNow : now);
    public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
    public static float unscaledDeltaTime => 1f / 60;

    internal static void Advance()
    {
        frameCount++;
        frameDelta = timeScale / 60;
        now += frameDelta;
    }

    // Moves fixed time one step if scaled time has reached it.
    internal static bool NextFixedStep()
    {
        if (fixedNow + fixedDeltaTime > now + 1e-6)
            return false;
        fixedNow += fixedDeltaTime;
        return true;
    }
}
