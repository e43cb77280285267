/*
 * Checks the rules beneath play by calling GameManager.instance.NextLevel directly once a level is
 * running, then reading GameInit.instance's stored stars, high scores and levelMaxLocal. It also
 * checks the limits on health, turning and the countdown. Restart taps the level's restart button
 * and lets a tenth of a second pass, so the reloaded scene is in place before the next call.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the game rests on.
public class RuleTests : Play
{
    static void Restart() => Do("tap RestartButton", "wait 0.1");

    [Fact]
    public void StarsFollowTheRingsCollectedAndTheBestStarsAndHighScoreAreKept()
    {
        StartLevel(1);
        // On level 1, a first argument of 2 with score 300 gives one star, a new high score and
        // levelMaxLocal 1; 3 with 200 gives two stars while the shown best stays 300; 5 gives
        // three stars.
        GameManager.instance.NextLevel(2, 300);
        Assert.True(Shown("Star1") && !Shown("Star2"));
        Assert.StartsWith("New High Score!", TextOf("LevelDetails"));
        Assert.Equal(1, GameInit.instance.noOfStars[0]);
        Assert.Equal(1, GameInit.instance.levelMaxLocal);
        Restart();
        GameManager.instance.NextLevel(3, 200);
        Assert.True(Shown("Star2") && !Shown("Star3"));
        Assert.Contains("HighScore: 300", TextOf("LevelDetails"));
        Assert.Equal(2, GameInit.instance.noOfStars[0]);
        Restart();
        GameManager.instance.NextLevel(5, 900);
        Assert.True(Shown("Star3"));
        Restart();
        // A worse run with 1 and 100 shows no second star and leaves the kept 3 stars and 900.
        GameManager.instance.NextLevel(1, 100);
        Assert.False(Shown("Star2"));
        Assert.Equal(3, GameInit.instance.noOfStars[0]);
        Assert.Equal(900, GameInit.instance.highScores[0]);
    }

    [Fact]
    public void TrophyOnlyWhenTheWholeBlockHasThreeStarsAndOnlyOnce()
    {
        // Levels 1 to 8 have three stars and level 9 has two, so the first block of ten lacks one
        // three-star level.
        Save(9, 3, 3, 3, 3, 3, 3, 3, 3, 2);
        StartLevel(10);
        // Three stars on level 10 still leave level 9 short, so no trophy appears; three stars on
        // level 9 then complete the block and show it.
        GameManager.instance.NextLevel(10, 1000);
        Assert.False(Shown("TrophyCanvas"));
        Do("tap MenuButton", "wait 0.1", "tap LevelButton9", "wait 4");
        GameManager.instance.NextLevel(9, 1000);
        Assert.True(Shown("TrophyCanvas"));
        Restart();
        // Repeating the three-star run shows no trophy again, yet the menu keeps Trophy1 full.
        GameManager.instance.NextLevel(9, 1000);
        Assert.False(Shown("TrophyCanvas"));
        Do("tap MenuButton", "wait 0.1");
        Assert.Equal("FullTrophy1", GameObject.Find("Trophy1").GetComponent<UnityEngine.UI.Image>().sprite.name);
    }

    [Fact]
    public void AnOldSaveWithoutStarsGivesOneStarALevelAndTheNotification()
    {
        // A save with only levelMax and high scores gets one star for each level it lists and
        // shows the notification.
        System.IO.File.WriteAllText(SaveFile, "{\"levelMax\":2,\"highScoreAmount\":[100,200]}");
        Host.Start();
        Assert.Equal("OneStar", Sprite("LevelButton2"));
        Assert.True(Shown("NotificationPanel"));
        Do("tap NotificationOkButton", "tap LevelButton3", "wait 4");
        GameManager.instance.NextLevel(6, 600);
        Assert.True(Shown("LevelCompleteCanvas"));
        // Completing level 3 with 6 adds a third entry of 3 stars after the two filled-in ones.
        Assert.Equal(new[] { 1, 1, 3 }, GameInit.instance.noOfStars);
    }

    [Fact]
    public void LifeOrbHealsOnlyUpTo100()
    {
        StartLevel(1);
        // At full health an orb leaves 100; after three bird hits, 70 plus 25 gives 95, and at 95
        // a further orb adds nothing rather than topping up to 100.
        Health.LifeCollect();
        Assert.Equal(100, Health.currentHealth);
        Do("hold Bird", "release Bird", "hold Bird", "release Bird", "hold Bird", "release Bird");
        Health.LifeCollect();
        Assert.Equal(95, Health.currentHealth);
        Health.LifeCollect();
        Assert.Equal(95, Health.currentHealth);
    }

    [Fact]
    public void TurnStaysWithin35Degrees()
    {
        StartLevel(1);
        Transform player = GameObject.Find("Player").transform;
        // Full tilts either way stop at 35 degrees and 325 (-35); a slight 0.02 tilt does not move
        // the player back off the limit within half a second.
        Do("tilt -0.5", "wait 1");
        Assert.Equal(35, player.eulerAngles.z, 1);
        Do("tilt 0.5", "wait 1");
        Assert.Equal(325, player.eulerAngles.z, 1);
        Do("tilt 0.02", "wait 0.5");
        Assert.Equal(325, player.eulerAngles.z, 1);
        Get<AccelerometerInput>("Player").enabled = false;
        Get<GyroscopeInput>("Player").enabled = true;
        // The gyroscope path keeps the same 35 degree limit at a rate of 8, and a reverse rate of
        // 8 for 0.05 s brings the angle back inside.
        Input.gyro.rotationRateUnbiased = new Vector3(0, 0, 8);
        Do("wait 1");
        Assert.Equal(35, player.eulerAngles.z, 1);
        Input.gyro.rotationRateUnbiased = new Vector3(0, 0, -8);
        Do("wait 0.05");
        Assert.InRange(player.eulerAngles.z, 5, 30);
    }

    [Fact]
    public void EachLaterRingAddsTimeToTheCountdown()
    {
        // Nine three-star levels open level 10.
        Save(9, 3, 3, 3, 3, 3, 3, 3, 3, 3);
        StartLevel(10);
        Chase("Ring", () => Score.ringsCollected == 1);
        float first = Time.time;
        Chase("Ring", () => Score.ringsCollected == 2);
        Do("tilt -0.3");
        // Each 'wait 0' is one loop step, and the loop is bounded at 30 * 60 steps, as Steer
        // counts sixty steps a second.
        for (int i = 0; i < 30 * 60 && !Shown("AdChoicePanel"); i++) Do("wait 0");
        Assert.Equal("You ran out of time!", TextOf("AdChoiceTitle"));
        // The countdown starts at 10 s with the first ring, so lasting 20.5 to 22 s from that
        // point shows that the second ring added time.
        Assert.InRange(Time.time - first, 20.5f, 22f);
    }

    [Fact]
    public void CountdownWaitsWhileDeadAndRestartsAfterTheAdWhenRunOut()
    {
        StartLevel(1);
        Chase("Ring", () => Score.ringsCollected == 1);
        Die();
        // While the player is dead, the timer text does not change over three seconds; after the
        // ad it runs again.
        Do("wait 1.1");
        string left = TextOf("TimerText");
        Do("wait 3");
        Assert.Equal(left, TextOf("TimerText"));
        Do("wait 1.1", "tap WatchAdButton", "tilt -0.3", "wait 1.1");
        Assert.NotEqual(left, TextOf("TimerText"));

        StartLevel(1);
        Chase("Ring", () => Score.ringsCollected == 1);
        Do("tilt -0.3", "wait 10.1");
        Assert.Equal("You ran out of time!", TextOf("AdChoiceTitle"));
        // When the time itself ran out, watching the ad also resets the countdown to 10 and clears
        // timeRunOut, and it ticks to 9 a second later.
        Do("tap WatchAdButton");
        Assert.False(Get<CountdownController>("TimerText").timeRunOut);
        Assert.Equal("10", TextOf("TimerText"));
        Do("wait 1");
        Assert.Equal("9", TextOf("TimerText"));
    }

    [Fact]
    public void SkippedAdOrNoRingAtAllEndsWithTheGameOverPanel()
    {
        StartLevel(1);
        Die();
        // Skipping the ad goes straight to the game over panel with no ad shown; the details list
        // 0 of 5 rings and 3 required.
        Do("wait 5.1", "tap SkipAdButton");
        Assert.False(Shown("AdChoicePanel"));
        Assert.Equal("You died!", TextOf("LevelComplete"));
        Assert.Equal("\nRings Collected: 0 of 5\nRings Required: 3", TextOf("LevelDetails"));
        Assert.Equal(0, UnityEngine.Advertisements.Advertisement.shown);

        StartLevel(1);
        // With no ring ever caught, the countdown never starts, so the ad panel never appears and
        // the level ends only for too few rings.
        Do("tilt -0.3");
        for (int i = 0; i < 40 * 60 && !Shown("LevelCompleteCanvas"); i++)
        {
            Do("wait 0");
            Assert.False(Shown("AdChoicePanel"));
        }
        Assert.Equal("You didn't collect enough rings!", TextOf("LevelComplete"));
        Assert.False(Shown("NextButton"));
    }
}
