// The start program: registers the game's scenes, loads the first (or the one named), feeds the input file and runs frames.
using System;
using System.Globalization;
using StandIn;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = null, inputFile = null;
            int frames = 600;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--frames": frames = int.Parse(args[++i], CultureInfo.InvariantCulture); break;
                    case "--data": Engine.DataPath = args[++i]; break;
                    case "--set":
                        {
                            string[] kv = args[++i].Split(new[] { '=' }, 2);
                            Engine.SetSetting(kv[0], kv.Length > 1 ? kv[1] : "");
                            break;
                        }
                    default:
                        if (scene == null && Scenes.IsScene(args[i])) scene = args[i];
                        else if (inputFile == null) inputFile = args[i];
                        else { Console.Error.WriteLine("usage: Host [SCENE] [INPUT-FILE] [--frames N] [--data DIR] [--set NAME=VALUE]"); return 2; }
                        break;
                }
            }
            Run(scene, inputFile == null ? new InputScript() : InputScript.Load(inputFile), frames);
            return 0;
        }

        /// <summary>Registers the scenes, starts the given one (or the first) and runs until quit or the frame count.</summary>
        public static void Run(string scene, InputScript input, int frames)
        {
            Scenes.RegisterAll();
            Engine.BeforeFrame += input.Apply;
            Engine.Start(scene ?? Scenes.First);
            Engine.Run(frames);
        }
    }
}
