using UnityEngine;
using UnityEngine.SceneManagement;

public static class MySceneLoader
{
    public static void LoadLevel(string scene)
    {
        Time.timeScale = 1f;//every scene starts in normal time, as LoadingDelay and Waiting also make sure
        SceneManager.LoadScene(scene);
    }

    public static void LoadLevelDirectly(string scene)
    {
        LoadLevel(scene);
    }

    public static void Reload()
    {
        LoadLevel(SceneManager.GetActiveScene().name);
    }
}
