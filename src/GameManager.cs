/*
 * Restarts the game on player death: once the Vitals reports isDead, it shows the loading screen
 * and asks SceneLoader for Level_1.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public Vitals vitals;

    public GameObject loadingScreen;
    private SceneLoader sceneLoader;

    void Start()
    {
        sceneLoader = GetComponent<SceneLoader>();
    }

    void Update()
    {
        if (vitals.isDead)
        {
            loadingScreen.SetActive(true);
            sceneLoader.LoadScene("Level_1");
        }
    }
}
