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
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--prefs") prefs = args[i + 1];
                else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
                else { Console.Error.WriteLine("usage: Host [--prefs FILE] [--seed N]"); return 2; }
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
