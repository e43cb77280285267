/*
 * Sets up the level-select menu. On Awake it makes sure a GameInit instance exists, applies the
 * saved volume settings to the mixers and sliders, fills the high-score list, and builds thirty
 * level buttons with star sprites and trophy unlocks, all read from GameInit.instance. Start keeps
 * the screen awake and shows the notification panel only while GameInit.instance.seenNotification
 * is false. Clicking a level button stores its number in GameInit.instance.sceneToLoad and then
 * loads build index 33.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class InitialiseGame : MonoBehaviour
{
    public GameInit gameInit;
    public GameObject highScoreContent;
    public GameObject highScoreItem;
    public GameObject levelButton;
    public GameObject levelButtonPanel;
    public GameObject trophy1, trophy2, trophy3;
    public Sprite fullTrophy1, fullTrophy2, fullTrophy3;
    public AudioMixer musicMixer, sfxMixer;
    public Slider musicSlider, sfxSlider;
    public Sprite oneStar, twoStar, threeStar;
    public GameObject notificationPanel;

    void Start()
    {
        // Screen.sleepTimeout is a global setting, so the screen stays awake in every scene loaded
        // after this one too.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        if(!GameInit.instance.seenNotification)
        {
            notificationPanel.SetActive(true);
            GameInit.instance.seenNotification = true;
        }
    }

    void LoadHighScores()
    {
        GameObject highScore;
        // Labels are one-based, so the score at index 0 shows as "Level 1 - score".
        int levelCounter = 0;
        foreach(int element in GameInit.instance.highScores)
        {
            highScore = Instantiate(highScoreItem, highScoreContent.transform);
            highScore.GetComponent<Text>().text = "Level " + (levelCounter + 1).ToString() + " - " + element.ToString();
            levelCounter++;
        }        
    }

    void LoadLevels()
    {
        GameObject levelB;
        // Stays true only while no level in the current block of ten has one or two stars. It is
        // reset to true after levels 10, 20 and 30, so each trophy is judged only on its own
        // block.
        bool trophyBool = true;
        
        for(int levelCounter = 1; levelCounter <= 30; levelCounter++)
        {   
            // instantiates a level button on menu
            levelB = Instantiate(levelButton, levelButtonPanel.transform);
            levelB.GetComponentInChildren<Text>().text = (levelCounter).ToString();
            levelB.name = "LevelButton" + levelCounter.ToString();
            Button btnTemp = levelB.GetComponent<Button>(); // this temp var needs to be used, so the value doesn't change when button is clicked (c# quirk)
            
            levelB.GetComponent<Button>().onClick.AddListener(delegate () { LoadNextScene(btnTemp); });

            //makes sure button is disabled if the level has not been unlocked
            if(GameInit.instance.levelMaxLocal < levelCounter - 1)
            {
                // Level n is playable when levelMaxLocal is at least n-1. For example,
                // levelMaxLocal 4 enables levels 1 to 5 and disables level 6 onward.
                levelB.GetComponent<Button>().interactable = false;
            }

            // highscores check
            if(levelCounter - 1 < GameInit.instance.noOfStars.Count)
            {        
                // Level n reads index n-1. A count outside 1 to 3 keeps the prefab's sprite and
                // does not block the trophy. Trophy checks run only inside this branch, so a
                // block's trophy is never checked unless noOfStars has an entry for that block's
                // last level.
                switch(GameInit.instance.noOfStars[levelCounter - 1])
                {
                    case 3:
                        levelB.transform.Find("Stars").GetComponent<Image>().sprite = threeStar;
                        break;
                    case 2:
                        levelB.transform.Find("Stars").GetComponent<Image>().sprite = twoStar;
                        trophyBool = false;
                        break;
                    case 1:
                        levelB.transform.Find("Stars").GetComponent<Image>().sprite = oneStar;
                        trophyBool = false;
                        break;
                    default:
                        break;
                }

                // adds a trophy to decorate buttons after every 10 levels
                if(levelCounter == 10)
                {
                    if(trophyBool)
                    {
                        trophy1.GetComponent<Image>().sprite = fullTrophy1;
                        trophy1.GetComponent<ClickAction>().clickDisabled = false;
                    }
                    trophyBool = true;
                }
                else if(levelCounter == 20)
                {
                    if(trophyBool)
                    {
                        trophy2.GetComponent<Image>().sprite = fullTrophy2;
                        trophy2.GetComponent<ClickAction>().clickDisabled = false;
                    }
                    trophyBool = true;
                }
                else if(levelCounter == 30)
                {
                    if(trophyBool)
                    {
                        trophy3.GetComponent<Image>().sprite = fullTrophy3;
                        trophy3.GetComponent<ClickAction>().clickDisabled = false;
                    }
                    trophyBool = true;
                }
            }
        }
    }

    void LoadPrefs()
    {
        float musicTempFloat = PlayerPrefs.GetFloat("MusicVolume", 1f);
        float sfxTempFloat = PlayerPrefs.GetFloat("SFXVolume", 1f);
        // The sliders hold linear values, and Log10 times 20 turns them into decibels: 1 gives 0
        // dB and 0.5 gives about -6 dB.
        musicMixer.SetFloat("MusicVol", Mathf.Log10(musicTempFloat)*20);
        sfxMixer.SetFloat("SFXVol", Mathf.Log10(sfxTempFloat)*20);
        musicSlider.value = musicTempFloat;
        sfxSlider.value = sfxTempFloat;
    }

    void Awake()
    {
        // initialises game if it hasn't been done already
        if(GameInit.instance == null)
        {
            // This has to happen before the three load calls below, because each of them reads
            // GameInit.instance.
            Instantiate(gameInit);
        }

        LoadPrefs();
        LoadHighScores();
        LoadLevels();
    }

    // loads the next selected scene through GameInit
    public void LoadNextScene(Button tmpButton)
    {
        // text contains the build index
        int sceneToLoad = System.Convert.ToInt32(tmpButton.GetComponentInChildren<Text>().text);

        // The button's label doubles as the level number, so the label "7" sets sceneToLoad to 7.
        // A label that is not a number would make Convert throw.
        GameInit.instance.sceneToLoad = sceneToLoad;
        // Every level is started by loading index 33, and the chosen level reaches that scene only
        // through sceneToLoad.
        SceneManager.LoadScene(33);
    }
}
