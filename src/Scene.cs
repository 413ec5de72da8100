/*
 * Loads a Unity scene by name, then raises a static event so subscribers such as LevelManager
 * clear shared state; also instantiates prefabs from Resources under a parent.
 */
using UnityEngine;

/// <summary>
/// 场景
/// </summary>
public class Scene
{
    /// <summary>
    /// 场景加载完成
    /// </summary>
    public static event Data.D_Void ES_OnLoadSceneEnd;

    public static void LoadScene(string name)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(name);
        if (ES_OnLoadSceneEnd != null)
        {
            // Runs synchronously right after the load call, so each GameTest starts with
            // LevelManager's level list and current level cleared.
            ES_OnLoadSceneEnd();
        }
    }
}

/// <summary>
/// 物体
/// </summary>
public class OBJ
{
    /// <summary>
    /// 创建预制体
    /// </summary>
    public static GameObject Create(string path, Transform parent)
    {
        return Object.Instantiate(Resources.Load<GameObject>(path), parent);
    }
}
