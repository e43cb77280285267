using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneLoader : MonoBehaviour
{
    bool loadScene;
    // Use this for initialization
    void Start ()
    {
        StartCoroutine(LoadNewScene());
	}

    // Loads the scene chosen in GameInit after a short delay.
    IEnumerator LoadNewScene()
    {
        yield return new WaitForSeconds(0.5f);

        AsyncOperation async = Application.LoadLevelAsync(GameInit.instance.sceneToLoad);
        while (!async.isDone)
            yield return null;

    }
}
