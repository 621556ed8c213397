// The player: does the engine's part for the game here. Loads a scene, then reads commands from
// standard input, one a line (see Player.Run), printing what happens.
using System;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "Title";
        string server = null;
        for (int i = 0; i < args.Length; i++) {
            if (args[i] == "--server" && i + 1 < args.Length) server = args[++i];
            else scene = args[i];
        }
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        var player = new Player(server);
        int failed = 0;
        try {
            SceneManager.LoadScene(scene);
        } catch (Exception e) {
            Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
            failed++;
        }
        string line;
        while ((line = Console.ReadLine()) != null) {
            try {
                player.Run(line);
            } catch (Exception e) {
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
                failed++;
            }
        }
        return failed == 0 ? 0 : 1;
    }
}
