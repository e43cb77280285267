/*
 * Runs the level timer as a coroutine that counts down one second at a time, pauses while the
 * player is dead, and ends in a game over with the collected rings when it reaches zero.
 * RestartTimer adds time to the running count and shows the amount through TimeAddController. In
 * the last five seconds each tick plays a sound, turns the text red and enlarges it, and Update
 * then shrinks the font back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CountdownController : MonoBehaviour {
    float currCountdownValue;
    public int timeLeft = 30; //Seconds Overall
    Text timerText;
    public PlayerScore playerScore;
    public PlayerHealth playerHealth;
    public bool timeRunOut = false;
    public GameObject timeAddObject;
    TimeAddController timeAddController;
    public ObjectManager objectManager;
    Text thisText;

    void Start()
    {
        timerText = GetComponent<Text>();
        timeAddController = timeAddObject.GetComponent<TimeAddController>();
        thisText = GetComponent<Text>();
    }
    void Update()
    {
        if (thisText.fontSize > 100)
        {
            // Shrinks by 5 points per frame, so a size of 300 returns to 100 after 40 frames.
            thisText.fontSize -= 5;
        }
    }

    public void RestartTimer(float timeValue)
    {
        if (playerScore.nextLevel)
        {
            return;
        }
        if (playerHealth.isDead)
        {
            return;
        }
        currCountdownValue += timeValue;
        // Displays one less than the added amount: RestartTimer(4) adds 4 seconds but shows +3.
        timeAddController.ShowTime("+" + (timeValue-1).ToString(), new Color(254f / 255f, 218f / 255f, 37f / 255f));
    }

    public IEnumerator StartCountdown(float countdownValue = 10)
    {
        timeRunOut = false;
        timerText.color = new Color(1, 1, 1);
        currCountdownValue = countdownValue;
        timerText.text = currCountdownValue.ToString();
        while (currCountdownValue > 0)
        {
            if (playerScore.nextLevel || timeRunOut)
            {
                yield break;
            }
            // Holding here keeps the count frozen for as long as the player is dead.
            while (playerHealth.isDead)
            {
                yield return new WaitForSeconds(1f);
            }
            yield return new WaitForSeconds(1f);
            currCountdownValue--;
            timerText.text = currCountdownValue.ToString();
            if (currCountdownValue <= 5)
            {
                objectManager.PlayTickTock();
                timerText.color = new Color(229f / 255f, 30f / 255f, 20f / 255f);
                thisText.fontSize = 300;
            }
            else
            {
                timerText.color = new Color(1, 1, 1);
            }
        }
        // Only a countdown that reached zero on its own triggers the game over.
        if (playerScore.nextLevel || playerHealth.isDead || timeRunOut)
        {
            yield break;
        }
        timeRunOut = true;
        GameManager.instance.GameOver("You ran out of time!", playerScore.ringsCollected);
    }
}
