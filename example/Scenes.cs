// The game's scenes, built from its own components and wired as the Unity scenes wire them:
// 0 the menu, 1 to 30 the levels, 33 the loading scene. Art is blank placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Host.Start clears this list and Host.Changes drops destroyed entries; only Panel adds to it.
    /// </summary>
    public static readonly List<GameObject> panels = new List<GameObject>();   // Shown or hidden in the printout.

    /// <summary>
    /// Levels 1 to 30 all get the same Level builder, so they differ only in what their components
    /// read at run time, such as ObjectManager's table row for GameManager.instance.level.
    /// </summary>
    public static void Register()
    {
        Engine.Register(0, Menu);
        Engine.Register(33, Loading);
        for (int i = 1; i <= 30; i++) Engine.Register(i, Level);
    }

    /// <summary>
    /// Position is set before the parent, with z always 0; Unity's SetParent keeps the world
    /// position, so x and y are world coordinates, not offsets from the parent.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, string tag = null, float x = 0, float y = 0, params Type[] types)
    {
        var g = new GameObject(name, types);
        if (tag != null) g.tag = tag;
        g.transform.position = new Vector3(x, y, 0);
        if (parent != null) g.transform.SetParent(parent.transform);
        return g;
    }
    static GameObject Ui(string name, GameObject parent, params Type[] types)
    {
        // Every UI object gets a RectTransform on top of the components asked for.
        var all = new List<Type>(types) { typeof(RectTransform) };
        return Make(name, parent, null, 0, 0, all.ToArray());
    }
    static Text Label(string name, GameObject parent, string text = "", string tag = null)
    {
        Text t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        // Setting a component's tag sets the tag of its GameObject.
        if (tag != null) t.tag = tag;
        return t;
    }
    static GameObject Panel(string name, GameObject parent, bool active, string tag = null)
    {
        GameObject p = Ui(name, parent, typeof(Image));
        if (tag != null) p.tag = tag;
        // Every panel joins the visibility printout, whether created active or not.
        p.SetActive(active);
        panels.Add(p);
        return p;
    }
    static Button Button(string name, GameObject parent, UnityAction onClick)
    {
        Button b = Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        // A null action leaves the button with no listener.
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }
    /// <summary>
    /// Sprites and clips are only named placeholders; the name is what Host.Show prints for an
    /// image.
    /// </summary>
    static Sprite Blank(string name) => new Sprite { name = name };
    static AudioClip Clip(string name) => new AudioClip { name = name };
    // A rising object: body, trigger box and the tag the dive pushes.
    static GameObject Body(string name, string tag, float width, float height)
    {
        // The trigger box reports overlaps without pushing; Host.Show finds these objects by the
        // tag given here.
        GameObject g = Make(name, null, tag);
        g.AddComponent<Rigidbody2D>();
        BoxCollider2D box = g.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(width, height);
        g.AddComponent<Animator>();
        return g;
    }
    // Sets a private serialized field, as Unity's inspector does.
    static void Serialize(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    static void Menu()
    {
        // Menu prefabs: the GameInit object, a level button with a Text and a Stars image as
        // children, and a high-score line, all handed to InitialiseGame below.
        GameObject gameInit = Engine.Prefab(new GameObject("GameInit", typeof(GameInit)));
        GameObject levelButton = Ui("LevelButton", null, typeof(Image), typeof(Button));
        Label("Text", levelButton);
        Ui("Stars", levelButton, typeof(Image));
        Engine.Prefab(levelButton);
        GameObject highScoreItem = Engine.Prefab(Ui("HighScoreItem", null, typeof(Text)));

        GameObject canvas = Panel("MainCanvas", null, true);
        CanvasGroup group = canvas.AddComponent<CanvasGroup>();
        // Alpha 0 makes Host report MainCanvas hidden although it is active, until the group's
        // alpha rises above 0.01; the splash controller is given this group.
        group.alpha = 0;
        canvas.AddComponent<Canvas>();
        // InitialiseGame gets the prefabs, the panels to fill, the trophies and their sprites, the
        // star sprites, the mixers and sliders, and the notification panel.
        var init = new GameObject("InitialiseGame").AddComponent<InitialiseGame>();
        init.gameInit = gameInit.GetComponent<GameInit>();
        init.levelButton = levelButton;
        init.levelButtonPanel = Ui("LevelButtonPanel", canvas);
        init.highScoreItem = highScoreItem;
        init.highScoreContent = Ui("HighScoreContent", canvas);
        GameObject[] trophies = new GameObject[3];
        for (int n = 1; n <= 3; n++)
        {
            // Each trophy panel starts inactive; its own ClickAction gets it as hideObject1 with
            // clicks enabled, and the trophy image's ClickAction gets it as showObject1.
            GameObject panel = Panel("TrophyPanel" + n, canvas, false);
            Label("TrophyText", panel, "All ten levels of block " + n + " at three stars!");
            ClickAction close = panel.AddComponent<ClickAction>();
            close.hideObject1 = panel;
            close.clickDisabled = false;
            trophies[n - 1] = Ui("Trophy" + n, canvas, typeof(Image));
            // Each trophy starts with the EmptyTrophy sprite; the FullTrophy sprites go to
            // InitialiseGame separately.
            trophies[n - 1].GetComponent<Image>().sprite = Blank("EmptyTrophy");
            trophies[n - 1].AddComponent<ClickAction>().showObject1 = panel;
        }
        (init.trophy1, init.trophy2, init.trophy3) = (trophies[0], trophies[1], trophies[2]);
        (init.fullTrophy1, init.fullTrophy2, init.fullTrophy3) = (Blank("FullTrophy1"), Blank("FullTrophy2"), Blank("FullTrophy3"));
        (init.oneStar, init.twoStar, init.threeStar) = (Blank("OneStar"), Blank("TwoStars"), Blank("ThreeStars"));
        init.musicMixer = new AudioMixer { name = "MusicMixer" };
        init.sfxMixer = new AudioMixer { name = "SFXMixer" };
        // Each slider drives its own mixer through the SetVolume on the slider's object.
        init.musicSlider = Volume("MusicSlider", canvas, init.musicMixer);
        init.sfxSlider = Volume("SFXSlider", canvas, init.sfxMixer);
        init.notificationPanel = Panel("NotificationPanel", canvas, false);
        Label("NotificationText", init.notificationPanel, "Diver has been updated: levels now earn stars.");
        // The OK button hides the panel directly, with no script in between.
        Button("NotificationOkButton", init.notificationPanel, () => init.notificationPanel.SetActive(false));
        LoadSceneOnClick load = canvas.AddComponent<LoadSceneOnClick>();
        // Play loads build index 1, the first level.
        Button("PlayButton", canvas, () => load.LoadByIndex(1));
        ExitProgram exit = canvas.AddComponent<ExitProgram>();
        Button("QuitButton", canvas, exit.Quit);

        // Built after the canvas so the splash controller can be handed the canvas and its group.
        GameObject splash = Panel("Splash", null, true);
        SplashController splashController = splash.AddComponent<SplashController>();
        splashController.splashImage = Ui("SplashImage", splash, typeof(Image)).GetComponent<Image>();
        splashController.splashLogo = Ui("SplashLogo", splash, typeof(Image)).GetComponent<Image>();
        splashController.mainCanvas = canvas;
        splashController.mainCanvasGroup = group;
    }

    static Slider Volume(string name, GameObject canvas, AudioMixer mixer)
    {
        GameObject g = Ui(name, canvas, typeof(Slider), typeof(SetVolume));
        Slider slider = g.GetComponent<Slider>();
        slider.minValue = 0.0001f;
        // The value is set to 1 before SetLevel is added as a listener, so building the slider
        // does not call SetLevel; each later change does.
        slider.value = 1;
        SetVolume setVolume = g.GetComponent<SetVolume>();
        setVolume.mixer = mixer;
        slider.onValueChanged.AddListener(setVolume.SetLevel);
        return slider;
    }

    static void Loading()
    {
        // The loading scene has no panel, so Host prints its Loading text but no panel state.
        new GameObject("SceneLoader", typeof(SceneLoader));
        Label("LoadingText", Ui("LoadingCanvas", null, typeof(Canvas)), "Loading...");
    }

    static void Level()
    {
        // Prefabs.
        GameObject gameManager = Engine.Prefab(new GameObject("GameManager", typeof(GameManager)));
        // Ring prefab: a 1.5 by 0.8 trigger with two child arrows whose renderers start disabled,
        // so Host.Show lists no arrow on a ring until one is enabled.
        GameObject ring = Body("Ring", "Ring", 1.5f, 0.8f);
        Ring ringScript = ring.AddComponent<Ring>();
        ringScript.rb = ring.GetComponent<Rigidbody2D>();
        ringScript.leftArrow = Make("LeftArrow", ring, null, 0, 0, typeof(Renderer));
        ringScript.rightArrow = Make("RightArrow", ring, null, 0, 0, typeof(Renderer));
        ringScript.leftArrow.GetComponent<Renderer>().enabled = ringScript.rightArrow.GetComponent<Renderer>().enabled = false;
        Engine.Prefab(ring);
        // The bottom-edge arrow has a plain, non-trigger 0.5 by 0.5 box and no body.
        GameObject arrow = Make("Arrow", null, null, 0, 0, typeof(Renderer), typeof(ArrowController));
        arrow.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        Engine.Prefab(arrow);
        GameObject bird = Body("Bird", "Bird", 0.8f, 0.6f);
        Bird birdScript = bird.AddComponent<Bird>();
        birdScript.rb = bird.GetComponent<Rigidbody2D>();
        // ObjectManager sets a bird's sideways velocity to -side * speed, so a bird spawned on the
        // left (side -1) moves right at 1.5 while rising at riseSpeed.
        birdScript.speed = 1.5f;
        Engine.Prefab(bird);
        GameObject diamond = Body("Diamond", "Diamond", 0.6f, 0.6f);
        diamond.AddComponent<DiamondController>();
        Engine.Prefab(diamond);
        GameObject life = Body("Life", "Life", 0.6f, 0.6f);
        life.AddComponent<LifeController>();
        Engine.Prefab(life);
        // Score popup prefab, given to PlayerScore as scorePrefab.
        GameObject popup = Engine.Prefab(Ui("ScorePopup", null, typeof(Text), typeof(ScoreTextController)));

        // Player.
        GameObject player = Make("Player", null, "Player");
        player.AddComponent<Rigidbody2D>().drag = 2;
        Animator animator = player.AddComponent<Animator>();
        // The player's Animator gets a BackFlipState stored under "Backflip".
        animator.states["Backflip"] = new BackFlipState();
        player.AddComponent<AudioSource>();
        // The 1 by 1.2 normal collider is on and the narrower, taller 0.6 by 1.6 diving one is
        // off; both go to each input component as pColliderNormal and pColliderDiving.
        PolygonCollider2D normal = player.AddComponent<PolygonCollider2D>();
        normal.size = new Vector2(1, 1.2f);
        PolygonCollider2D diving = player.AddComponent<PolygonCollider2D>();
        diving.size = new Vector2(0.6f, 1.6f);
        diving.enabled = false;
        AccelerometerInput accelerometer = player.AddComponent<AccelerometerInput>();
        PlayerScore score = player.AddComponent<PlayerScore>();
        PlayerHealth health = player.AddComponent<PlayerHealth>();
        // The gyroscope controls and the platformer controller, switched off as alternatives.
        GyroscopeInput gyroscope = player.AddComponent<GyroscopeInput>();
        gyroscope.enabled = false;
        CharacterController2D controller = player.AddComponent<CharacterController2D>();
        controller.enabled = false;
        // Private fields of CharacterController2D, set by reflection: the ground and ceiling
        // checks are children 0.6 below and above the player. Serialize looks each name up on the
        // component's own type only, so a misspelt name throws.
        Serialize(controller, "m_GroundCheck", Make("GroundCheck", player, null, 0, -0.6f).transform);
        Serialize(controller, "m_CeilingCheck", Make("CeilingCheck", player, null, 0, 0.6f).transform);
        // 1 << 8 is 256, a mask holding layer 8 alone.
        Serialize(controller, "m_WhatIsGround", (LayerMask)(1 << 8));

        // Camera, with the boundary that takes away what leaves the play area.
        GameObject cameraObject = Make("Main Camera", null, "MainCamera", 0, 0, typeof(Camera));
        // The camera sits at z -10, in front of the z 0 plane Make puts everything on.
        cameraObject.transform.position = new Vector3(0, 0, -10);
        cameraObject.AddComponent<CameraController>().player = player;
        // As a child of the camera the 9 by 14 trigger moves with the view; DestroyByBoundary gets
        // the arrow generators, the player and the score in the wiring below.
        GameObject boundary = Make("Boundary", cameraObject);
        BoxCollider2D boundaryBox = boundary.AddComponent<BoxCollider2D>();
        boundaryBox.isTrigger = true;
        boundaryBox.size = new Vector2(9, 14);
        DestroyByBoundary destroyByBoundary = boundary.AddComponent<DestroyByBoundary>();

        GameObject background = Make("Background", null, "Background", 0, 0, typeof(Renderer), typeof(BackgroundScroller));
        BackgroundScroller midground = Make("Midground", null, null, 0, 0, typeof(Renderer), typeof(BackgroundScroller)).GetComponent<BackgroundScroller>();
        // Only the midground scrolls, vertically at -0.25; the background scroller keeps its
        // defaults.
        midground.scrollVertically = true;
        midground.verticalScrollSpeed = -0.25f;

        // The Loader gets the GameManager prefab.
        new GameObject("Loader").AddComponent<Loader>().gameManager = gameManager;
        // ObjectManager plays every clip through the AudioSource it fetches from its own object in
        // Awake, so both must sit on the same object.
        GameObject objects = Make("ObjectManager", null, "ObjectManager", 0, 0, typeof(AudioSource));
        ObjectManager objectManager = objects.AddComponent<ObjectManager>();
        (objectManager.ringPrefab, objectManager.arrowPrefab, objectManager.birdPrefab) = (ring, arrow, bird);
        (objectManager.diamondPrefab, objectManager.lifePrefab) = (diamond, life);
        (objectManager.ringCollectSound, objectManager.diamondCollectSound) = (Clip("RingCollect"), Clip("DiamondCollect"));
        (objectManager.birdHitSound, objectManager.lifeCollectSound) = (Clip("BirdHit"), Clip("LifeCollect"));
        (objectManager.yeahSound, objectManager.levelCompleteSound) = (Clip("Yeah"), Clip("LevelComplete"));
        (objectManager.gameOverSound, objectManager.tickTockSound) = (Clip("GameOver"), Clip("TickTock"));

        RingGenerator generator = new GameObject("RingGenerator").AddComponent<RingGenerator>();
        // Spawn points are children of the generator, 0.5 below it.
        generator.ringGen = Make("RingGen", generator.gameObject, null, 0, -0.5f).transform;
        generator.birdGen = Make("BirdGen", generator.gameObject, null, 0, -0.5f).transform;
        (generator.ringPrefab, generator.birdPrefab) = (ring, bird);
        // RingGenerator gets the same ring and bird prefabs as ObjectManager.
        generator.mainCam = cameraObject.GetComponent<Camera>();

        // Level canvas.
        GameObject canvas = Ui("LevelCanvas", null, typeof(Canvas));
        // Tagged after creation because Ui takes no tag.
        canvas.tag = "LevelCanvas";
        Label("ScoreText", canvas, "0");
        Label("RingText", canvas);
        // ObjectManager.Awake finds the CountdownController through the TimerText tag, so the tag
        // and the controller must stay on this same object.
        Text timer = Label("TimerText", canvas, "", "TimerText");
        CountdownController countdown = timer.gameObject.AddComponent<CountdownController>();
        Text timeAdd = Label("TimeAddText", canvas);
        timeAdd.gameObject.AddComponent<TimeAddController>();
        GameObject levelImage = Panel("LevelImage", canvas, true);
        Label("LevelText", levelImage);
        Label("LevelSubText", levelImage);
        // Pause and continue call PlayerScore; the menu button under pause opens the confirmation
        // panel, and its No button closes it again.
        Button("PauseButton", canvas, score.PauseGame);
        GameObject pausePanel = Panel("PausePanel", canvas, true);
        GameObject areYouSurePanel = Panel("AreYouSurePanel", canvas, true);
        Button("ContinueButton", pausePanel, score.ContinueGame);
        Button("PauseMenuButton", pausePanel, () => areYouSurePanel.SetActive(true));
        GameObject tutorialPanel = Panel("TutorialPanel", canvas, false);
        Label("TutorialText", tutorialPanel, "Tilt to steer, hold Dive to fall faster, fly through the rings.");
        // The tutorial panel starts inactive; both tutorial buttons pass the panel to PlayerScore.
        Button("TutorialButton", canvas, () => score.PauseGameforTutorial(tutorialPanel));
        Button("TutorialOkButton", tutorialPanel, () => score.ContinueGameFromTutoral(tutorialPanel));
        Slider healthSlider = Ui("HealthSlider", canvas, typeof(Slider)).GetComponent<Slider>();
        // The slider goes up to 100 and starts full; PlayerHealth gets it as healthSlider, and
        // ObjectManager.AdFinished writes startingHealth back into it.
        healthSlider.maxValue = 100;
        healthSlider.value = 100;
        GameObject damage = Panel("DamageImage", canvas, true);
        // A clear colour has alpha 0, so Host reports DamageImage hidden while it is active, until
        // the image alpha rises above 0.01.
        damage.GetComponent<Image>().color = Color.clear;
        // Arrow generators 2.5 to either side, tagged, and also handed straight to
        // DestroyByBoundary.
        GameObject arrowGenL = Make("LeftArrowGen", canvas, "LeftArrowGen", -2.5f, 0);
        GameObject arrowGenR = Make("RightArrowGen", canvas, "RightArrowGen", 2.5f, 0);
        // ObjectManager.ShowAdChoice writes the game-over message into this title; Watch goes to
        // WatchAd, Skip to SkipAd, which ends the game with that message.
        objectManager.adChoicePanel = Panel("AdChoicePanel", canvas, false);
        objectManager.adChoiceTitle = Label("AdChoiceTitle", objectManager.adChoicePanel);
        Label("AdChoiceText", objectManager.adChoicePanel, "Watch an ad to continue?");
        Button("WatchAdButton", objectManager.adChoicePanel, objectManager.WatchAd);
        Button("SkipAdButton", objectManager.adChoicePanel, objectManager.SkipAd);

        // Level complete and trophy canvases.
        GameObject complete = Panel("LevelCompleteCanvas", null, true, "LevelCompleteCanvas");
        // The pause panel's restart button and the are-you-sure Yes button also use this
        // LevelControl and LoadSceneOnClick.
        LevelControl levelControl = complete.AddComponent<LevelControl>();
        LoadSceneOnClick loadScene = complete.AddComponent<LoadSceneOnClick>();
        Label("LevelComplete", complete, "", "LevelComplete");
        Label("LevelScore", complete, "", "LevelScore");
        Label("LevelDetails", complete, "", "LevelDetails");
        // Star images are tagged Star1 to Star3; the Next button also gets its own tag.
        for (int n = 1; n <= 3; n++) Ui("Star" + n, complete, typeof(Image)).tag = "Star" + n;
        Button("NextButton", complete, levelControl.LoadNextScene).tag = "NextButton";
        Button("RestartButton", complete, levelControl.RestartScene);
        Button("MenuButton", complete, () => loadScene.LoadByIndex(0));
        Button("PauseRestartButton", pausePanel, levelControl.RestartScene);
        // Yes returns to the menu, build index 0.
        Button("YesButton", areYouSurePanel, () => loadScene.LoadByIndex(0));
        Button("NoButton", areYouSurePanel, () => areYouSurePanel.SetActive(false));
        Label("TrophyText", Panel("TrophyCanvas", null, true, "TrophyCanvas"), "New trophy: ten levels at three stars!");

        // Wiring.
        (accelerometer.animator, accelerometer.objectManager, accelerometer.playerScore, accelerometer.playerHealth) = (animator, objectManager, score, health);
        (gyroscope.animator, gyroscope.playerScore, gyroscope.playerHealth) = (animator, score, health);
        // Both input components share the same background and midground scrollers and the same two
        // colliders.
        accelerometer.backgroundObject = gyroscope.backgroundObject = background.GetComponent<BackgroundScroller>();
        accelerometer.midgroundObject = gyroscope.midgroundObject = midground;
        (accelerometer.pColliderNormal, accelerometer.pColliderDiving, gyroscope.pColliderNormal, gyroscope.pColliderDiving) = (normal, diving, normal, diving);
        // ObjectManager.Spawn reads the accelerometer's diveSpeed, so while the player dives each
        // new object also gets a relative force of 150.
        accelerometer.moveSpeed = gyroscope.moveSpeed = 20;
        accelerometer.diveSpeed = gyroscope.diveSpeed = 150;
        (score.countdownController, score.objectManager, score.scorePrefab) = (countdown, objectManager, popup);
        (score.pausePanel, score.areYouSurePanel) = (pausePanel, areYouSurePanel);
        (health.healthSlider, health.damageImage, health.playerObj, health.objectManager) = (healthSlider, damage.GetComponent<Image>(), player, objectManager);
        (countdown.playerScore, countdown.playerHealth, countdown.timeAddObject, countdown.objectManager) = (score, health, timeAdd.gameObject, objectManager);
        (destroyByBoundary.arrowGenL, destroyByBoundary.arrowGenR, destroyByBoundary.playerObj, destroyByBoundary.playerScore) = (arrowGenL, arrowGenR, player, score);
    }
}
