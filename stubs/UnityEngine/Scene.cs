// Stand-in for Unity's engine: scene loading (the project's start builds each scene in sceneLoaded).
using UnityEngine.Events;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode { Single }

public struct Scene
{
    internal Scene(int buildIndex) { this.buildIndex = buildIndex; }

    public int buildIndex { get; }
}

public static class SceneManager
{
    static int active;
    static int pending = -1;

    public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

    // Done at the end of the frame.
    public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

    public static Scene GetActiveScene() => new Scene(active);

    internal static void LoadPending()
    {
        if (pending < 0)
            return;
        int index = pending;
        pending = -1;
        Load(index);
    }

    // Destroys every root not kept by DontDestroyOnLoad, then raises sceneLoaded.
    internal static void Load(int index)
    {
        foreach (GameObject go in Engine.objects.ToArray())
            if (go.transform.parent is null && !go.kept)
                Engine.DestroyNow(go);
        active = index;
        sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
    }
}
