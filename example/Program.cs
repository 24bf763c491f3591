// The start: the engine's part. Boots the first scene, runs frames; each line on standard input names a key
// (a KeyCode name) pressed for one frame, with frames running on between lines.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    const int FramesBetweenKeys = 250;

    static int Main()
    {
        Host.Boot();
        Run(FramesBetweenKeys * 2);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            KeyCode key;
            if (!Enum.TryParse(line, out key)) { Console.WriteLine("unknown key: " + line); continue; }
            Console.WriteLine("key: " + key);
            Host.Press(key);
            Run(FramesBetweenKeys);
            Show();
        }
        return 0;
    }

    // What the screen would show of the hero, when there is one: the scene, his position and life, and whether he has control.
    static void Show()
    {
        GameObject hero = GameObject.Find("RandallCC");
        randallCharacterController cc = hero != null ? hero.GetComponent<randallCharacterController>() : null;
        if (cc == null) return;
        Console.WriteLine(string.Format("hero: {0} at ({1:0.00}, {2:0.00}) life {3} control {4}", SceneManager.GetActiveScene().name,
            cc.transform.position.x, cc.transform.position.y, cc.LifeGauge.CurrentValue, cc.PLAYERCONTROLLED ? "yes" : "no"));
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Step();
    }
}
