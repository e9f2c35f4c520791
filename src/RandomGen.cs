using UnityEngine;

public class RandomGen
{
    /// <summary>
    /// A non-zero seed reseeds Unity's global generator, so every later draw follows from it; zero
    /// leaves the current state alone.
    /// </summary>
    public static int CreateSplitSeed(int seed)
    {
        if (seed != 0)
            UnityEngine.Random.InitState(seed);

        return CreateSplitSeed();
    }

    /// <summary>
    /// Draws a new seed from the global generator, which advances its state.
    /// </summary>
    public static int CreateSplitSeed()
    {
        // The int overload excludes max, so int.MaxValue itself is never returned.
        return UnityEngine.Random.Range(int.MinValue, int.MaxValue);
    }

    /// <summary>
    /// Random point inside a circle with radius 1 (Read Only).
    /// </summary>
    public static Vector2 insideUnitCircle => UnityEngine.Random.insideUnitCircle;

    /// <summary>
    /// Random point inside a sphere with radius 1 (Read Only).
    /// </summary>
    public static Vector3 insideUnitSphere => UnityEngine.Random.insideUnitSphere;

    /// <summary>
    /// Random point on the surface of a sphere with radius 1 (Read Only).
    /// </summary>
    public static Vector3 onUnitSphere => UnityEngine.Random.onUnitSphere;

    /// <summary>
    /// Returns a random rotation (Read Only).
    /// </summary>
    public static Quaternion rotation => UnityEngine.Random.rotation;

    public static Quaternion rotationUniform => UnityEngine.Random.rotationUniform;

    /// <summary>
    /// Reading and writing this saves and restores the whole global generator, so a sequence can be
    /// replayed.
    /// </summary>
    public static UnityEngine.Random.State seed
    {
        get => UnityEngine.Random.state;
        set => UnityEngine.Random.state = value;
    }

    /// <summary>
    /// Random point in a 0...1 range.
    /// </summary>
    public static float value => UnityEngine.Random.value;

    /// <summary>
    /// The range is between min and max and won't be included (RoR).
    /// </summary>
    public static int Range(int min, int max) => UnityEngine.Random.Range(min, max);

    /// <summary>
    /// The range is between min and max (RoR).
    /// </summary>
    public static float Range(float min, float max) => UnityEngine.Random.Range(min, max);
}
