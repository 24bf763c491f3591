/*
 * Scene-level tests drive the game through a simulated engine: each builds a level or boots to the
 * main menu, then presses keys, advances frames and asserts what the player would see. They cover
 * video and quest cinematics, tutorial panels and fight tutorials, endings, teleports, the area
 * map and its reveal, achievements and cheats. The shared helpers build the level once per test;
 * World assembles what the start scene would keep, and an optional callback adds test-specific
 * objects into that same scene before it runs. Tests that save delete the save file at the end, so
 * the next test starts from a fresh game.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Jobs M9-M17: video and quest cinematics, tutorial panel, ending, teleport and area map, map reveal, achievements, cheats.
public class MetaMapCheatsTests
{
    static void NewSaveFolder()
    {
        // A new GUID in "N" format (32 hex digits, no hyphens) gives each call its own temporary
        // save folder, so a save written here cannot leak into another test.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "save-" + Guid.NewGuid().ToString("N")));
        // Prefs are reloaded after the folder changes, so values held from the previous folder are
        // not reused.
        PlayerPrefs.Reload();
    }

    /// <summary>Boots to the main menu with the start scene's persistent cinematics frame and Steam's achievement manager.</summary>
    static CinematicFrame BootWithCinematics()
    {
        // The frame is fetched right after boot and given a NookHistory item for level 1 before
        // any frame runs, so the item exists when the menu comes up.
        Host.Boot();
        CinematicFrame frame = CinematicFrame.Instance;
        CinematicItem item = new CinematicItem();
        item.type = CinematicType.NookHistory;
        item.LevelToLoad = 1;
        frame.cinematicsDataList.Add(item);
        // Steps one frame at a time, up to 1000 frames, until the main menu is the active scene;
        // the cap stops a broken boot from hanging the test.
        for (int i = 0; i < 1000 && SceneManager.GetActiveScene().name != Host.MainMenuScene; i++) Engine.Step();
        // Twenty more frames let the menu and the objects it starts finish setting up before the
        // caller acts.
        Engine.Step(20);
        return frame;
    }

    /// <summary>
    /// A quest that its finisher (a trigger at x) completes at once, with the NookHistory cinematic (to level 1) on
    /// completion, and what travel needs: the loading image and the loading scene's notifier.
    /// </summary>
    static RandallQuest QuestWithCinematic(float x)
    {
        // Travel after the video shows the loading image and waits on the loading scene's
        // notifier, so both are set up here.
        Host.Canvas(GameObject.Find("UI"), "LoadingImage").AddComponent<UILoadingImage>();
        // The builder runs for every scene that loads but only adds the notifier to the loading
        // scene.
        Engine.SceneBuilder = scene => { if (scene == Host.LoadingScene) new GameObject("LoadingNotifier").AddComponent<RandallLevelLoaderNotifier>(); };
        CinematicItem item = new CinematicItem();
        item.type = CinematicType.NookHistory;
        item.LevelToLoad = 1;
        UnityEngine.Object.FindObjectOfType<CinematicFrame>().cinematicsDataList.Add(item);
        RandallQuestManager manager = UnityEngine.Object.FindObjectOfType<RandallQuestManager>();
        RandallQuest quest = manager.gameObject.AddComponent<RandallQuest>();
        // ID 9 links the quest to the finisher below, which carries the same ID.
        Host.Set(quest, "questID", 9);
        // Instant resolution with no start required means the finisher's trigger alone completes
        // the quest.
        Host.Set(quest, "questResolution", RandallQuestResolution.Instant);
        Host.Set(quest, "canBeCompletedWithoutBeingStarted", true);
        Host.Set(quest, "showCompletedCinematic", true);
        Host.Set(quest, "onCompletedCinematic", CinematicType.NookHistory);
        manager.Quests.Add(quest);
        GameObject finisher = Rig.Box("Finisher", new Vector3(x, 1f, 0f), new Vector3(1f, 2f, 4f));
        finisher.AddComponent<TestRandallQuestTrigger>();
        Host.Set(finisher.AddComponent<RandallQuestFinisher>(), "questID", 9);
        return quest;
    }

    /// <summary>
    /// The quest sits 3 units right of the hero, so holding right for 30 frames walks him into the
    /// finisher.
    /// </summary>
    [Fact]
    public void M10_QuestCinematicShowsItsVideoWithControlOffSavesTheUnlockAndTravels()
    {
        RandallQuest quest = null;
        // World runs the callback inside scene building, so the quest is part of the level from
        // its first frame.
        World(() => quest = QuestWithCinematic(3f));
        // The three-second clip is registered under the cinematic's resource path so the video
        // screen has something to play.
        Resources.Add("Cinematics/Cinematic01_SFX_Audio", new MovieTexture { name = "Cinematic01_SFX_Audio", duration = 3f });
        Rig.Hold(30, KeyCode.RightArrow);                // he walks into the finisher: the quest completes
        Engine.Step(30);
        Assert.Equal(RandallQuestState.Completed, quest.QuestState);
        // Completing the quest must also mark the cinematic unlocked in the save, which the second
        // play below relies on.
        Assert.Contains(RandallGame.Instance.Save.cinematicDataList, c => c.type == CinematicType.NookHistory && c.unlocked);
        CinematicScreenControllerPC screen = CinematicScreenControllerPC.Instance;
        Assert.True(screen.Screen.activeSelf);
        Assert.True(screen.IsPlaying);
        Assert.False(Rig.Cc.PLAYERCONTROLLED);
        float x = Rig.Cc.transform.position.x;
        // While the video plays, input must be ignored: 20 frames of left arrow must leave the
        // hero's x exactly where it was.
        Rig.Hold(20, KeyCode.LeftArrow);
        Assert.Equal(x, Rig.Cc.transform.position.x);

        // When the video ends, the cinematic's level loads; unlocked, a second play travels straight there.
        for (int i = 0; i < 1000 && SceneManager.GetActiveScene().name != Host.LevelScenes[1]; i++) Engine.Step();
        Assert.Equal(Host.LevelScenes[1], SceneManager.GetActiveScene().name);
        Assert.Equal(1, RandallGame.Instance.Save.currentLevel);
        // Now unlocked, playing the same cinematic again must start the level load at once instead
        // of showing the video.
        CinematicFrame.Instance.PlayCinematic(CinematicType.NookHistory);
        Assert.True(RandallGame.Instance.IsLoadingLevel);
        Assert.Null(Engine.LastException);
        // Removes the save written by the quest so later tests start without this unlock.
        File.Delete(Path.Combine(Rig.SaveFolder, "RandallData.dat"));
    }

    /// <summary>
    /// Checks that a tutorial panel takes input while shown and that Accept hands input back to the
    /// frame that had it before.
    /// </summary>
    [Fact]
    public void M11_TutorialPanelShowsAndClosesWithAccept()
    {
        StartTests.BootToMainMenu();
        TutorialMenu panel = null;
        TutorialFrame tutorials = null;
        // The panel is built under the TutorialFrame's object with a background image and the Dash
        // type, so ShowTutorial(Tutorial_Dash) can find it.
        Engine.LoadObjects(() =>
        {
            GameObject go = new GameObject("Tutorials");
            panel = Host.Canvas(go, "DashPanel").AddComponent<TutorialMenu>();
            Host.Child(panel.gameObject, "Fondo").AddComponent<Image>();
            Host.Set(panel, "_TutorialType", TutorialType.Tutorial_Dash);
            tutorials = go.AddComponent<TutorialFrame>();
        });
        Engine.Step(2);
        // The input frame from before the tutorial opens is kept, so the test can confirm it is
        // restored after closing.
        UIFrame menu = UIFrameManager.Instance.InputManager.Frame;
        Assert.False(panel.gameObject.activeSelf);

        tutorials.ShowTutorial(TutorialType.Tutorial_Dash);
        Engine.Step(5);
        Assert.True(panel.gameObject.activeSelf);
        Assert.Same(tutorials, UIFrameManager.Instance.InputManager.Frame);

        // Return is Accept; one press must close the panel and drop the showing state right away,
        // with no extra frames.
        Host.Press(KeyCode.Return);
        Assert.False(tutorials.IsShowingTutorial);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Same(menu, UIFrameManager.Instance.InputManager.Frame);
        Assert.Null(Engine.LastException);
    }

    /// <summary>A cutscene of the tutorial at its trigger (no steps, no music): it takes control, gives it back and switches off.</summary>
    static TriggerCinematic TutorialCutscene(string name, Vector3 at)
    {
        // Empty action and enemy-trigger lists make the cutscene finish as soon as it starts, so
        // only the taking and returning of control is exercised.
        TriggerCinematic cut = new GameObject(name).AddComponent<TriggerCinematic>();
        cut.transform.position = at;
        cut.withMusic = false;
        // The heading is set explicitly, so the cutscene faces the hero right.
        cut.DireccionInicial = HeadingState.HeadingRight;
        cut.Acciones = new System.Collections.Generic.List<SerieAcciones2>();
        cut.listaTriggerEnemigo = new System.Collections.Generic.List<TriggerControlEnemigo>();
        return cut;
    }

    /// <summary>
    /// Fights a reacting enemy at x 4 through a two-step fight tutorial: three full jab combos for
    /// the first instruction, then one two-hit combo to finish.
    /// </summary>
    [Fact]
    public void M11_FightTutorialCountsTriesAdvancesAtThreeAndEndsWithTheFinalCinematic()
    {
        TutorialManager tutorial = null;
        DialogController bubble = null;
        randallCharacterController hero = Rig.Hero(0f, () =>
        {
            RealTimeEventBars bars = new GameObject("CinematicBars").AddComponent<RealTimeEventBars>();
            // Both bars are the same component, which is enough for the cinematic bar display to
            // run.
            bars.topBar = bars.bottomBar = bars.gameObject.AddComponent<InteractableObject>();
            new GameObject("GUIS").AddComponent<GUISCollection>();
            new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
            // The camera needs a current room, so a bare one is created.
            GameObject.Find("Main Camera").GetComponent<CameraSmoothFollow2D>().RoomActual = new GameObject("Room").AddComponent<Room>();
            bubble = Rig.Bubble();
            // The wall at x 5.5 stops the enemy from being knocked out of reach, so every combo
            // lands.
            Rig.Box("Pared", new Vector3(5.5f, 2f, 0f), new Vector3(1f, 4f, 4f));   // the room's wall behind the enemy
            GameObject zone = Rig.Box("Tutorial", new Vector3(2f, 2f, 0f), new Vector3(1f, 4f, 4f));
            // The zone is a trigger at x 2, so walking right enters it before reaching the enemy
            // at x 4.
            zone.GetComponent<BoxCollider>().isTrigger = true;
            tutorial = zone.AddComponent<TutorialManager>();
            tutorial.encounterController = Host.Child(zone, "Encuentro").AddComponent<EncounterObject>();
            tutorial.cinematicaInicial = TutorialCutscene("Inicial", zone.transform.position);
            tutorial.cinematicaFinal = TutorialCutscene("Final", zone.transform.position);
            // Each instruction stays on screen for 4 seconds, with a 2-second cooldown before the
            // next one can appear.
            tutorial.dialogoInstrucciones = new DialogoTutorial { dialogo = bubble, dialogPos = zone.transform, timeOnScreen = 4f, dialogCooldown = 2f };
            tutorial.acciones = new[]
            {
                new AccionTutorial { dialogText = "Jab three times!", golpes = new[] { "jab", "jabFollowup", "jabEnder" } },
                new AccionTutorial { dialogText = "Now twice.", golpes = new[] { "jab", "jabFollowup" } },
            };
            Rig.Enemy(4f);
        });
        // Each move in the jab chain is registered with a reaction on hit, so the enemy reacts and
        // the combo counts.
        foreach (string n in new[] { "jab", "jabFollowup", "jabEnder" }) Rig.Move(hero, n, 3, 3, 6, Rig.Reaction(0f));
        // ID 0 matches the controller's current encounter, so the tutorial sees its fight as
        // already running.
        tutorial.encounterController.EncounterId = 0;   // numbered by the controller: the level's encounter, already running
        EncounterController.Instance.currentEncounter = 0;

        // He walks in: the opening cutscene takes control, then the instruction shows and he fights.
        Input.SetKey(KeyCode.RightArrow, true);
        // Walks right until the tutorial turns active, up to 60 frames, then lets go so the hero
        // stops in the zone.
        for (int i = 0; i < 60 && !tutorial.isTutorialActive; i++) Engine.Step();
        Input.SetKey(KeyCode.RightArrow, false);
        // The opening cutscene holds control until it ends.
        Assert.False(hero.PLAYERCONTROLLED);
        // Waits up to 200 frames for the first instruction, and control returns with it.
        for (int i = 0; i < 200 && !bubble.IsDialogVisible(); i++) Engine.Step();
        Assert.Equal("Jab three times!", bubble.DialogText);
        Assert.True(hero.PLAYERCONTROLLED);

        // Each full combo on the reacting enemy counts a try; the third moves on to the next instruction.
        for (int tries = 1; tries <= 3; tries++)
        {
            // Three presses of C, 8 frames apart, make one full jab, jabFollowup, jabEnder combo.
            for (int k = 0; k < 3; k++) { Host.Press(KeyCode.C); Engine.Step(8); }
            Engine.Step(10);
            // Each combo adds exactly one try, so after pass n the count must equal n, and the
            // bubble must hide while the try is checked.
            Assert.Equal(tries, tutorial.acciones[0].tries);
            Assert.False(bubble.IsDialogVisible());
            // 120 frames give the hidden bubble time to clear its cooldown before the next pass.
            Engine.Step(120);
        }
        // With the first instruction at three tries, the tutorial must move on to the second
        // instruction and show its text.
        Assert.Same(tutorial.acciones[1], tutorial.CurrentAction);
        Assert.True(bubble.IsDialogVisible());
        Assert.Equal("Now twice.", bubble.DialogText);

        // The last instruction ends the tutorial at its first try: the final cutscene plays and gives control back.
        for (int k = 0; k < 2; k++) { Host.Press(KeyCode.C); Engine.Step(8); }
        Engine.Step(10);
        Assert.Equal(1, tutorial.acciones[1].tries);
        // Control drops when the final cutscene starts; up to 200 frames are allowed for that.
        for (int i = 0; i < 200 && hero.PLAYERCONTROLLED; i++) Engine.Step();
        Assert.False(tutorial.isTutorialActive);
        Assert.False(hero.PLAYERCONTROLLED);
        // It then returns when the cutscene ends, after which the cutscene object must be switched
        // off.
        for (int i = 0; i < 200 && !hero.PLAYERCONTROLLED; i++) Engine.Step();
        Assert.False(tutorial.cinematicaFinal.gameObject.activeSelf);
        // After 400 more frames, no further instruction bubble may show once the tutorial is over.
        Engine.Step(400);
        Assert.False(bubble.IsDialogVisible());
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// Uses a real Steam session and a fresh save folder, so both unlock state and persistence can
    /// be checked from a clean start.
    /// </summary>
    [Fact]
    public void M16_AchievementUnlocksOnceReachesSteamAndIsSaved()
    {
        NewSaveFolder();
        // The try/finally stops Steam even when an assertion fails, so a failed test leaves no
        // session open.
        SteamManager.Start(480);
        try
        {
            BootWithCinematics();
            RandallAchievementComponent achievements = RandallGame.Instance.AchievementManager;
            bool onSteam;
            // Passing true clears achievements along with stats, so the Steam-side check below
            // starts from locked.
            Steamworks.SteamUserStats.ResetAllStats(true);

            // Picking up this item is what unlocks WhoAmI; the test then expects it unlocked both
            // in the game and on Steam.
            RandallGame.Instance.CharData.AddItem(RandallCharItems.FotoRandall);
            Assert.True(achievements.GetAchievement(RandallAchievementComponent.AchievementWhoAmI).IsUnlocked);
            Steamworks.SteamUserStats.GetAchievement(AchievementManager.WHO_AM_I, out onSteam);
            Assert.True(onSteam);

            // Unlocking HardMode5 must not unlock HardMode10 too.
            achievements.UnlockAchievement(RandallAchievementComponent.AchievementHardMode5Fight, 1);
            Assert.True(achievements.GetAchievement(RandallAchievementComponent.AchievementHardMode5Fight).IsUnlocked);
            Assert.False(achievements.GetAchievement(RandallAchievementComponent.AchievementHardMode10Fight).IsUnlocked);

            // Unlocked already: it is not sent to Steam again.
            Steamworks.SteamUserStats.ResetAllStats(true);
            achievements.UnlockAchievement(RandallAchievementComponent.AchievementWhoAmI);
            Steamworks.SteamUserStats.GetAchievement(AchievementManager.WHO_AM_I, out onSteam);
            Assert.False(onSteam);

            // Saves, gives the write 20 frames, then boots again so the unlock must come back from
            // the saved file.
            RandallGame.Instance.SaveGame();
            Engine.Step(20);
            BootWithCinematics();
            Assert.True(RandallGame.Instance.AchievementManager.GetAchievement(RandallAchievementComponent.AchievementHardMode5Fight).IsUnlocked);
            Assert.Null(Engine.LastException);
        }
        finally { SteamManager.Stop(); }
    }

    /// <summary>
    /// The hero's level with what else the start scene keeps: the save (loaded), the frame manager, Steam's achievement
    /// manager and the tutorial frame, and the map with one area map (an icon 12 tiles right of the hero).
    /// </summary>
    static randallCharacterController World(Action scene = null)
    {
        // Everything in the callback is built while the hero's level is set up, so it exists
        // before the level's first frame.
        Rig.Hero(0f, () =>
        {
            GameObject.Find("RandallGame").GetComponent<RandallGame>().enabled = true;
            GameObject ui = new GameObject("UI");
            // The input manager is set on a private field, so the frame manager uses this same
            // instance.
            Host.Set(ui.AddComponent<UIFrameManager>(), "_InputManager", ui.AddComponent<UIInputManager>());
            new GameObject("Steam").AddComponent<AchievementManager>();

            GameObject area = new GameObject("AreaMap");
            // The area map needs a tile map for its colour channel, which Tile reads.
            area.AddComponent<tk2dTileMap>();
            area.AddComponent<GameSceneMap>();
            GameObject icon = Host.Child(area, "Icon");
            icon.transform.position = new Vector3(52f, 10f, 0f);
            icon.AddComponent<GameMapIcon>();
            // The area map becomes a prefab and is listed in the map controller, so the controller
            // creates it at runtime.
            Engine.MakePrefab(area);
            GameObject map = GameObject.Find("GameMap");
            Host.Set(map.GetComponent<GameMapController>(), "sceneMapPrefabList", new System.Collections.Generic.List<GameSceneMap> { area.GetComponent<GameSceneMap>() });
            // The global map gets a level-0 entry named Prison.
            Host.Canvas(GameObject.Find("GlobalMap"), "Level0").AddComponent<GameMapUIGlobalIcon>().mapName = "Prison";
            GameObject level = new GameObject("MapData");
            GameMapTransform mt = level.AddComponent<GameMapTransform>();
            // The world box spans 80 by 20 units, the same size as the map it is drawn onto.
            mt.minWorldLocation = new Vector3(-40f, -10f, 0f);
            mt.maxWorldLocation = new Vector3(40f, 10f, 0f);
            mt.maxMapLocation = new Vector2(80f, 20f);
            level.AddComponent<GameMapGlobalData>().mapId = 0;

            // A short fade time keeps screen transitions to a few frames.
            GameObject.Find("BlackScreen").GetComponent<BlackScreenController>().CleanScreenTime = 0.2f;
            GameObject tutorials = new GameObject("Tutorials");
            TutorialMenu panel = Host.Canvas(tutorials, "MapPanel").AddComponent<TutorialMenu>();
            Host.Child(panel.gameObject, "Fondo").AddComponent<Image>();
            // The map panel's "you are here" image is where a kiosk's position fields are applied.
            panel.youAreHereImage = Host.Child(panel.gameObject, "YouAreHere").AddComponent<Image>();
            Host.Set(panel, "_TutorialType", TutorialType.Mapa_Prision_Seccion1);
            tutorials.AddComponent<TutorialFrame>();
            // Runs last, so a test's extra objects can use everything built above.
            if (scene != null) scene();
        });
        // Switched off after setup, so the gauges take no part in these tests.
        GameObject.Find("CharBars").SetActive(false); // the gauges are not part of these jobs
        return Rig.Cc;
    }

    /// <summary>
    /// Reads one tile's colour from the area map's colour channel, stored in chunks of 32 by 32
    /// tiles with four chunks per row.
    /// </summary>
    static Color32 Tile(GameSceneMap map, int x, int y)
    {
        // Example: tile (45, 10) is in chunk (10 / 32) * 4 + 45 / 32 = 0 * 4 + 1 = chunk 1.
        tk2dRuntime.TileMap.ColorChunk chunk = map.ColorChannel.chunks[(y / 32) * 4 + x / 32];
        // A chunk with no colours counts as all white; otherwise rows are 33 entries wide, so (45,
        // 10) reads entry (10 % 32) * 33 + 45 % 32 = 330 + 13 = 343.
        return chunk.colors.Length == 0 ? new Color32(255, 255, 255, 255) : chunk.colors[(y % 32) * 33 + x % 32];
    }

    /// <summary>
    /// Opening the map pauses the game by setting time scale to 0 and takes input; closing it must
    /// restore both.
    /// </summary>
    [Fact]
    public void M14_MapKeyOpensAndClosesTheAreaMap()
    {
        World();
        GameMapController maps = GameMapController.Instance;
        // Tab is held for two frames, so its press is seen, then one more frame lets the map open.
        Rig.Hold(2, KeyCode.Tab);
        Engine.Step();
        Assert.True(maps.IsShowingUI);
        Assert.Same(maps, UIFrameManager.Instance.InputManager.Frame);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Rig.Cc.PLAYERCONTROLLED);

        Rig.Hold(2, KeyCode.Tab);
        // Ten frames after the second Tab let the map close and hand input back to the HUD.
        Engine.Step(10);
        Assert.False(maps.IsShowingUI);
        Assert.Equal(1f, Time.timeScale);
        Assert.IsType<RandallHUDSetup>(UIFrameManager.Instance.InputManager.Frame);
        Assert.True(Rig.Cc.PLAYERCONTROLLED);
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// Covers the reveal of map tiles and icons by walking, a kiosk showing the map panel, and both
    /// surviving a save and a reload.
    /// </summary>
    [Fact]
    public void M15_WalkingRevealsTilesAndIconsWhichSurviveASaveAndLoad()
    {
        MaquinaMapa kiosk = null;
        World(() =>
        {
            GameObject go = new GameObject("MapKiosk");
            // The kiosk starts at x 10, away from where the hero first walks; it is moved onto him
            // later.
            go.transform.position = new Vector3(10f, 1f, 0f);
            go.AddComponent<BoxCollider>().isTrigger = true;
            kiosk = go.AddComponent<MaquinaMapa>();
            kiosk.InputSprite = Host.Child(go, "Prompt");
            kiosk.MostrarMapa = TutorialType.Mapa_Prision_Seccion1;
            // These fields must end up as the "you are here" image's position, as (120, 40, 0).
            kiosk.YouAreHere_xPos = 120f;
            kiosk.YouAreHere_yPos = 40f;
        });
        GameSceneMap map = GameMapController.Instance.MapList[0];
        GameMapIcon icon = map.IconList[0];
        // At the start, tile column 40, where the hero stands, is black (revealed), while column
        // 45 is still white (hidden) and the icon unfound.
        Assert.Equal(Color.black, (Color)Tile(map, 40, 10));
        Assert.Equal(Color.white, (Color)Tile(map, 45, 10));
        Assert.False(icon.WasFound);

        // After 40 frames of walking right, the hero must be past x 4, and column 45 and the icon
        // must now be revealed.
        Rig.Hold(40, KeyCode.RightArrow);
        Engine.Step(10);
        Assert.True(Rig.Cc.transform.position.x > 4f);
        Assert.Equal(Color.black, (Color)Tile(map, 45, 10));
        Assert.True(icon.WasFound);

        // The kiosk shows the map panel with "you are here" and gives control back when it closes.
        kiosk.transform.position = Rig.Cc.transform.position + Vector3.up;
        Engine.Step();
        // Holding C for two frames uses the kiosk, which opens the map panel and takes control.
        Rig.Hold(2, KeyCode.C);
        Assert.True(TutorialFrame.Instance.IsShowingTutorial);
        Assert.Equal(new Vector3(120f, 40f, 0f), TutorialFrame.Instance.GetComponentInChildren<TutorialMenu>().youAreHereImage.rectTransform.position);
        Assert.False(Rig.Cc.PLAYERCONTROLLED);
        Host.Press(KeyCode.Return);
        Engine.Step(3);
        Assert.False(TutorialFrame.Instance.IsShowingTutorial);
        Assert.True(Rig.Cc.PLAYERCONTROLLED);

        RandallGame.Instance.SaveGame();
        Engine.Step(20);
        // The respawn at x -30 is far from tile column 45, so that column can only be black if the
        // saved reveal was loaded.
        World(() => GameObject.Find("SpawnPoint").transform.position = new Vector3(-30f, 0f, 0f));
        map = GameMapController.Instance.MapList[0];
        // The file is deleted after the reload has read it, so cleanup does not affect the checks
        // below.
        File.Delete(Path.Combine(Rig.SaveFolder, "RandallData.dat"));
        Assert.Equal(Color.black, (Color)Tile(map, 45, 10));
        Assert.True(map.IconList[0].WasFound);
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// A kiosk whose section has no panel in the level must still open the tutorial frame without
    /// errors and close it on Return.
    /// </summary>
    [Fact]
    public void M15_KioskOfASectionWithoutAMapPanelStillClosesAndGivesControlBack()
    {
        World(() =>
        {
            GameObject go = new GameObject("MapKiosk");
            // At x 0 the kiosk sits on the hero from the first frame, so no walking is needed.
            go.transform.position = new Vector3(0f, 1f, 0f);
            go.AddComponent<BoxCollider>().isTrigger = true;
            MaquinaMapa kiosk = go.AddComponent<MaquinaMapa>();
            kiosk.InputSprite = Host.Child(go, "Prompt");
            kiosk.MostrarMapa = TutorialType.Mapa_Academia_Seccion1;   // no panel of this section in the level
        });
        Engine.Step(5);
        Rig.Hold(2, KeyCode.C);
        Assert.Null(Engine.LastException);
        Assert.True(TutorialFrame.Instance.IsShowingTutorial);
        Assert.Same(TutorialFrame.Instance, UIFrameManager.Instance.InputManager.Frame);
        Assert.False(Rig.Cc.PLAYERCONTROLLED);
        Host.Press(KeyCode.Return);
        Engine.Step(3);
        Assert.False(TutorialFrame.Instance.IsShowingTutorial);
        Assert.IsType<RandallHUDSetup>(UIFrameManager.Instance.InputManager.Frame);
        Assert.True(Rig.Cc.PLAYERCONTROLLED);
        Assert.Null(Engine.LastException);
    }

    static void PlayUntilControlReturns()
    {
        // Steps until the player both controls the hero and can pause, capped at 300 frames so a
        // stuck cinematic fails the test instead of hanging it.
        for (int i = 0; i < 300 && !(Rig.Cc.PLAYERCONTROLLED && Rig.Cc.CAN_PAUSE); i++) Engine.Step();
    }

    /// <summary>
    /// A blank video must end by itself; a 60-second one must be skipped by C twice, the first
    /// press showing the skip button and the second ending it.
    /// </summary>
    [Fact]
    public void M9_VideoCinematicEndsOrIsSkippedWithJabTwice()
    {
        World();
        Resources.Add("Cinematics/Cinematic_Long", new MovieTexture { duration = 60f });
        CinematicController.Instance.Play("Cinematic_Blank");
        // Starting a video takes both control and the ability to pause.
        Assert.False(Rig.Cc.PLAYERCONTROLLED);
        Assert.False(Rig.Cc.CAN_PAUSE);
        PlayUntilControlReturns();
        Assert.True(Rig.Cc.PLAYERCONTROLLED && Rig.Cc.CAN_PAUSE);

        CinematicController.Instance.Play("Cinematic_Long");
        // After 40 frames the 60-second clip is still playing, so any stop below comes from the
        // skip.
        Engine.Step(40);
        CinematicScreenControllerPC screen = CinematicScreenControllerPC.Instance;
        Assert.True(screen.IsPlaying);
        Host.Press(KeyCode.C);
        Assert.True(screen.SkipButton.activeSelf);
        Assert.True(screen.IsPlaying);
        Host.Press(KeyCode.C);
        // The second press ends playback at once, without extra frames.
        Assert.False(screen.IsPlaying);
        PlayUntilControlReturns();
        Assert.True(Rig.Cc.PLAYERCONTROLLED && Rig.Cc.CAN_PAUSE);
        // Control and pause must return, and the video screen must be hidden again.
        Assert.False(screen.Screen.activeSelf);
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// Builds a level with the ending trigger and its two ending videos, gives the listed items,
    /// then activates the trigger.
    /// </summary>
    static EndGameTrigger Ending(params RandallCharItems[] items)
    {
        TriggerMovies bad = null, good = null;
        GameObject end = null;
        World(() =>
        {
            GameObject movies = new GameObject("Movies");
            // Both endings point to the same credits video, which is marked as credits.
            TriggerMovies credits = movies.AddComponent<TriggerMovies>();
            credits.VideoName = "Credits";
            credits.IsCredits = true;
            bad = Host.Child(movies, "Bad").AddComponent<TriggerMovies>();
            bad.VideoName = "BadEnding";
            bad.credits = credits;
            good = Host.Child(movies, "Good").AddComponent<TriggerMovies>();
            good.VideoName = "GoodEnding";
            good.credits = credits;
            end = new GameObject("EndGame");
            // The ending object starts inactive, so its trigger added later cannot start before
            // the items are given.
            end.SetActive(false);
        });
        // Items are given before the trigger is added and the object switched on, so the trigger
        // sees the full inventory when it starts.
        foreach (RandallCharItems item in items) RandallGame.Instance.CharData.AddItem(item);
        EndGameTrigger trigger = end.AddComponent<EndGameTrigger>();
        trigger.badEnding = bad;
        trigger.goodEnding = good;
        end.SetActive(true);
        // 110 frames let the trigger choose an ending, update the save and start the video.
        Engine.Step(110);
        return trigger;
    }

    [Fact]
    public void M12_EndingSetsTheGameFinishedAndPicksTheEndingFromAllTheCollectibles()
    {
        // With all four collectibles, the test expects ThisIsTheEnd unlocked and AllThisPower
        // still locked.
        Ending(RandallCharItems.Periodico, RandallCharItems.FotoPrensa, RandallCharItems.FotoLavaman, RandallCharItems.FotoRandall);
        RandallAchievementComponent achievements = RandallGame.Instance.AchievementManager;
        Assert.True(RandallGame.Instance.Save.normalGameFinished);
        Assert.True(achievements.GetAchievement(RandallAchievementComponent.AchievementThisIsTheEnd).IsUnlocked);
        Assert.False(achievements.GetAchievement(RandallAchievementComponent.AchievementAllThisPower).IsUnlocked);
        // The ending video is followed by the credits.
        for (int i = 0; i < 300 && !CinematicController.Instance.IsCredits; i++) Engine.Step();
        Assert.True(CinematicController.Instance.IsCredits);

        // Only the last collectible used to decide.
        Ending(RandallCharItems.FotoRandall);
        achievements = RandallGame.Instance.AchievementManager;
        Assert.True(RandallGame.Instance.Save.normalGameFinished);
        Assert.True(achievements.GetAchievement(RandallAchievementComponent.AchievementAllThisPower).IsUnlocked);
        Assert.False(achievements.GetAchievement(RandallAchievementComponent.AchievementThisIsTheEnd).IsUnlocked);
        // Removes the save that marks the game finished.
        File.Delete(Path.Combine(Rig.SaveFolder, "RandallData.dat"));
    }

    /// <summary>
    /// Three teleports on level 0: Cell (1) and Yard (2) locked, Roof (3) unlocked, with the
    /// station using Cell's ID.
    /// </summary>
    [Fact]
    public void M13_TeleportListRowsOfUnlockedTeleportsTravelLockedOnesAreIgnored()
    {
        World(() =>
        {
            LevelNavigationData nav = GameObject.Find("RandallLevelData").transform.Find("Level0").GetComponent<LevelNavigationData>();
            RandallLevelTeleportData cell = new RandallLevelTeleportData();
            cell.name = "Cell";
            cell.teleportId = 1;
            RandallLevelTeleportData yard = new RandallLevelTeleportData();
            yard.name = "Yard";
            yard.teleportId = 2;
            yard.spawnId = 2;
            RandallLevelTeleportData roof = new RandallLevelTeleportData();
            roof.name = "Roof";
            roof.teleportId = 3;
            roof.spawnId = 3;
            // Only Roof starts unlocked.
            roof.isUnlocked = true;
            Host.Set(nav, "teleportDataList", new System.Collections.Generic.List<RandallLevelTeleportData> { cell, yard, roof });
            // The level itself must be unlocked for its teleports to appear in the list.
            nav.isUnlocked = true;
        });
        // The current level is set to 0 so the station's ID refers to this level's list.
        RandallGame.Instance.CurrentLevel = 0;
        GameObject station = new GameObject("Teleporter");
        station.transform.position = new Vector3(0f, 1f, 0f);
        station.AddComponent<BoxCollider>().isTrigger = true;
        station.AddComponent<TriggerCheckpoint>();
        Host.Set(station.AddComponent<TriggerTeleporterGlobal>(), "teleportId", 1);
        Engine.Step(2);
        GameMapController maps = GameMapController.Instance;
        // Space at the station opens the map and, as the next check expects, unlocks Cell, the
        // station's own teleport.
        Host.Press(KeyCode.Space);
        Engine.Step(10);
        Assert.True(maps.IsShowingUI);
        Assert.Same(maps, UIFrameManager.Instance.InputManager.Frame);
        Assert.True(RandallGame.Instance.LevelData.GetLevelNavigationData(0).TeleportDataList[0].isUnlocked);
        // Return opens the teleport list.
        Host.Press(KeyCode.Return);
        GameMapUITeleportList list = maps.GetComponentInChildren<GameMapUITeleportList>();
        Assert.True(list.gameObject.activeSelf);

        // One Down moves to Yard, which is locked, so Return must leave the map open without
        // travelling.
        Host.Press(KeyCode.DownArrow);
        Host.Press(KeyCode.Return);
        Assert.True(maps.IsShowingUI);
        // A second Down moves to Roof; Return must close the list and start the travel.
        Host.Press(KeyCode.DownArrow);
        Host.Press(KeyCode.Return);
        Assert.False(list.gameObject.activeSelf);
        Engine.Step(100);
        // After 100 frames the hero must stand at Roof's spawn point 3, at about x 30.
        Assert.InRange(Rig.Cc.transform.position.x, 29f, 31f);   // the level's spawn point 3
        Assert.Equal(3, RandallGame.Instance.CurrentSpawnPoint);
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// Makes one cheat row under a page: a child object with its action and its own label.
    /// </summary>
    static RandallCheatHelperItem CheatRow(GameObject page, string name, RandallCheatHelperAction action)
    {
        RandallCheatHelperItem item = Host.Child(page, name).AddComponent<RandallCheatHelperItem>();
        item.itemAction = action;
        item.itemText = item.gameObject.AddComponent<Text>();
        return item;
    }

    /// <summary>
    /// K must open the cheat list and take control; three rows restore health, toggle wall
    /// collision and save, and Backspace then K closes it.
    /// </summary>
    [Fact]
    public void M17_CheatsKeyOpensTheListAndRowsDoWhatTheySay()
    {
        World(() =>
        {
            GameObject cheats = new GameObject("Cheats");
            RandallCheatFrame frame = cheats.AddComponent<RandallCheatFrame>();
            frame.cheatListCanvas = Host.Canvas(cheats, "List").AddComponent<RandallCheatList>();
            frame.cheatListCanvas.contentPanel = Host.Child(frame.cheatListCanvas.gameObject, "Content");
            frame.cheatListCanvas.scrollPanel = frame.cheatListCanvas.gameObject.AddComponent<ScrollRect>();
            // The prefab gets its row component after it is made a prefab, so each list row
            // created from it carries one.
            frame.cheatListCanvas.listItemPrefab = Engine.MakePrefab(new GameObject("CheatRow"));
            frame.cheatListCanvas.listItemPrefab.AddComponent<RandallCheatListItem>();
            RandallCheatHelper page = Host.Canvas(cheats, "Player").AddComponent<RandallCheatHelper>();
            page.cheatName = "Player";
            CheatRow(page.gameObject, "Life", RandallCheatHelperAction.RecoverAllHP);
            CheatRow(page.gameObject, "Walls", RandallCheatHelperAction.ToggleWalCollision);
            CheatRow(page.gameObject, "Save", RandallCheatHelperAction.SaveGame);
            frame.cheatCanvasList.Add(page);
        });
        // Health drops to 1, so a restore to the maximum is visible.
        Rig.Cc.LifeGauge.CurrentValue = 1f;
        // The starting wall-collision value is kept, so the toggle can be checked against it.
        bool walls = Rig.Cc.hasWallCollision;

        Host.Press(KeyCode.K);
        Assert.Same(RandallCheatFrame.Instance, UIFrameManager.Instance.InputManager.Frame);
        Assert.False(Rig.Cc.PLAYERCONTROLLED);
        // The two Returns are expected to reach and run the Life row, which restores health to the
        // gauge's maximum.
        Host.Press(KeyCode.Return);
        Host.Press(KeyCode.Return);
        Assert.Equal(Rig.Cc.LifeGauge.CurrentMaxValue, Rig.Cc.LifeGauge.CurrentValue);
        // Down and Return on the next row must flip wall collision.
        Host.Press(KeyCode.DownArrow);
        Host.Press(KeyCode.Return);
        Assert.NotEqual(walls, Rig.Cc.hasWallCollision);
        Host.Press(KeyCode.DownArrow);
        Host.Press(KeyCode.Return);
        // Twenty frames let the save finish; after that the save no longer counts as new.
        Engine.Step(20);
        Assert.False(RandallGame.Instance.Save.isNew);

        // Backspace steps back out of the list before K closes the cheats, handing input back to
        // the HUD and control to the player.
        Host.Press(KeyCode.Backspace);
        Host.Press(KeyCode.K);
        Assert.IsType<RandallHUDSetup>(UIFrameManager.Instance.InputManager.Frame);
        Assert.True(Rig.Cc.PLAYERCONTROLLED);
        File.Delete(Path.Combine(Rig.SaveFolder, "RandallData.dat"));
        Assert.Null(Engine.LastException);
    }
}
