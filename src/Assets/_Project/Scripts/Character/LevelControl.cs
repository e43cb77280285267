using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class LevelControl : MonoBehaviour
{
    public void RestartScene()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    // loads the next selected scene through GameInit
    public void LoadNextScene()
    {
        int sceneToLoad = SceneManager.GetActiveScene().buildIndex + 1;
        Time.timeScale = 1f;

        // checks to see if its even or odd - odd scenes are loaded every 2, so the ads will only show then
        if(sceneToLoad % 2 != 0)
        {
            Advertisement.Show();
        }

        GameInit.instance.sceneToLoad = sceneToLoad;
        SceneManager.LoadScene(33);
    }
}
