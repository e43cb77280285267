/*
 * Drives the game end to end through the Play base class, with one fact per feature: menu, saving,
 * level select, volume, loading, steering, scoring, hazards, countdown, death and ads, completion,
 * pause and the ring generator. Each fact starts the host directly or through StartLevel, sends
 * text commands through Do, and reads back scene objects by name, by tag, or through the player's
 * score and health components. Save writes a save file before Host.Start so that the menu reads
 * it. Chase, Steer and Die move the player with repeated tilts until a condition holds.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// One test for each thing the game does, played through the start.
public class GameTests : Play
{
    [Fact]
    public void SplashFadesIntoTheMenuOnTheFirstVisitOnly()
    {
        Host.Start();
        Do("wait 1");
        Assert.True(Shown("Splash"));
        // One second in, the splash is up and the main canvas is still fully transparent; by four
        // seconds the splash is gone and the canvas has faded in to full alpha.
        Assert.Equal(0, Get<CanvasGroup>("MainCanvas").alpha);
        Do("wait 3");
        Assert.False(Shown("Splash"));
        Assert.True(Get<CanvasGroup>("MainCanvas").alpha >= 1);
        // Going into a level and back to the menu through the pause menu's confirmation must land
        // on scene 0 with no second splash and the canvas already opaque.
        Do("tap PlayButton", "wait 3.5", "tap PauseButton", "tap PauseMenuButton", "tap YesButton", "wait 0.1");
        Assert.Equal(0, Scene);
        Assert.False(Shown("Splash"));
        Assert.True(Get<CanvasGroup>("MainCanvas").alpha >= 1);
    }

    [Fact]
    public void ProgressIsLoadedAtStartAndWrittenOnQuitAndPause()
    {
        // Save(2, 3, 2) writes levelMax 2 with stars [3, 2] and high scores [300, 200], so levels
        // up to 3 are open and level 4 is locked.
        Save(2, 3, 2);
        Host.Start();
        Assert.True(Get<Button>("LevelButton3").interactable);
        Assert.False(Get<Button>("LevelButton4").interactable);
        Assert.Equal("Level 1 - 300", TextOf("HighScoreItem(Clone)"));
        // Deleting the file before each trigger proves that the pause message and the quit button
        // each write it anew.
        File.Delete(SaveFile);
        Engine.SendAll("OnApplicationPause", true);
        Assert.Contains("\"highScoreAmount\":[300,200]", File.ReadAllText(SaveFile));
        File.Delete(SaveFile);
        Do("tap QuitButton");
        Assert.True(Engine.quit);
        Assert.Contains("\"levelMax\":2", File.ReadAllText(SaveFile));
    }

    [Fact]
    public void LevelSelectShowsLocksStarsHighScoresAndTrophies()
    {
        // levelMax 11, with ten three-star levels and a two-star level 11, opens level 12 only,
        // fills the first trophy and leaves the second empty.
        Save(11, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 2);
        Host.Start();
        Assert.True(Get<Button>("LevelButton12").interactable);
        Assert.False(Get<Button>("LevelButton13").interactable);
        Assert.Equal("ThreeStars", Sprite("LevelButton1"));
        Assert.Equal("TwoStars", Sprite("LevelButton11"));
        Assert.Null(Sprite("LevelButton12"));
        Assert.Equal(11, Engine.Objects.Count(g => g.name == "HighScoreItem(Clone)"));
        Assert.Equal("FullTrophy1", Get<Image>("Trophy1").sprite.name);
        Assert.Equal("EmptyTrophy", Get<Image>("Trophy2").sprite.name);
        // Tapping an empty trophy opens no panel; tapping a full one opens its own.
        Do("tap Trophy2");
        Assert.False(Shown("TrophyPanel2"));
        Do("tap Trophy1");
        Assert.True(Shown("TrophyPanel1"));
    }

    [Fact]
    public void VolumeSlidersSetTheMixersAndAreRemembered()
    {
        Host.Start();
        Do("slide MusicSlider 0.5", "slide SFXSlider 0.1");
        // The asserted levels match 20·log10 of the slider value: 0.5 gives -6.02 dB and 0.1 gives
        // -20 dB.
        Get<InitialiseGame>("InitialiseGame").musicMixer.GetFloat("MusicVol", out float music);
        Assert.Equal(-6.02f, music, 2);
        // After quitting and starting again, both sliders and the SFX mixer come back with the
        // values set before.
        Do("quit");
        Host.Start();
        Assert.Equal(0.5f, Get<Slider>("MusicSlider").value);
        Assert.Equal(0.1f, Get<Slider>("SFXSlider").value);
        Get<InitialiseGame>("InitialiseGame").sfxMixer.GetFloat("SFXVol", out float sfx);
        Assert.Equal(-20f, sfx, 2);
    }

    [Fact]
    public void LevelButtonLeadsThroughLoadingToTheLevel()
    {
        Host.Start();
        Do("wait 3", "tap LevelButton1", "wait 0.1");
        // Build index 33 is the scene shown between the menu and level 1; half a second later
        // level 1 is active.
        Assert.Equal(33, Scene);
        Do("wait 0.5");
        Assert.Equal(1, Scene);
        Assert.Equal("Level 1", TextOf("LevelText"));
        Assert.Equal("Rings - 5\nRequired - 3", TextOf("LevelSubText"));
        Assert.Equal("0 of 5 collected", TextOf("RingText"));
        // No rings exist while the level title is up; they appear only after it hides, about three
        // seconds in.
        Assert.Empty(GameObject.FindGameObjectsWithTag("Ring"));
        Do("wait 3");
        Assert.False(Shown("LevelImage"));
        Assert.True(Shown("PauseButton"));
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Ring"));
    }

    [Fact]
    public void TiltSteersAndDivePushesEverything()
    {
        StartLevel(1);
        Transform player = GameObject.Find("Player").transform;
        // A left tilt of -0.3 held for a second moves the player left of -0.5 and turns it to the
        // 35 degree limit.
        Do("tilt -0.3", "wait 1", "tilt 0");
        Assert.True(player.position.x < -0.5f);
        Assert.Equal(35, player.eulerAngles.z, 1);
        Rigidbody2D ring = GameObject.FindGameObjectWithTag("Ring").GetComponent<Rigidbody2D>();
        float rising = ring.velocity.y;
        AccelerometerInput input = Get<AccelerometerInput>("Player");
        // Holding Dive switches the animation and colliders, speeds the rings' rise by more than
        // 1, levels the player to 0 degrees and sets the midground scroll to -0.5; releasing it
        // restores the rings' earlier speed.
        Do("hold Dive", "wait 0.1");
        Assert.True(Get<Animator>("Player").GetBool("Diving"));
        Assert.True(input.pColliderDiving.enabled && !input.pColliderNormal.enabled);
        Assert.True(ring.velocity.y > rising + 1);
        Assert.Equal(0, player.eulerAngles.z);
        Assert.Equal(-0.5f, input.midgroundObject.desiredVerticalScrollSpeed);
        Do("release Dive", "wait 0.1");
        Assert.False(Get<Animator>("Player").GetBool("Diving"));
        Assert.Equal(rising, ring.velocity.y, 3);

        // The gyroscope script and the platformer controller do the same on their input.
        input.enabled = false;
        Get<GyroscopeInput>("Player").enabled = true;
        // A rate of 1 around z for 0.2 s must turn the player part way, between 5 degrees and the
        // 35 degree limit.
        Input.gyro.rotationRateUnbiased = new Vector3(0, 0, 1);
        Do("wait 0.2");
        Assert.InRange(player.eulerAngles.z, 5, 35);
        Get<GyroscopeInput>("Player").enabled = false;
        CharacterController2D controller = Get<CharacterController2D>("Player");
        // Move with 1 and a true last flag gives 320 degrees, which is -40, and drag 0.25; -1 with
        // false gives 40 degrees and drag 0.5.
        controller.Move(1, false, true);
        Assert.Equal(320, player.eulerAngles.z, 1);
        Assert.Equal(0.25f, Get<Rigidbody2D>("Player").drag);
        controller.Move(-1, false, false);
        Assert.Equal(40, player.eulerAngles.z, 1);
        Assert.Equal(0.5f, Get<Rigidbody2D>("Player").drag);
    }

    [Fact]
    public void RingsScoreStartTheCountdownAddTimeAndShowSideArrows()
    {
        StartLevel(1);
        // Chase steers toward rings until the first is caught: it scores 100, shows a popup, and
        // the countdown appears at 10.
        Chase("Ring", () => Score.ringsCollected == 1);
        Assert.Equal("100", TextOf("ScoreText"));
        Assert.Equal("1 of 5 collected", TextOf("RingText"));
        Assert.Equal("100", TextOf("ScorePopup(Clone)"));
        Assert.Equal("10", TextOf("TimerText"));
        Chase("Ring", () => Score.ringsCollected == 2);
        Assert.Equal("200", TextOf("ScoreText"));
        Assert.Equal("2 of 5 collected", TextOf("RingText"));
        Assert.Equal("+10", TextOf("TimeAddText"));

        // Steer away: the next ring goes off screen with an arrow at the side, and is missed.
        bool arrow = false;
        // At most 300 tilted steps, stopping as soon as any ring's right arrow renderer is on.
        for (int i = 0; i < 300 && !arrow; i++)
        {
            Do("tilt -0.3");
            arrow = GameObject.FindGameObjectsWithTag("Ring").Any(r => r.GetComponent<Ring>().rightArrow.GetComponent<Renderer>().enabled);
        }
        Assert.True(arrow);
        // Five seconds later that ring has passed uncaught, so the count stays at 2.
        Do("wait 5");
        Assert.True(Score.numberOfRings < 3);
        Assert.Equal(2, Score.ringsCollected);
    }

    [Fact]
    public void BirdHurtsAndCostsScore()
    {
        StartLevel(1);
        // One bird hit costs 10 of 100 health and 50 points, shown as a -50 popup and a tinted
        // damage image.
        Chase("Bird", () => Health.currentHealth < 100);
        Assert.Equal(90, Health.currentHealth);
        Assert.Equal(90, Get<Slider>("HealthSlider").value);
        Assert.Equal((Score.ringsCollected * 100 - 50).ToString(), TextOf("ScoreText"));
        Assert.Contains(Engine.Objects, g => g.name == "ScorePopup(Clone)" && g.GetComponent<Text>().text == "-50");
        Assert.True(Get<Image>("DamageImage").color.a > 0);
    }

    [Fact]
    public void DiamondsAndLifeOrbsAreCollected()
    {
        StartLevel(1);
        // Three bird hits drop health from 100 to 70, so the orb's 25 is not held back by the 100
        // cap that LifeOrbHealsOnlyUpTo100 checks.
        Do("hold Bird", "release Bird", "hold Bird", "release Bird", "hold Bird", "release Bird");
        Chase("Ring", () => Score.ringsCollected == 1);
        int score = Score.currentScore;
        // Waiting for more than 400 above the mark and then asserting exactly 500 fails if a ring
        // (+100) or a bird (-50) changed the score along with the diamond.
        Chase("Diamond", () => Score.currentScore > score + 400);
        Assert.Equal(score + 500, Score.currentScore);
        // A bird may hit on the way: compare with the health just before the orb.
        int before = Health.currentHealth;
        // The lambda moves the baseline down after each hit, so the final check sees only the
        // orb's +25.
        Chase("Life", () =>
        {
            if (Health.currentHealth > before) return true;
            before = Health.currentHealth;
            return false;
        });
        Assert.Equal(before + 25, Health.currentHealth);
    }

    [Fact]
    public void CountdownTurnsRedAndRunsOut()
    {
        StartLevel(1);
        Chase("Ring", () => Score.ringsCollected == 1);
        Text timer = Get<Text>("TimerText");
        // With no ring left to catch, the timer reads 6 in full green after 4 s; at 5 its green
        // drops to 30/255, and at 0 the ad choice panel reports running out of time.
        Do("tilt -0.3", "wait 4");
        Assert.Equal("6", timer.text);
        Assert.Equal(1, timer.color.g);
        Do("wait 1");
        Assert.Equal("5", timer.text);
        Assert.Equal(30f / 255f, timer.color.g, 3);
        Do("wait 5");
        Assert.True(Shown("AdChoicePanel"));
        Assert.Equal("You ran out of time!", TextOf("AdChoiceTitle"));
    }

    [Fact]
    public void DeathMovesThePlayerOffScreenThenGameOver()
    {
        StartLevel(1);
        // Die puts the player over the bird spawn and sends ten birds; ten hits of 10 empty the
        // 100 health.
        Die();
        Assert.True(Health.isDead);
        Assert.True(GameObject.Find("Player").transform.position.y < Camera.main.transform.position.y - 5);
        Assert.False(Get<CameraController>("Main Camera").followPlayer);
        // The ad choice panel waits about five seconds after death: it is absent at 4.8 s and
        // present at 5.1 s.
        Do("wait 4.8");
        Assert.False(Shown("AdChoicePanel"));
        Do("wait 0.3");
        Assert.True(Shown("AdChoicePanel"));
        Assert.Equal("You died!", TextOf("AdChoiceTitle"));
    }

    [Fact]
    public void WatchedAdContinuesAndTheNextGameOverEndsTheLevel()
    {
        StartLevel(1);
        Die();
        // Watching the ad revives the player at full health, back at the camera's height, with
        // time running at normal speed.
        Do("wait 5.1", "tap WatchAdButton", "wait 0.1");
        Assert.Equal(1, Advertisement.shown);
        Assert.False(Shown("AdChoicePanel"));
        Assert.False(Health.isDead);
        Assert.Equal(100, Health.currentHealth);
        Assert.Equal(Camera.main.transform.position.y, GameObject.Find("Player").transform.position.y, 3);
        Assert.Equal(1, Time.timeScale);
        // A second game over in the same level skips the ad offer and ends the level with no Next
        // button.
        Die();
        Do("wait 5.1");
        Assert.False(Shown("AdChoicePanel"));
        Assert.True(Shown("LevelCompleteCanvas"));
        Assert.Equal("You died!", TextOf("LevelComplete"));
        Assert.False(Shown("NextButton"));
    }

    [Fact]
    public void AllRingsCompleteTheLevelWithBackflipStarsAndUnlock()
    {
        StartLevel(1);
        // 40 s instead of Chase's default 30 leaves time for all five rings.
        Chase("Ring", () => Score.ringsCollected == 5, 40);
        Assert.True(Get<Animator>("Player").GetBool("Backflip"));
        Do("wait 2.1");
        Assert.False(Get<Animator>("Player").GetBool("Backflip"));
        Assert.True(Shown("LevelCompleteCanvas"));
        Assert.Equal("Level 1 Complete!", TextOf("LevelComplete"));
        Assert.Equal(TextOf("ScoreText"), TextOf("LevelScore"));
        // Five of five rings earns all three stars; a single three-star level completes no trophy
        // block, so no trophy canvas appears.
        Assert.True(Shown("Star1") && Shown("Star2") && Shown("Star3"));
        Assert.False(Shown("TrophyCanvas"));
        // Back at the menu, level 2 is open and level 1 keeps three stars.
        Do("tap MenuButton", "wait 0.1");
        Assert.True(Get<Button>("LevelButton2").interactable);
        Assert.Equal("ThreeStars", Sprite("LevelButton1"));
    }

    [Fact]
    public void PauseAndTutorialStopAndResumePlay()
    {
        StartLevel(1);
        Do("tap PauseButton");
        Assert.True(Shown("PausePanel"));
        Vector3 ring = GameObject.FindGameObjectWithTag("Ring").transform.position;
        // While paused, a ring stays put for a second; after Continue it moves again.
        Do("wait 1");
        Assert.Equal(ring, GameObject.FindGameObjectWithTag("Ring").transform.position);
        Do("tap ContinueButton", "wait 0.1");
        Assert.False(Shown("PausePanel"));
        Assert.NotEqual(ring, GameObject.FindGameObjectWithTag("Ring").transform.position);
        Do("tap TutorialButton");
        Assert.True(Shown("TutorialPanel"));
        // The tutorial panel stops time at scale 0, and its OK button restores scale 1.
        Assert.Equal(0, Time.timeScale);
        Do("tap TutorialOkButton");
        Assert.False(Shown("TutorialPanel"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void NextLevelRestartMenuAndQuit()
    {
        // levelMax 1 with one star opens level 2; completing it raises levelMax to 2, which the
        // quit at the end writes.
        Save(1, 1);
        StartLevel(2);
        Chase("Ring", () => Shown("LevelCompleteCanvas"), 60);
        // Next shows one ad before level 3 loads.
        Do("tap NextButton", "wait 1");
        Assert.Equal(1, Advertisement.shown);
        Assert.Equal("Level 3", TextOf("LevelText"));
        // Restarting from pause reloads scene 3 from its title, with time at scale 1.
        Do("wait 3", "tap PauseButton", "tap PauseRestartButton", "wait 0.1");
        Assert.Equal(3, Scene);
        Assert.True(Shown("LevelImage"));
        Assert.Equal(1, Time.timeScale);
        Do("wait 3", "tap PauseButton", "tap PauseMenuButton", "tap YesButton");
        Assert.Equal(0, Scene);
        Do("tap QuitButton");
        Assert.True(Engine.quit);
        Assert.Contains("\"levelMax\":2", File.ReadAllText(SaveFile));
    }

    [Fact]
    public void RingGeneratorButtonsSpawnAtItsPoints()
    {
        StartLevel(1);
        Vector3 point = GameObject.Find("RingGen").transform.position;
        // A held Ring button spawns a ring exactly at RingGen, and Bird spawns a bird exactly at
        // BirdGen.
        Do("hold Ring");
        Assert.Contains(GameObject.FindGameObjectsWithTag("Ring"), r => r.transform.position.Equals(point));
        Do("release Ring", "hold Bird");
        Assert.Contains(GameObject.FindGameObjectsWithTag("Bird"), b => b.transform.position.Equals(GameObject.Find("BirdGen").transform.position));
    }
}
