/*
 * Loads a scene after a delay. It stores the scene name under the "level" key in PlayerPrefs,
 * waits five seconds, then loads asynchronously and yields each frame until loading finishes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class SceneLoader : MonoBehaviour
{
    private CharacterController controller;

    IEnumerator Load(string sceneName)
    {
        PlayerPrefs.SetString("level", sceneName);

        yield return new WaitForSeconds(5);

        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);
        while (!operation.isDone)
        {
            yield return null;
        }
    }

    public void LoadScene(string sceneName)
    {
        StartCoroutine(Load(sceneName));
    }
}
