// Part of the stand-in for the Unity engine: UnityEngine.SceneManagement (scenes the host registers, loaded additively).
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal SceneData data;

        public bool isLoaded
        {
            get { return data != null && data.loaded; }
        }

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            if (data == null)
            {
                return roots.ToArray();
            }
            foreach (GameObject go in Engine.LiveObjects())
            {
                if ((object)go.transform.parent == null && go.scene == data)
                {
                    roots.Add(go);
                }
            }
            return roots.ToArray();
        }
    }

    public static class SceneManager
    {
        // A loaded scene of that name, or an invalid Scene (isLoaded false).
        public static Scene GetSceneByName(string name)
        {
            Scene scene = new Scene();
            foreach (SceneData s in Engine.scenes)
            {
                if (s.name == name)
                {
                    scene.data = s;
                    break;
                }
            }
            return scene;
        }

        // Builds the registered scene at the next frame; the operation is done then.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return Engine.Load(sceneName, mode == LoadSceneMode.Single);
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded)
            {
                return null;
            }
            return Engine.Unload(scene.data);
        }
    }
}
