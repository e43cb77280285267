using UnityEngine;

public class Loader : MonoBehaviour
{
    public GameObject gameManager;        // Object to create game manager.

    void Awake ()
    {
        if(GameManager.instance == null)
        {
            // Create game manager.
            Instantiate(gameManager);
        }
    }
}
