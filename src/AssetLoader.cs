using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a game's scene next to the start scene and hands its game object (the first child of the
/// scene's Canvas) to onDownloadSuccess. The scenes are part of the build, so the bundle name only
/// names the game.
/// </summary>
public class AssetLoader : MonoBehaviour
{
    private static AssetLoader assetLoader;
    public static AssetLoader Instance
    {
        get
        {
            if (assetLoader == null)
            {
                assetLoader = FindObjectOfType<AssetLoader>();
            }
            return assetLoader;
        }
    }

    public Action<GameObject> onDownloadSuccess;

    public IEnumerator DownloadAsset(string bundleName, string sceneName)
    {
        Debug.Log("Loading " + bundleName + ": " + sceneName);

        // A copy left loaded by a teardown that did not unload it goes first, so the scene found
        // below is the new one.
        Scene oldScene = SceneManager.GetSceneByName(sceneName);

        if (oldScene.isLoaded)
        {
            AsyncOperation unload = SceneManager.UnloadSceneAsync(oldScene);

            while (!unload.isDone)
            {
                yield return null;
            }
        }

        AsyncOperation load = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);

        while (!load.isDone)
        {
            yield return null;
        }

        GameObject game = null;

        foreach (GameObject root in SceneManager.GetSceneByName(sceneName).GetRootGameObjects())
        {
            if (root.GetComponent<Canvas>() != null && root.transform.childCount > 0)
            {
                game = root.transform.GetChild(0).gameObject;
                break;
            }
        }

        if (game == null)
        {
            Debug.Log("No game found in scene " + sceneName);
        }
        else if (onDownloadSuccess != null)
        {
            onDownloadSuccess(game);
        }
    }
}
