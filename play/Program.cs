/*
 * Reads the scene, save folder and level from the arguments, opens that scene on a Host over the
 * save folder, then passes each console line to the host and prints its non-empty replies until
 * input ends or a reply is null.
 */
using System;
using System.IO;

namespace Play
{
    /// <summary>Starts the game: `dotnet run --project play [SCENE] [--save DIR] [--level N]`, then typed commands.</summary>
    static class Program
    {
        static int Main(string[] args)
        {
            string scene = "MapScene";
            string save = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "restaurant-game");
            int level = -1;
            for (int i = 0; i < args.Length; i++)
            {
                // A flag missing its value falls through and becomes the scene name; among plain
                // arguments the last one wins.
                if (args[i] == "--save" && i + 1 < args.Length) save = args[++i];
                else if (args[i] == "--level" && i + 1 < args.Length) level = int.Parse(args[++i]);
                else scene = args[i];
            }
            var host = new Host(save);
            if (level >= 0) GameData.SelectLevel(level);
            host.Open(scene);
            Console.WriteLine($"scene {scene}; commands: {Host.Help}");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string reply = host.Do(line);
                if (reply == null) break;
                if (reply.Length > 0) Console.WriteLine(reply);
            }
            return 0;
        }
    }
}
