// The start: dotnet run --project stubs/Player [-- script.txt] [--answers DIR] [--settings FILE]
// Runs the script's commands, or those typed on stdin, after the LoginScene has started.
using System;
using System.IO;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string script = null, answers = null, settingsFile = Path.Combine(AppContext.BaseDirectory, "settings.json");
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--answers" && i + 1 < args.Length) answers = args[++i];
                else if (args[i] == "--settings" && i + 1 < args.Length) settingsFile = args[++i];
                else script = args[i];
            }
            Settings settings = Settings.Load(settingsFile);
            if (answers != null) settings.answers = answers;
            using (var session = new Session(settings, Console.Out))
            {
                session.Start();
                using (TextReader commands = script != null ? File.OpenText(script) : Console.In)
                    session.Run(commands, script != null);
            }
            return 0;
        }
    }
}
