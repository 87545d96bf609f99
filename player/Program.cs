using System;
using System.IO;

namespace Player
{
    /// <summary>
    /// The start: boots the Entrance scene, then reads one command a line from standard input (or
    /// the file named as the first argument) and prints the game's log. Read from a file or a pipe,
    /// each line is echoed as "> line" before it runs.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
            bool echo = args.Length > 0 || Console.IsInputRedirected;
            Host.Boot();
            string line;
            while (!Host.quit && (line = input.ReadLine()) != null)
            {
                if (echo)
                    Console.WriteLine("> " + line);
                Host.Execute(line, Console.Out);
            }
            return 0;
        }
    }
}
