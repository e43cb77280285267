/*
 * Keeps one persistent instance that holds progress: high scores, stars per level, the highest
 * level reached, and the notification and trophy flags. This progress is mirrored to a JSON file
 * under the persistent data path. The file is read in Awake and rewritten whenever the application
 * quits or is paused, by copying the fields into a Save object.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class GameInit : MonoBehaviour {

    public static GameInit instance = null;

    public List<int> highScores = new List<int>();
    public List<int> noOfStars = new List<int>();
    public bool seenNotification;

    public bool seenTrophy1;
    public bool seenTrophy2;
    public bool seenTrophy3;

    public int levelMaxLocal;
    public bool splashLoaded;
    public int sceneToLoad;
    //Awake is always called before any Start functions
    void Awake()
    {
        //Check if instance already exists
        if (instance == null)

            //if not, set instance to this
            instance = this;

        //If instance already exists and it's not this:
        else if (instance != this)

            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a GameInit.
            Destroy(gameObject);

        //Sets this to not be destroyed when reloading scene
        DontDestroyOnLoad(gameObject);

        LoadGame();
    }

    void OnApplicationQuit()
    {
        SaveGame();
    }

    void OnApplicationPause()
    {
        SaveGame();
    }

    /// <summary>
    /// Builds the Save snapshot element by element; levelMaxLocal is stored as levelMax.
    /// </summary>
    Save CreateSaveGameObject()
    {
        Save save = new Save();
        foreach (int highscore in highScores)
        {
            save.highScoreAmount.Add(highscore);
        }
        foreach (int stars in noOfStars)
        {
            save.noOfStars.Add(stars);
        }
        save.levelMax = levelMaxLocal;
        save.seenNotification = seenNotification;

        save.seenTrophy1 = seenTrophy1;
        save.seenTrophy2 = seenTrophy2;
        save.seenTrophy3 = seenTrophy3;
        return save;
    }

    public void SaveGame() {

		Save save = CreateSaveGameObject ();

		// Overwrites the whole file each time; nothing is appended.
		File.WriteAllText (Application.persistentDataPath + "/gamesave.save", JsonUtility.ToJson (save));
    }

    public void LoadGame() {

		if (File.Exists (Application.persistentDataPath + "/gamesave.save")) {
            Save save = JsonUtility.FromJson<Save>(File.ReadAllText(Application.persistentDataPath + "/gamesave.save"));
            // High scores are cleared before refilling, so repeated loads do not duplicate them.
            highScores.Clear();
            for (int i = 0; i < save.highScoreAmount.Count; i++)
            {
                highScores.Add(save.highScoreAmount[i]);
            }
            // Saves without a star list get one star per high-score entry: three stored scores
            // yield stars [1, 1, 1].
            if (save.noOfStars == null || save.noOfStars.Count == 0)
            {
                for (int i = 0; i < save.highScoreAmount.Count; i++)
                {
                    noOfStars.Add(1);
                }
            } else
            {
                for (int i = 0; i < save.noOfStars.Count; i++)
                {
                    noOfStars.Add(save.noOfStars[i]);
                }
            }
            seenNotification = save.seenNotification;

            seenTrophy1 = save.seenTrophy1;
            seenTrophy2 = save.seenTrophy2;
            seenTrophy3 = save.seenTrophy3;

            levelMaxLocal = save.levelMax;

        }
        else
        {
            // With no save file, the notification counts as seen and all other fields keep their
            // defaults.
            seenNotification = true;
            Debug.Log("No game saved!");
        }
	}



}
