/*
 * Static helper that loads a scene by name, replacing the currently loaded scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeScene : MonoBehaviour
{

    public static void changeScene(string sceneName) {
            SceneManager.LoadScene (sceneName);
        }

}
