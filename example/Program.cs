// Plays the Unity player's part: builds the one scene, runs its frames on real time, passes held keys on and shows the text.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    // Registers the build's one scene, a Mainloop with its Text, and loads it.
    public static void Load()
    {
        SceneManager.Scenes = new Func<MonoBehaviour[]>[] { () => new MonoBehaviour[] { new Mainloop { Text = new Text() } } };
        SceneManager.LoadScene(0);
    }

    public static void Main()
    {
        Load();
        var clock = Stopwatch.StartNew();
        var last = 0.0;
        var lastSpace = -1.0;
        var spaceUntil = -1.0;
        var shown = "";
        while (true)
        {
            Thread.Sleep(16);
            var now = clock.Elapsed.TotalSeconds;
            var held = new List<KeyCode>();
            while (Console.KeyAvailable)
            {
                var key = Console.ReadKey(true).Key;
                if (key == ConsoleKey.Escape)
                {
                    held.Add(KeyCode.Escape);
                }
                if (key == ConsoleKey.Spacebar)
                {
                    // A terminal sends a held key as repeats, the first after a longer delay than the rest.
                    spaceUntil = now + (now - lastSpace < 0.7 ? 0.25 : 0.7);
                    lastSpace = now;
                }
            }
            if (now < spaceUntil)
            {
                held.Add(KeyCode.Space);
            }
            Player.Frame((float)(now - last), held.ToArray());
            last = now;
            var text = ((Mainloop)SceneManager.Behaviours[0]).Text.text;
            if (!text.StartsWith(shown))
            {
                Console.Clear();
                shown = "";
            }
            Console.Write(text.Substring(shown.Length));
            shown = text;
        }
    }
}
