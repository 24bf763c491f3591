/*
 * Drives the game through its start, saving and menu flows the way a player would: it boots the
 * game with Host.Boot or builds a level with Rig, presses keys with Host.Press, runs frames with
 * Engine.Step, then checks the active scene, the menu canvases, the save in memory and the file
 * "RandallData.dat". Every test first points PERSISTENT_DATA_PATH at a fresh temp folder, directly
 * or through BootWithSave or Level, so saves and PlayerPrefs from other tests don't leak in. The
 * tests share static state: the scenes, singletons such as RandallGame.Instance, the held keys and
 * the input devices. That is why test parallelization is turned off for the whole assembly.
 * BootWithSave writes a chosen save and boots again, Level builds a Rig level whose game instance
 * loads from a new folder, and OldMenus builds the legacy slot menus.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Jobs S1-S19: start, saving and menus.
public class StartTests
{
    /// <summary>
    /// Names a folder from a GUID, which cannot clash with another test's, and points the game's
    /// persistent data path at it. This method does not create the folder itself. It returns the
    /// path so a test can look for RandallData.dat inside it.
    /// </summary>
    static string NewSaveFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "save-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
        // PlayerPrefs are read again after the path changes, as Rig.Hero also does after setting
        // its own folder.
        PlayerPrefs.Reload();
        return dir;
    }

    /// <summary>Boots the game as the start does and runs frames until it stands in the main menu.</summary>
    internal static void BootToMainMenu()
    {
        // Runs at most 1000 frames and stops as soon as the main menu scene is active. The 100
        // extra frames let the menu settle before keys are pressed. The assert fails the test if
        // 1000 frames were not enough.
        Host.Boot();
        for (int i = 0; i < 1000 && SceneManager.GetActiveScene().name != Host.MainMenuScene; i++) Engine.Step();
        Engine.Step(100);
        Assert.Equal(Host.MainMenuScene, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void S1_FirstBootWritesNoSaveNewGameWritesItTheNextBootLoadsIt()
    {
        string file = Path.Combine(NewSaveFolder(), "RandallData.dat");
        BootToMainMenu();
        // Booting alone on an empty folder writes no file, and the save in memory is marked new.
        Assert.False(File.Exists(file));
        Assert.True(RandallGame.Instance.Save.isNew);
        // The first Return leaves the press-start screen for the main menu, as S2 checks.
        Host.Press(KeyCode.Return);
        // With no save on disk, Continue is greyed out.
        Assert.True(Menu.MainMenuCanvas.continueButton.Disabled);
        // Changed in memory only. The value can reach the file only through the new-game path, and
        // the second boot below checks that it did.
        RandallGame.Instance.Save.musicVolume = 40;
        Host.Press(KeyCode.Return);             // NEW GAME: no save yet, so it does not ask
        StepUntil(() => SceneManager.GetActiveScene().name == Host.LevelScenes[0]);
        Assert.True(File.Exists(file));

        // The second boot reads the file that the new game wrote in the same folder, so the save
        // is no longer new and the volume of 40 survives.
        BootToMainMenu();
        Assert.False(RandallGame.Instance.Save.isNew);
        Assert.Equal(40, RandallGame.Instance.Save.musicVolume);
        Host.Press(KeyCode.Return);
        // Once a save exists, Down from the first entry stops on Continue. On a new save it skips
        // ahead to Options instead, as S5 shows.
        Host.Press(KeyCode.DownArrow);
        Assert.True(Menu.MainMenuCanvas.continueButton.Selected);
    }

    [Fact]
    public void S1_NewGameReachesALevelWhoseHeroAnswersTheKeys()
    {
        NewSaveFolder();
        BootToMainMenu();
        Host.Press(KeyCode.Return);
        Host.Press(KeyCode.Return);             // NEW GAME
        // Waits until level 0 is active and the loading image is gone, the point at which the
        // player gets control.
        StepUntil(() => SceneManager.GetActiveScene().name == Host.LevelScenes[0] && !UILoadingImage.Instance.gameObject.activeSelf);
        Assert.True(MainSceneController.HasFinishedStartup);
        randallCharacterController hero = GameObject.Find("RandallCC").GetComponent<randallCharacterController>();
        // A new save names spawn point 0, so the hero must stand exactly on the scene's
        // SpawnPoint.
        Assert.Equal(GameObject.Find("SpawnPoint").transform.position, hero.transform.position);   // the one the save names (0)
        // Twenty frames of Right must carry him more than one unit.
        Rig.Hold(20, KeyCode.RightArrow);
        Assert.True(hero.transform.position.x > 1f, "x=" + hero.transform.position.x);
        // Pausing takes control away from the hero, and resuming gives it back.
        Host.Press(KeyCode.P);
        Assert.True(RandallHUDFrame.Instance.IsPaused);
        Assert.False(hero.PLAYERCONTROLLED);
        Host.Press(KeyCode.P);                  // resumes: the level's cinematics are not playing, so he has control again
        Assert.True(hero.PLAYERCONTROLLED);
        // Space is held for 10 frames, which must lift him more than one unit.
        Input.SetKey(KeyCode.Space, true);
        Engine.Step(10);
        Input.SetKey(KeyCode.Space, false);
        Assert.True(hero.transform.position.y > 1f, "y=" + hero.transform.position.y);
        // Engine.LastException stays null only if no game code threw during the frames run.
        Assert.Null(Engine.LastException);
    }

    /// <summary>The hero has control: he moves right while Right is held.</summary>
    internal static void AnswersRight(randallCharacterController hero)
    {
        // Remembers x first, so the check measures only the movement made while Right was held.
        float x = hero.transform.position.x;
        Rig.Hold(20, KeyCode.RightArrow);
        Assert.True(hero.PLAYERCONTROLLED);
        Assert.True(hero.transform.position.x > x + 1f, "x=" + x + " -> " + hero.transform.position.x);
    }

    static void StepUntil(Func<bool> done)
    {
        // Runs at most 2000 frames and stops early once done() is true. The final assert checks
        // done() once more, so a timeout fails the test rather than passing silently.
        for (int i = 0; i < 2000 && !done(); i++) Engine.Step();
        Assert.True(done());
    }

    /// <summary>
    /// Looked up again on every access because each boot builds a new main menu frame.
    /// FindObjectOfType gives null when none exists.
    /// </summary>
    static RandallMainMenuFrame Menu { get { return UnityEngine.Object.FindObjectOfType<RandallMainMenuFrame>(); } }

    /// <summary>Boots on a fresh save folder, lets <paramref name="edit"/> change the save, writes it at level/spawn/room and boots again.</summary>
    static string BootWithSave(Action<RandallGame> edit, int level = 1, int spawn = 0, int room = 0)
    {
        // The first boot gives a RandallGame whose save the edit action changes. SaveGame writes
        // it at the given level, spawn point and room, and the 20 frames let that save run before
        // the second boot loads it from the same folder.
        string dir = NewSaveFolder();
        BootToMainMenu();
        edit(RandallGame.Instance);
        RandallGame.Instance.SaveGame(level, spawn, room);
        Engine.Step(20);
        BootToMainMenu();
        return dir;
    }

    [Fact]
    public void S2_PressStartShowsTheMainMenu()
    {
        NewSaveFolder();
        BootToMainMenu();
        // Right after the boot, only the press-start canvas is showing.
        Assert.True(Menu.PressStartCanvas.IsShowingCanvas);
        Host.Press(KeyCode.Return);
        Assert.True(Menu.MainMenuCanvas.IsShowingCanvas);
        Assert.False(Menu.PressStartCanvas.IsShowingCanvas);
    }

    [Fact]
    public void S3_NewGameAsksFirstThenResetsTheSaveAndTravelsToLevelZero()
    {
        // Stored with music at 30, credits at 500, level 2, spawn point 3 and room 1.
        string dir = BootWithSave(g => { g.Save.musicVolume = 30; g.CharData.Credits = 500; }, 2, 3, 1);
        string file = Path.Combine(dir, "RandallData.dat");
        // Kept so the test can prove that Cancel leaves the file untouched.
        DateTime written = File.GetLastWriteTimeUtc(file);
        Host.Press(KeyCode.Return);
        Host.Press(KeyCode.Return);             // NEW GAME: a save exists, so it asks
        Assert.True(Menu.NewGameDialog.IsShowingCanvas);
        // In the confirmation dialog, Right moves to Cancel.
        Host.Press(KeyCode.RightArrow);         // Cancel
        Host.Press(KeyCode.Return);
        Assert.True(Menu.MainMenuCanvas.IsShowingCanvas);
        // After Cancel the credits are still 500, both in memory and on disk, since the write time
        // is unchanged.
        Assert.Equal(500f, RandallGame.Instance.Save.credits);
        Assert.Equal(written, File.GetLastWriteTimeUtc(file));

        Host.Press(KeyCode.Return);
        // Left goes back to the dialog's confirm button, and Return accepts the reset.
        Host.Press(KeyCode.LeftArrow);
        Host.Press(KeyCode.Return);             // Continue
        StepUntil(() => SceneManager.GetActiveScene().name == Host.LevelScenes[0]);
        BootToMainMenu();                       // the reset save is on disk
        RandallSaveObject save = RandallGame.Instance.Save;
        // After the reset, the volume of 30 is kept while the level and credits drop to 0.
        Assert.Equal(new[] { 30f, 0f, 0f }, new[] { save.musicVolume, save.currentLevel, save.credits });
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void S3_NewGameLocksTheLevelsTheOldSaveHadUnlocked()
    {
        // Level 2 is unlocked in the stored save, and the next line checks that the boot loaded
        // it.
        BootWithSave(g => g.LevelData.GetLevelNavigationData(2).isUnlocked = true);
        Assert.True(RandallGame.Instance.LevelData.GetLevelNavigationData(2).isUnlocked);
        Host.Press(KeyCode.Return);
        Host.Press(KeyCode.Return);             // NEW GAME
        // Return confirms the new game over the existing save.
        Host.Press(KeyCode.Return);             // yes, over the save
        StepUntil(() => SceneManager.GetActiveScene().name == Host.LevelScenes[0]);
        // Level 2 is locked again, first in memory and, after the boot below, in the file written
        // for the new game.
        Assert.False(RandallGame.Instance.LevelData.GetLevelNavigationData(2).isUnlocked);
        BootToMainMenu();                       // and so in the save written for the new game
        Assert.False(RandallGame.Instance.LevelData.GetLevelNavigationData(2).isUnlocked);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void S4_HardModeChosenAfterAFinishedGameIsSaved()
    {
        // A finished normal game makes NEW GAME open the mode selection first.
        BootWithSave(g => g.Save.normalGameFinished = true);
        Host.Press(KeyCode.Return);
        Host.Press(KeyCode.Return);             // NEW GAME: mode selection, hard selected first
        Assert.True(Menu.GameModeSelectionDialog.IsShowingCanvas);
        // Return picks the mode that is selected first, hard, and the overwrite dialog follows.
        Host.Press(KeyCode.Return);
        Assert.True(Menu.NewGameDialog.IsShowingCanvas);
        Host.Press(KeyCode.Return);
        StepUntil(() => SceneManager.GetActiveScene().name == Host.LevelScenes[0]);
        BootToMainMenu();
        // Hard mode is saved, and the finished flag carries over into the new game.
        Assert.True(RandallGame.Instance.Save.isHardMode);
        Assert.True(RandallGame.Instance.Save.normalGameFinished);
    }

    [Fact]
    public void S5_ContinueTravelsToTheSavedPlaceAndIsSkippedOnANewSave()
    {
        // On a new save, Down from the first entry skips the disabled Continue and lands on
        // Options.
        NewSaveFolder();
        BootToMainMenu();
        Host.Press(KeyCode.Return);
        Host.Press(KeyCode.DownArrow);
        Assert.True(Menu.MainMenuCanvas.optionButton.Selected);
        Assert.True(Menu.MainMenuCanvas.continueButton.Disabled);

        // Saved at level 2, spawn point 3 and room 4. The values are distinct so that a swapped
        // field would show up in the assert below.
        BootWithSave(g => { }, 2, 3, 4);
        Host.Press(KeyCode.Return);
        Host.Press(KeyCode.DownArrow);
        Assert.True(Menu.MainMenuCanvas.continueButton.Selected);
        Host.Press(KeyCode.Return);
        StepUntil(() => SceneManager.GetActiveScene().name == Host.LevelScenes[2]);
        Assert.Equal(new[] { 2, 3, 4 }, new[] { RandallGame.Instance.CurrentLevel, RandallGame.Instance.CurrentSpawnPoint, RandallGame.Instance.CurrentRoomId });
    }

    [Fact]
    public void S6_TravelGoesThroughTheLoadingSceneAndIgnoresASecondStart()
    {
        NewSaveFolder();
        BootToMainMenu();
        var scenes = new System.Collections.Generic.List<string>();
        // Host.ExtraScene is called with each scene name as it loads, so the list records the
        // order of loads.
        Host.ExtraScene = scenes.Add;
        // A single frame after TravelToLevel, the game already reports that it is loading.
        RandallGame.Instance.TravelToLevel(1, 0, 0);
        Engine.Step();
        Assert.True(RandallGame.Instance.IsLoadingLevel);
        // Starting a new game while a travel is under way must change nothing. Level 1 is still
        // reached, and only two scenes load.
        RandallGame.Instance.StartNewGame();
        StepUntil(() => SceneManager.GetActiveScene().name == Host.LevelScenes[1]);
        // The loading image stays up until startup has finished, and it goes away after that.
        StepUntil(() => MainSceneController.HasFinishedStartup);         // the level's EncounterController reports it
        Assert.True(UILoadingImage.Instance.gameObject.activeSelf);     // shown until then
        StepUntil(() => !UILoadingImage.Instance.gameObject.activeSelf);
        // Exactly the loading scene, then level 1. A second load caused by StartNewGame would add
        // entries here.
        Assert.Equal(new[] { Host.LoadingScene, Host.LevelScenes[1] }, scenes);
        Assert.False(RandallGame.Instance.IsLoadingLevel);
        Assert.Equal(1, RandallGame.Instance.CurrentLevel);
    }

    [Fact]
    public void S7_QuitAsksTheApplicationToQuit()
    {
        NewSaveFolder();
        BootToMainMenu();
        Host.Press(KeyCode.Return);
        // Up from the first entry wraps to the last entry, QUIT.
        Host.Press(KeyCode.UpArrow);            // wraps to QUIT
        Assert.False(Engine.QuitRequested);
        Host.Press(KeyCode.Return);
        // The quit request is seen only after Return is pressed on QUIT, not when QUIT is merely
        // selected.
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void S8_VolumesMoveByTenWithinZeroToHundredAndReachTheSaveFile()
    {
        NewSaveFolder();
        BootToMainMenu();
        Host.Press(KeyCode.Return);
        Host.Press(KeyCode.DownArrow);
        Host.Press(KeyCode.Return);             // OPTIONS
        Assert.True(Menu.OptionsCanvas.IsShowingCanvas);
        // Music steps by 10 and is capped at 100: 100 -> 90 -> 100 -> 100 (capped) -> 90.
        Host.Press(KeyCode.LeftArrow);          // music 100 -> 90
        Host.Press(KeyCode.RightArrow);
        Host.Press(KeyCode.RightArrow);         // stops at 100
        Host.Press(KeyCode.LeftArrow);
        Host.Press(KeyCode.DownArrow);          // FX
        // Twelve presses of Left take FX from 100 down to 0, where it stops, and one Right brings
        // it to 10.
        for (int i = 0; i < 12; i++) Host.Press(KeyCode.LeftArrow);
        Host.Press(KeyCode.RightArrow);
        Host.Press(KeyCode.DownArrow);          // voice
        Host.Press(KeyCode.LeftArrow);
        Func<int[]> volumes = () => new[] { RandallGame.Instance.Save.musicVolume, RandallGame.Instance.Save.fxVolume, RandallGame.Instance.Save.voiceVolume };
        Assert.Equal(new[] { 90, 10, 90 }, volumes());
        // The engine volumes are the save's values divided by 100: music 90 gives 0.9 for Psai,
        // and FX 10 gives 0.1 for MasterAudio.
        Assert.Equal(0.9f, PsaiCoreManager.Instance.volume, 3);
        Assert.Equal(0.1f, DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel, 3);
        Host.Press(KeyCode.Return);
        Assert.True(Menu.MainMenuCanvas.IsShowingCanvas);

        // Leaving the options does not write the file on its own. The next SaveGame does.
        RandallGame.Instance.SaveGame();        // the next save (a checkpoint, the shop) writes them to the file
        Engine.Step(20);
        // Reset to 1 so that the 0.1 seen after the boot can only come from the save being
        // applied, not from what was left in memory.
        DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel = 1f;
        BootToMainMenu();
        Assert.Equal(new[] { 90, 10, 90 }, volumes());
        Assert.Equal(0.1f, DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel, 3);
    }

    [Fact]
    public void S9_KeyBindingsEntryOpensTheBindingsList()
    {
        NewSaveFolder();
        BootToMainMenu();
        Host.Press(KeyCode.Return);
        Host.Press(KeyCode.DownArrow);
        // KEY BINDINGS is the entry just after OPTIONS, and it opens with its run-left button
        // selected.
        Host.Press(KeyCode.DownArrow);          // KEY BINDINGS, after OPTIONS
        Host.Press(KeyCode.Return);
        Assert.True(Menu.KeybindingsCanvas.IsShowingCanvas);
        Assert.True(Menu.KeybindingsCanvas.runleftButton.Selected);
        // Escape closes the bindings list and goes back to the main menu.
        Host.Press(KeyCode.Escape);
        Assert.True(Menu.MainMenuCanvas.IsShowingCanvas);
    }

    [Fact]
    public void S15_EraseRemovesTheSaveFile()
    {
        string dir = BootWithSave(g => { });
        RandallSaveComponent save = RandallGame.Instance.GetComponent<RandallSaveComponent>();
        // BootWithSave left a file behind. Deleting it clears both the component's flag and the
        // file on disk.
        Assert.True(save.SaveDataFound);
        save.DeleteSaveData();
        Assert.False(save.SaveDataFound);
        Assert.False(File.Exists(Path.Combine(dir, "RandallData.dat")));
    }

    /// <summary>A legacy menu page: its controller under the manager and mouse buttons under it.</summary>
    static T OldMenu<T>(MainMenuManager manager, int buttons) where T : MenuControllerBase
    {
        // Each page is a child named after its controller type. Pages are added to MenuList in
        // call order, and OldMenus depends on that order.
        GameObject page = Host.Child(manager.gameObject, typeof(T).Name);
        manager.MenuList.Add(page);
        T menu = page.AddComponent<T>();
        menu.ButtonList = new System.Collections.Generic.List<ButtonChanger>();
        for (int i = 0; i < buttons; i++)
        {
            GameObject b = Host.Child(page, "Button" + i);
            // Every button carries its own index and a ButtonChanger. Since they are appended in
            // order, ButtonList[i] is button i, which Click relies on.
            b.AddComponent<ButtonMouseTrigger>().IndexToSelect = i;
            menu.ButtonList.Add(b.AddComponent<ButtonChanger>());
        }
        return menu;
    }

    static GameObject Choice<T>(GameObject parent, Action<T> set) where T : Component
    {
        // The child is named after the component type, and the set action configures the
        // component. The GameObject is returned because the controllers' lists hold GameObjects.
        GameObject go = Host.Child(parent, typeof(T).Name);
        set(go.AddComponent<T>());
        return go;
    }

    static void Click(MenuControllerBase menu, int button)
    {
        // A frame before the click lets newly made objects wake. SendMessage delivers OnMouseDown
        // to the button's components, and the frame after lets the menu act on it.
        Engine.Step();
        menu.ButtonList[button].SendMessage("OnMouseDown");
        Engine.Step();
    }

    /// <summary>The old slot menus in their manager's order: main, options, audio with its two bars, and video
    /// with two resolutions and four quality levels.</summary>
    static void OldMenus(out MainMenuController main, out OptionsMenuController options, out AudioMenuController audio, out VideoMenuController video)
    {
        // The manager's page order is main, options, audio, video. The tests open pages by their
        // button index, so that order must hold.
        MainMenuManager manager = new GameObject("Menus").AddComponent<MainMenuManager>();
        manager.MenuList = new System.Collections.Generic.List<GameObject>();
        main = OldMenu<MainMenuController>(manager, 3);
        options = OldMenu<OptionsMenuController>(manager, 3);
        audio = OldMenu<AudioMenuController>(manager, 3);
        // Each bar's x scale is its volume. S16 sets 0.7 and 0.4 and reads back exactly those
        // values.
        audio.MusicBar = Host.Child(audio.gameObject, "MusicVolumeBar").transform;
        audio.FxBar = Host.Child(audio.gameObject, "FxVolumeBar").transform;
        video = OldMenu<VideoMenuController>(manager, 3);
        video.resController = video.gameObject.AddComponent<ResolutionButtonController>();
        // Two resolutions, 1280x720 and then 1600x900, so one step Right moves to 1600x900.
        video.resController.ResList = new System.Collections.Generic.List<GameObject> {
            Choice<ResolutionObject>(video.gameObject, r => { r.width = 1280; r.height = 720; }),
            Choice<ResolutionObject>(video.gameObject, r => { r.width = 1600; r.height = 900; }) };
        video.qualController = video.gameObject.AddComponent<QualityButtonController>();
        video.qualController.QualityList = new System.Collections.Generic.List<GameObject>();
        // Quality levels 0 to 3, in this order.
        for (int q = 0; q < 4; q++) { int level = q; video.qualController.QualityList.Add(Choice<QualityObject>(video.gameObject, o => o.Qlevel = level)); }
    }

    [Fact]
    public void S16_OldSlotMenusKeepSlotsVolumesAndScreenSettings()
    {
        NewSaveFolder();
        // Engine.Reset starts an empty world, because the old menus need no boot and no level.
        Engine.Reset();
        MainMenuController main = null; OptionsMenuController options = null; AudioMenuController audio = null; VideoMenuController video = null;
        Engine.LoadObjects(() =>
        {
            new GameObject("Data").AddComponent<GameDataController>();
            new GameObject("Levels").AddComponent<LevelsMapController>();
            OldMenus(out main, out options, out audio, out video);
            main.fadeOutAnim = main.gameObject.AddComponent<Animator>();
        });
        // One frame lets the controllers wake before GameDataController.Instance is read.
        Engine.Step();
        GameDataController data = GameDataController.Instance;

        // Choosing a slot stores it as the last one played; then back to none chosen (the demo slot).
        data.CurrentSlot = 2;
        Assert.Equal(2, PlayerPrefs.GetInt("LastPlayedSlot"));
        data.ResetSlot();

        // Slots (none chosen: the demo slot): a checkpoint's health, the health and play time read back as written.
        data.EraseSlot(-1);
        Assert.Equal(new[] { -1, 100, 0 }, new[] { data.GetSlotData(-1).LevelNumber, data.GetSlotData(-1).RandallHealth, data.GetSlotData(-1).PlayTime });
        data.SaveRandallHealth(60);
        data.SavePlayTime(75);
        Assert.Equal(new[] { 60f, 75f }, new[] { data.GetRandallHealth(), data.GetTimePlay() });
        // A checkpoint puts health back to 100 but keeps the play time of 75, and it records
        // checkpoint 3.
        data.SaveCheckPoint(new Vector3(4, 5, 0), 3);
        Assert.Equal(new[] { 100, 75, 3 }, new[] { data.GetSlotData(-1).RandallHealth, data.GetSlotData(-1).PlayTime, data.GetLastCheckPointNumber() });

        // Volumes: the arrow keys move the bars one step a press (held or not), then BACK on Accept saves them.
        Click(main, 1);
        Click(options, 0);
        Assert.True(audio.gameObject.activeSelf);
        // Music starts at 1.0 and FX at 0.5.
        audio.MusicBar.localScale = new Vector3(1, 1, 1);
        audio.FxBar.localScale = new Vector3(0.5f, 1, 1);
        // Holding Left for 5 frames counts as one step, and another press adds a second: music
        // goes 1.0 -> 0.9 -> 0.8.
        Rig.Hold(5, KeyCode.LeftArrow);
        Engine.Step();
        Host.Press(KeyCode.LeftArrow);
        Host.Press(KeyCode.DownArrow);
        // Eight steps of 0.1 from 0.5 would pass 1.0, so FX stops at 1. Two Downs then reach BACK,
        // and Return saves both values.
        for (int i = 0; i < 8; i++) Host.Press(KeyCode.RightArrow);
        Host.Press(KeyCode.DownArrow);
        Host.Press(KeyCode.Return);
        Assert.Equal(0.8f, data.GetMusicVolume(), 3);
        Assert.Equal(1f, data.GetFxVolume(), 3);

        // Video: next resolution, next quality, APPLY, by keys.
        Click(options, 1);
        // Right picks 1600x900, Down moves to quality, Right steps the quality to 1, Down moves to
        // APPLY, and Return applies. The page stays open afterwards.
        foreach (KeyCode key in new[] { KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.Return }) Host.Press(key);
        Assert.Equal(new[] { 1600, 900, 1 }, new[] { Screen.width, Screen.height, QualitySettings.GetQualityLevel() });
        Assert.True(options.gameObject.activeSelf);

        // New game: the demo slot is erased and set to the first level, which loads after the fade.
        Click(options, 2);
        Click(main, 0);
        // The slot is erased and set to level 0 with checkpoint 0, and the fade starts.
        Assert.Equal(new[] { 0, 0 }, new[] { data.GetSlotData(-1).LevelNumber, data.GetSlotData(-1).ReachedCheckPoint });
        Assert.True(main.fadeOutAnim.GetBool("DoFadeOut"));
        // 310 frames give the fade time to end and the first level's scene time to load.
        Engine.Step(310);
        Assert.Equal(LevelsMapController.Instance.GetCurrentSceneName(), SceneManager.GetActiveScene().name);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void S16_OldMenusIgnoreArrowsOnBackAndApplyKeepsAnUntouchedScreen()
    {
        NewSaveFolder();
        Engine.Reset();
        // Set before the menus exist, so the assert after the first frame shows that opening them
        // changes neither the screen nor the quality.
        Screen.SetResolution(1920, 1080, true);   // the player's screen before the menus open
        QualitySettings.SetQualityLevel(3, false);
        MainMenuController main = null; OptionsMenuController options = null; AudioMenuController audio = null; VideoMenuController video = null;
        Engine.LoadObjects(() =>
        {
            new GameObject("Data").AddComponent<GameDataController>();
            OldMenus(out main, out options, out audio, out video);
        });
        Engine.Step();
        Assert.Equal(new[] { 1920, 1080, 3 }, new[] { Screen.width, Screen.height, QualitySettings.GetQualityLevel() });

        // Audio: on BACK the arrows move no bar, and BACK saves the bars as they were.
        Click(main, 1);
        Click(options, 0);
        audio.MusicBar.localScale = new Vector3(0.7f, 1, 1);
        audio.FxBar.localScale = new Vector3(0.4f, 1, 1);
        // Two Downs reach BACK, where Right and Left must move no bar. Return then saves 0.7 and
        // 0.4 unchanged.
        foreach (KeyCode key in new[] { KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.LeftArrow, KeyCode.Return }) Host.Press(key);
        Assert.Null(Engine.LastException);
        Assert.True(options.gameObject.activeSelf);
        Assert.Equal(new[] { 0.7f, 0.4f }, new[] { GameDataController.Instance.GetMusicVolume(), GameDataController.Instance.GetFxVolume() });

        // Video: APPLY with neither stepper touched keeps the screen and the quality.
        Click(options, 1);
        // With neither stepper moved, APPLY keeps 1920x1080, quality 3 and full screen.
        foreach (KeyCode key in new[] { KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return }) Host.Press(key);
        Assert.True(options.gameObject.activeSelf);
        Assert.Equal(new[] { 1920, 1080, 3 }, new[] { Screen.width, Screen.height, QualitySettings.GetQualityLevel() });
        Assert.True(Screen.fullScreen);
        Assert.Null(Engine.LastException);

        // The stored screen settings are applied when Resolutions wakes: windowed at 1366x768.
        PlayerPrefs.SetInt("Globals/Screen/Windowed", 1);
        PlayerPrefs.SetString("Globals/Screen/Resolution", "1366x768");
        Engine.LoadObjects(() => new GameObject("Screen").AddComponent<Resolutions>());
        Assert.Equal(new[] { 1366, 768 }, new[] { Screen.width, Screen.height });
        Assert.False(Screen.fullScreen);
    }

    /// <summary>
    /// A gameplay level with the hero (Rig), the UI kept from the start scene, and the game instance loading the save
    /// from a fresh folder.
    /// </summary>
    static string Level(Action scene = null)
    {
        // Rig.Hero builds the level. The scene action adds the UI that the start scene would keep,
        // and it runs before the first Awake.
        Rig.Hero(0f, () =>
        {
            GameObject ui = new GameObject("UI");
            // Host.Set gives UIFrameManager its _InputManager field, pointing at the input manager
            // added alongside it.
            Host.Set(ui.AddComponent<UIFrameManager>(), "_InputManager", ui.AddComponent<UIInputManager>());
            Host.Canvas(ui, "SavingIcon").AddComponent<UISavingIcon>();
            Host.Canvas(ui, "LoadingImage").AddComponent<UILoadingImage>();
            if (scene != null) scene();
        });
        // The folder changes after Hero, so the game instance, which Rig creates disabled, reads
        // from an empty folder once it is enabled.
        string dir = NewSaveFolder();
        RandallGame.Instance.enabled = true;    // loads the save, as in the start scene
        // Ten frames for the game instance to load the save. The folder is returned so a test can
        // find RandallData.dat in it.
        Engine.Step(10);
        return dir;
    }

    [Fact]
    public void S10_PauseStopsTimeAndShowsThePauseMenuAndResumeRestoresBothAndControl()
    {
        Level();
        RandallHUDFrame hud = RandallHUDFrame.Instance;
        Host.Press(KeyCode.P);
        // Pausing shows the pause menu and stops time (timeScale 0).
        Assert.True(hud.IsPaused && hud.PauseMenu.IsShowingCanvas);
        Assert.Equal(0f, Time.timeScale);
        // Down selects MOVELIST, and Up returns to CONTINUE.
        Host.Press(KeyCode.DownArrow);
        Assert.True(hud.PauseMenu.movelistOption.Selected);
        Host.Press(KeyCode.UpArrow);
        Host.Press(KeyCode.Return);             // CONTINUE
        Assert.False(hud.IsPaused || hud.PauseMenu.IsShowingCanvas);
        // Resuming sets timeScale back to 1, and AnswersRight confirms that control is back.
        Assert.Equal(1f, Time.timeScale);
        AnswersRight(Rig.Cc);

        // With CAN_PAUSE off, P does nothing.
        Rig.Cc.CAN_PAUSE = false;               // e.g. while respawning
        Host.Press(KeyCode.P);
        Assert.False(hud.IsPaused);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void S12_QuitToTheMainMenuFromALevelSavesFirst()
    {
        // Saved at level 1, spawn point 2.
        string file = Path.Combine(BootWithSave(g => { }, 1, 2, 0), "RandallData.dat");
        Host.Press(KeyCode.Return);
        Host.Press(KeyCode.DownArrow);
        Host.Press(KeyCode.Return);             // CONTINUE
        StepUntil(() => SceneManager.GetActiveScene().name == Host.LevelScenes[1] && !UILoadingImage.Instance.gameObject.activeSelf);
        DateTime before = File.GetLastWriteTimeUtc(file);
        // The 20 ms pause gives the next write a visibly later timestamp.
        System.Threading.Thread.Sleep(20);
        Host.Press(KeyCode.P);
        // Up from CONTINUE wraps to QUIT.
        Host.Press(KeyCode.UpArrow);            // wraps to QUIT
        Host.Press(KeyCode.Return);
        Assert.Null(Engine.LastException);
        // Quitting unpauses, restores time and starts the trip to the menu, after writing the save
        // with the current level and spawn point.
        Assert.False(RandallHUDFrame.Instance.IsPaused);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(RandallGame.Instance.IsLoadingLevel);
        Assert.NotEqual(before, File.GetLastWriteTimeUtc(file));
        Assert.Equal(new[] { 1, 2 }, new[] { RandallGame.Instance.Save.currentLevel, RandallGame.Instance.Save.currentSpawnPointId });
        Assert.False(RandallGame.Instance.Save.isNew);
    }

    [Fact]
    public void S13_CheckpointSavesWhenGroundedAndHoldingUp()
    {
        RandallSpawnPoint point = null;
        // The trigger is 2x10x2 centred at y 5, so it covers y 0 to 10 above the floor, whose top
        // is at y 0.
        string file = Path.Combine(Level(() =>
        {
            GameObject checkpoint = new GameObject("Checkpoint");
            checkpoint.transform.position = new Vector3(0f, 5f, 0f);
            BoxCollider box = checkpoint.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(2f, 10f, 2f);
            point = checkpoint.AddComponent<RandallSpawnPoint>();
            checkpoint.AddComponent<TriggerCheckpoint>();
        }), "RandallData.dat");
        // The ID is set after startup. The save must carry 7.
        point.SpawnPointID = 7;
        DateTime before = File.GetLastWriteTimeUtc(file);
        System.Threading.Thread.Sleep(20);
        // At y 8 he is inside the trigger but in the air, and holding Up there must not write
        // anything.
        Rig.Cc.transform.position = new Vector3(0f, 8f, 0f);   // in the air, falling through the checkpoint
        Engine.Step(2);
        Rig.Hold(3, KeyCode.UpArrow);
        Assert.False(Rig.Cc.isGrounded);
        Assert.Equal(before, File.GetLastWriteTimeUtc(file));

        // A hundred frames let him land on the floor while still inside the trigger.
        Engine.Step(100);
        Assert.True(Rig.Cc.isGrounded);
        // The life is changed so the save can be seen to take the hero's current life of 6.
        Rig.Cc.LifeGauge.CurrentValue = 6f;
        Rig.Hold(3, KeyCode.UpArrow);
        Engine.Step(10);
        Assert.NotEqual(before, File.GetLastWriteTimeUtc(file));
        Assert.Equal(7, RandallGame.Instance.Save.currentSpawnPointId);
        Assert.Equal(6f, RandallGame.Instance.Save.currentLife);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void S19_PlayTimeRunsInGameplayLevelsAndIsSaved()
    {
        NewSaveFolder();
        BootToMainMenu();
        // A hundred frames in the main menu add no play time.
        Engine.Step(100);
        Assert.Equal(0f, TimeMeasure.Instance.CurrentTime);
        UnityEngine.UI.Text shown = null;
        // When level 1 loads, a "timeText" Text appears in it. The play time should be shown
        // there.
        Host.ExtraScene = scene => { if (scene == Host.LevelScenes[1]) shown = new GameObject("timeText").AddComponent<UnityEngine.UI.Text>(); };
        RandallGame.Instance.TravelToLevel(1, 0, 0);
        StepUntil(() => SceneManager.GetActiveScene().name == Host.LevelScenes[1]);
        // Per the note, 125 frames make 2.5 s, and the range allows 0.1 s either way.
        Engine.Step(125);                       // 2.5 s
        Assert.InRange(TimeMeasure.Instance.CurrentTime, 2.4f, 2.6f);
        // Shown as hours:minutes:seconds in whole seconds, so 2.5 s reads 00:00:02.
        Assert.Equal("00:00:02", shown.text);
        RandallGame.Instance.SaveGame();
        Engine.Step(10);
        BootToMainMenu();
        // SaveGame stores the play time, and the next boot reads it back.
        Assert.InRange(RandallGame.Instance.Save.currentSaveTime, 2.4f, 2.6f);
    }

    [Fact]
    public void S17_HudBarsFollowTheHeroAndEveryFifthComboHitHeals()
    {
        Level();
        RandallCharBarMenu bars = RandallHUDFrame.Instance.ObjetoBarras;
        randallCharacterController enemy = Rig.Enemy(3f).GetComponentInChildren<randallCharacterController>();
        // Half of the full life, so the life bar's progress is 0.5.
        float life = Rig.Cc.LifeGauge.CurrentMaxValue / 2f;
        Rig.Cc.LifeGauge.CurrentValue = life;
        Rig.Cc.MentalGauge.CurrentValue = 1.5f;
        Engine.Step();
        Assert.Equal(new[] { 0.5f, 0.5f }, new[] { ((RandallContinuousBar)bars.lifeBar).Progress, ((RandallContinuousBar)bars.mentalBar).Progress });

        // Each hit is started, verified and ended. Only the fifth heals: life is half the maximum,
        // and adding a tenth of the maximum gives 0.6 of it, which is life * 1.2.
        for (int hit = 1; hit <= 5; hit++)      // as the hero's attacks report them
        {
            bars.StartComboHit("Jab");
            bars.VerifyComboHit("Jab");
            bars.EndComboHit("Jab");
            Assert.Equal(hit < 5 ? life : life * 1.2f, Rig.Cc.LifeGauge.CurrentValue, 3);   // a tenth of the full life
        }

        bars.ShowEnemyBar(enemy);
        Engine.Step();
        Assert.True(bars.enemyBar.mainEnemyBar.gameObject.activeSelf);
        // 300 frames outlast the 5 s after which the enemy bar hides.
        Engine.Step(300);                       // hidden 5 s after the last hit
        Assert.False(bars.enemyBar.mainEnemyBar.gameObject.activeSelf);
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// Sprites without textures, told apart by name and by reference.
    /// </summary>
    static Sprite Picture(string name) { return new Sprite { name = name }; }

    static controlSchemeObject Scheme(string device)
    {
        // Each device gets attack and jump sprites named "<device> attack" and "<device> jump",
        // the names S18 expects.
        return new controlSchemeObject { attackButton = Picture(device + " attack"), jumpButton = Picture(device + " jump") };
    }

    /// <summary>The tutorial frame kept from the start scene: a button set per device and a panel per type given.</summary>
    static TutorialFrame Tutorials(params TutorialType[] panels)
    {
        // Holds the button sets for keyboard, PlayStation and XBox.
        TutorialFrame frame = new GameObject("Tutorials").AddComponent<TutorialFrame>();
        frame.Keyboard_graphics = Scheme("Keyboard");
        frame.PS_graphics = Scheme("PlayStation");
        frame.XBox_graphics = Scheme("XBox");
        foreach (TutorialType type in panels)
        {
            // One panel per type, named after it, with a background image. Host.Set gives the
            // panel's _TutorialType its type.
            GameObject panel = Host.Canvas(frame.gameObject, type.ToString());
            Host.Child(panel, "Background").AddComponent<UnityEngine.UI.Image>();
            Host.Set(panel.AddComponent<TutorialMenu>(), "_TutorialType", type);
        }
        return frame;
    }

    /// <summary>Plugs in a gamepad and pushes its stick one way for a frame.</summary>
    static void Stick(string pad, InControl.InputControlType direction)
    {
        // The pad is reused while it is the active device, so repeated calls don't attach another
        // one.
        InControl.InputDevice device = InControl.InputManager.ActiveDevice;
        if (device.Name != pad) InControl.InputManager.AttachDevice(device = new InControl.InputDevice(pad));
        // Full deflection for one frame, then release for one frame, so menus see a single push.
        device.SetControl(direction, 1f);
        Engine.Step();
        device.SetControl(direction, 0f);
        Engine.Step();
    }

    [Fact]
    public void S11_MoveListLocksAbilitiesNotOwnedAndTheControlsPictureFollowsTheDevice()
    {
        Level(() =>
        {
            GameObject frame = GameObject.Find("HUD");
            // Three entries: Dash, Wall jump and Mental beam, each with its tutorial type.
            frame.GetComponent<RandallHUDFrame>().characterMovelistData = new System.Collections.Generic.List<RandallMovelistData> {
                new RandallMovelistData { name = "Dash", characterID = 1, type = TutorialType.Tutorial_Dash },
                new RandallMovelistData { name = "Wall jump", characterID = 6, type = TutorialType.Tutorial_Parkour },
                new RandallMovelistData { name = "Mental beam", characterID = 8, type = TutorialType.Tutorial_Mental } };
            RandallMovelistListMenu list = Host.Canvas(frame, "Movelist").AddComponent<RandallMovelistListMenu>();
            list.characterItemPrefab = Engine.MakePrefab(new GameObject("MovelistItem"));
            Host.Wire(list.characterItemPrefab.AddComponent<RandallMovelistCharacterItem>());
            list.scrollPanel = list.gameObject.AddComponent<UnityEngine.UI.ScrollRect>();
            Host.Wire(list);
            Tutorials(TutorialType.Tutorial_Dash, TutorialType.Tutorial_Parkour, TutorialType.Tutorial_Mental);
        });
        RandallHUDFrame hud = RandallHUDFrame.Instance;
        TutorialMenu[] panels = TutorialFrame.Instance.GetComponentsInChildren<TutorialMenu>(true);
        // Wall jump is owned and the mental beam is not, so the second entry is open and the third
        // is locked.
        Rig.Cc.hasWallCollision = true;         // wall jump owned, mental beam not
        Rig.Cc.hasMentalPunch = false;
        Host.Press(KeyCode.P);
        Host.Press(KeyCode.DownArrow);
        Host.Press(KeyCode.Return);             // MOVELIST
        Assert.True(hud.MovelistListMenu.IsShowingCanvas);
        // Down selects the second entry, Wall jump. Return on it opens the Parkour panel.
        Host.Press(KeyCode.DownArrow);
        Assert.False(hud.MovelistListMenu.SelectedItem.Locked);
        Host.Press(KeyCode.Return);
        Assert.True(TutorialFrame.Instance.IsShowingTutorial);
        Assert.True(Array.Find(panels, t => t.Type == TutorialType.Tutorial_Parkour).IsShowingCanvas);
        Host.Press(KeyCode.Return);             // closes the panel
        Assert.False(TutorialFrame.Instance.IsShowingTutorial);
        // The third entry, Mental beam, is locked, so Return opens no panel at all.
        Host.Press(KeyCode.DownArrow);
        Assert.True(hud.MovelistListMenu.SelectedItem.Locked);
        Host.Press(KeyCode.Return);
        Assert.False(TutorialFrame.Instance.IsShowingTutorial);
        Assert.DoesNotContain(panels, t => t.IsShowingCanvas);

        RandallControlMenu controls = hud.ControlMenu;
        controls.keyboard = Picture("keyboard");
        controls.ps4 = Picture("ps4");
        controls.xbox360 = Picture("xbox");
        // Backspace goes back to the pause menu, where two Downs reach CONTROLS.
        Host.Press(KeyCode.Backspace);
        Host.Press(KeyCode.DownArrow);
        Host.Press(KeyCode.DownArrow);
        Host.Press(KeyCode.Return);             // CONTROLS
        Assert.True(controls.IsShowingCanvas);
        // The keyboard picture shows first. A stick push on each pad switches the picture, and a
        // key press switches it back to the keyboard.
        Assert.Same(controls.keyboard, controls.ControlImg.sprite);
        Stick("PlayStation 4 Controller", InControl.InputControlType.LeftStickDown);
        Assert.Same(controls.ps4, controls.ControlImg.sprite);
        Stick("XBox One Controller", InControl.InputControlType.LeftStickDown);
        Assert.Same(controls.xbox360, controls.ControlImg.sprite);
        Host.Press(KeyCode.DownArrow);
        Assert.Same(controls.keyboard, controls.ControlImg.sprite);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void StickMovesThroughAMenuVertically()
    {
        Level();
        RandallPauseMenu menu = RandallHUDFrame.Instance.PauseMenu;
        Host.Press(KeyCode.P);
        // One push Down moves from CONTINUE to MOVELIST.
        Stick("PlayStation 4 Controller", InControl.InputControlType.LeftStickDown);
        Assert.True(menu.movelistOption.Selected);
        // Held for 30 frames, the stick still moves only one entry, to OPTIONS.
        InControl.InputManager.ActiveDevice.SetControl(InControl.InputControlType.LeftStickDown, 1f);
        Engine.Step(30);                        // held: one step only
        InControl.InputManager.ActiveDevice.SetControl(InControl.InputControlType.LeftStickDown, 0f);
        Engine.Step();
        Assert.True(menu.optionsOption.Selected);
        Stick("PlayStation 4 Controller", InControl.InputControlType.LeftStickUp);
        Assert.True(menu.movelistOption.Selected);
    }

    [Fact]
    public void S14_DoorNeedsItsKeyThenSavesAndTravels()
    {
        GoToLevelTrigger door = null;
        string file = Path.Combine(Level(() =>
        {
            // The three message objects are handed to the controller by field name. Each shows its
            // text in a TextMeshPro.
            GameObject texts = new GameObject("WorldMessages");
            WorldMessageController controller = texts.AddComponent<WorldMessageController>();
            foreach (string type in new[] { "worldMessageError", "worldMessageSuccess", "worldMessageInfo" })
            {
                WorldMessage message = Host.Child(texts, type).AddComponent<WorldMessage>();
                message.mainMessage = message.gameObject.AddComponent<TMPro.TextMeshPro>();
                Host.Set(controller, type, message);
            }
            GameObject go = new GameObject("Door");
            // The trigger is 2x4x2 centred at x 6, y 1.5, so it covers y -0.5 to 3.5. A hero put
            // at x 6 on the floor is inside it.
            go.transform.position = new Vector3(6f, 1.5f, 0f);
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(2f, 4f, 2f);
            door = go.AddComponent<GoToLevelTrigger>();
            Host.Wire(door);
            door.dialogPos = go.transform;
            door.levelInfo = "To the sewers";
            // The door needs LlavePrision1 and leads to level 2, spawn point 1, room 3.
            door.needKey = true;
            door.keyRequired = RandallCharItems.LlavePrision1;
            door.levelId = 2;
            door.spawnPointId = 1;
            door.roomId = 3;
        }), "RandallData.dat");
        // The test reads the door's info at index 2, the missing-key text at 0 and the unlock text
        // at 1.
        System.Collections.Generic.List<WorldMessage> messages = WorldMessageController.worldMessagesStatic;
        DateTime before = File.GetLastWriteTimeUtc(file);
        System.Threading.Thread.Sleep(20);
        Rig.Cc.transform.position = new Vector3(6f, 0f, 0f);
        Engine.Step(2);
        Assert.Equal("To the sewers", messages[2].mainMessage.text);
        // Without the key, C shows DIALOG_KEY. In the 100 frames that follow, the hero does not
        // travel and the file is not written.
        Host.Press(KeyCode.C);                  // Jab
        Assert.True(messages[0].gameObject.activeSelf);
        Assert.Equal(GoToLevelTrigger.DIALOG_KEY, messages[0].mainMessage.text);
        Engine.Step(100);
        Assert.False(RandallGame.Instance.IsLoadingLevel);
        Assert.Equal(before, File.GetLastWriteTimeUtc(file));

        // With the key, the first C unlocks the door and the second saves and travels.
        RandallGame.Instance.CharData.AddItem(RandallCharItems.LlavePrision1);
        Host.Press(KeyCode.C);
        Assert.Equal(GoToLevelTrigger.DIALOG_UNLOCK, messages[1].mainMessage.text);
        Rig.Cc.LifeGauge.CurrentValue = 6f;
        Host.Press(KeyCode.C);
        StepUntil(() => RandallGame.Instance.IsLoadingLevel);
        Assert.NotEqual(before, File.GetLastWriteTimeUtc(file));
        RandallSaveObject save = RandallGame.Instance.Save;
        Assert.Equal(new[] { 2, 1, 3 }, new[] { save.currentLevel, save.currentSpawnPointId, save.currentRoomId });
        // The save holds the door's level, spawn point and room together with the life of 6 the
        // hero had at the door.
        Assert.Equal(6f, save.currentLife);     // the hero's life as he went through, not the last checkpoint's
        Assert.Equal(2, RandallGame.Instance.CurrentLevel);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void S18_ButtonPromptsFollowTheDevice()
    {
        InputImageCheck picture = null; DeviceGraphicHolder sign = null; UIDeviceGraphicHolder prompt = null;
        Level(() =>
        {
            // No panels are needed; the frame supplies the per-device button sprites.
            Tutorials();
            picture = new GameObject("ControlsPicture").AddComponent<InputImageCheck>();
            picture.backgroundImage = picture.gameObject.AddComponent<UnityEngine.UI.Image>();
            picture.pc = Picture("pc");
            picture.ps4 = Picture("ps4");
            picture.xbox = Picture("xbox");
            sign = new GameObject("JumpSign").AddComponent<DeviceGraphicHolder>();
            sign.graphicToSet = buttonType.jump_button;
            sign.gameObject.AddComponent<SpriteRenderer>();
            // SelectedDeviceGraphic gives sign holders such as JumpSign their sprite.
            new GameObject("Signs").AddComponent<SelectedDeviceGraphic>();
            prompt = new GameObject("AttackPrompt").AddComponent<UIDeviceGraphicHolder>();
            prompt.MyUISprite = prompt.gameObject.AddComponent<UnityEngine.UI.Image>();
            prompt.graphicToSet = buttonType.attack_button;
        });
        // Joins the three sprite names with "|" so a single assert checks all three.
        Func<string> shown = () => picture.backgroundImage.sprite.name + "|" + sign.MySprite.sprite.name + "|" + prompt.MyUISprite.overrideSprite.name;
        // A key press makes the keyboard the device in use. The 100 frames pass the 1.5 s after
        // which the signs are gathered.
        Host.Press(KeyCode.UpArrow);
        Engine.Step(100);                       // the signs are gathered after 1.5 s
        Assert.Equal("pc|Keyboard jump|Keyboard attack", shown());
        // After each pad's stick push, 30 frames pass before the picture and both prompts show
        // that pad's sprites.
        Stick("PlayStation 4 Controller", InControl.InputControlType.LeftStickUp);
        Engine.Step(30);
        Assert.Equal("ps4|PlayStation jump|PlayStation attack", shown());
        Stick("XBox One Controller", InControl.InputControlType.LeftStickUp);
        Engine.Step(30);
        Assert.Equal("xbox|XBox jump|XBox attack", shown());
        Assert.Null(Engine.LastException);
    }
}
