using System;
using UnityEngine;

namespace SELBETO.Host
{
    // The start: `dotnet run --project host -- <start> [frames]`. Builds the start's scene (see Scenes) and runs the
    // stand-in's player loop for the given frames (default 300), or until Application.Quit().
    public static class Program
    {
        /// <summary>
        /// Exit code 1 means bad arguments or an unknown start, and 0 means the loop ran. A run
        /// that stops early through Application.Quit still returns 0.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: host <start> [frames]");
                Console.WriteLine("starts: " + string.Join(", ", Scenes.Starts));
                return 1;
            }
            int frames = 300;
            // A second argument that is not a non-negative integer is rejected. Without a second
            // argument the default of 300 frames stays.
            if (args.Length > 1 && (!int.TryParse(args[1], out frames) || frames < 0))
            {
                Console.WriteLine("frames must be a number: " + args[1]);
                return 1;
            }
            Console.WriteLine("host: start " + args[0] + ", " + frames + " frames");
            if (!Scenes.Build(args[0]))
            {
                Console.WriteLine("unknown start: " + args[0] + "; starts: " + string.Join(", ", Scenes.Starts));
                return 1;
            }
            // This can be fewer than the frames asked for when the program quits early.
            int ran = PlayerLoop.RunFrames(frames);
            Console.WriteLine("host: ran " + ran + " frames" + (PlayerLoop.QuitRequested ? ", the program quit" : ""));
            Console.WriteLine("host: objects at the end (active scene " + PlayerLoop.ActiveScene + "):");
            foreach (var root in PlayerLoop.Roots())
                Print(root.transform, 1);
            return 0;
        }

        /// <summary>
        /// Roots are printed at depth 1, so each level is indented two more spaces. Transform is
        /// left out because every object has one. "(inactive)" uses activeSelf, so a child under an
        /// inactive parent still shows as active.
        /// </summary>
        static void Print(Transform t, int depth)
        {
            var parts = new System.Collections.Generic.List<string>();
            foreach (var c in t.GetComponents<Component>())
                if (!(c is Transform)) parts.Add(c.GetType().Name);
            Console.WriteLine(new string(' ', depth * 2) + t.name + (t.gameObject.activeSelf ? "" : " (inactive)")
                + (parts.Count > 0 ? " [" + string.Join(", ", parts) + "]" : ""));
            // Enumerating a Transform yields only its direct children, so the recursion walks the
            // whole tree.
            foreach (Transform child in t)
                Print(child, depth + 1);
        }
    }
}
