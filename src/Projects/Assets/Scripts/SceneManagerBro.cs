using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneManagerBro
{
    private static SceneManagerBro instance;

    // Only once
    public SceneManagerBro()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public static SceneManagerBro Instance
    {
        get
        {
            if (instance == null)
                new SceneManagerBro();
            return instance;
        }
    }

    public void LoadMyLevel(string name)
    {
        SceneManager.LoadScene(name);
    }

    // Frees the camera before leaving the scene
    public void LoadLevelSafe(string name, WebCamTexture camTex)
    {
        // camTex must not be null; the camera stops before the scene is left.
        camTex.Stop();
        LoadMyLevel(name);
    }

    // prefs - the spinner's number from a menu button
    public void LoadMyLevelWithPrefs(string prefs)
    {
        // Non-numeric prefs throw here, before any load.
        AppModel.Instance.scenePrefsIndex = int.Parse(prefs);
        LoadMyLevel("game");
    }
}
