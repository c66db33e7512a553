using System;
using System.IO;

namespace Host
{
    /// <summary>
    /// The start: `dotnet run --project host [-- --data DIR] [COMMANDS_FILE]`. Reads one command a
    /// line from the file or standard input and prints what the game logs.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = "data", file = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else file = args[i];
            }
            var host = new GameHost(data);
            TextReader input = file == null ? Console.In : new StreamReader(file);
            string line;
            while (!host.Quit && (line = input.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                host.Run(line);
            }
            return 0;
        }
    }
}
