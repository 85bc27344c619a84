/*
 * Loads a scene through a temporary GameObject that survives the load. It restarts the game
 * through GlobalScene, waits one frame, loads asynchronously, polls each frame until done, then
 * destroys itself.
 */
using System.Collections;
using UnityEngine;

namespace manager
{
    public class SceneManager : MonoBehaviour
    {
        public static void Load(string name)
        {
            GameObject go = new GameObject("SceneManager");
            SceneManager manager = go.AddComponent<SceneManager>();
            manager.StartCoroutine(manager.InnerLoad(name));
        }

        private IEnumerator InnerLoad(string name)
        {
            DontDestroyOnLoad(gameObject);
            GlobalScene.RestartGame();
            yield return null;

            AsyncOperation async = Application.LoadLevelAsync(name);
            while (!async.isDone)
            {
                yield return 0;
            }

            Destroy(gameObject);
        }
    }
}
