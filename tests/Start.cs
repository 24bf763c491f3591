using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Jobs S1-S19: start, saving and menus.
public class StartTests
{
    static string NewSaveFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "save-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
        PlayerPrefs.Reload();
        return dir;
    }

    /// <summary>Boots the game as the start does and runs frames until it stands in the main menu.</summary>
    internal static void BootToMainMenu()
    {
        Host.Boot();
        for (int i = 0; i < 1000 && SceneManager.GetActiveScene().name != Host.MainMenuScene; i++) Engine.Step();
        Engine.Step(100);
        Assert.Equal(Host.MainMenuScene, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void S1_BootCreatesTheSaveThenLoadsIt()
    {
        string dir = NewSaveFolder();
        BootToMainMenu();
        Assert.True(File.Exists(Path.Combine(dir, "RandallData.dat")));
        Assert.True(RandallGame.Instance.Save.isNew);

        RandallGame.Instance.Save.musicVolume = 40;
        RandallGame.Instance.SaveGame();
        Engine.Step(20);

        BootToMainMenu();
        Assert.False(RandallGame.Instance.Save.isNew);
        Assert.Equal(40, RandallGame.Instance.Save.musicVolume);
    }
}
