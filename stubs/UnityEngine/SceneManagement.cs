// Stand-in for the Unity engine: the active scene and scene loading, done by the frame loop.

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public int buildIndex { get; internal set; }
}

// Both loads happen at the end of the frame; an index outside the build list keeps the scene.
public static class SceneManager
{
    public static Scene GetActiveScene() => new Scene { buildIndex = Engine.scene_index };
    public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
    public static void LoadSceneAsync(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
}
