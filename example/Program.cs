// The start: the engine's part. Boots the first scene, runs frames; each line on standard input names a key
// (a KeyCode name) pressed for one frame, with frames running on between lines.
using System;
using UnityEngine;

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
        }
        return 0;
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Step();
    }
}
