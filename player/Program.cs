using System;
using System.IO;

namespace Player
{
    /// <summary>
    /// The start: boots the Entrance scene, then reads one command a line from standard input (or
    /// the file named as the first argument) and prints the game's log.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
            Host.Boot();
            string line;
            while (!Host.quit && (line = input.ReadLine()) != null)
            {
                Host.Execute(line, Console.Out);
            }
            return 0;
        }
    }
}
