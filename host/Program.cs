// The host: plays the engine's part. It registers the build's scenes, loads scene 0, runs the
// frame loop and reads a player's commands, one a line, from standard input.
using System;
using System.IO;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TrainGame", "prefs.txt");
            int seed = 0;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
                else if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i]);
                else if (args[i] == "--debug") Scenes.DebugBuild = true;
                else { Console.Error.WriteLine("usage: Host [--prefs FILE] [--seed N] [--debug]"); return 2; }
            }
            var game = new Runner(Console.Out);
            game.Start(prefs, seed);
            string line;
            while (!game.Quit && (line = Console.ReadLine()) != null)
                game.Execute(line);
            game.Stop();
            return 0;
        }
    }
}
