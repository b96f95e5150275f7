using System;

namespace Host
{
    /// <summary>
    /// Starts the game on the engine stand-in and plays it with the commands typed on stdin.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            GameHost.Boot();
            Console.WriteLine("Commands: " + GameHost.Help);
            string line;
            while (!UnityEngine.Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                Console.WriteLine("> " + line.Trim());
                try
                {
                    GameHost.Execute(line);
                }
                catch (ArgumentException e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            return 0;
        }
    }
}
