using System.Collections.Generic;
using System.IO;
using Player;
using Xunit;

// The engine and the game keep static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the player as the README's start command does, on a script of commands, and gives what it printed.</summary>
public static class Harness
{
    public static string Run(string script, Dictionary<string, string> answers = null, Settings settings = null)
    {
        settings = settings ?? new Settings();
        string folder = null;
        if (answers != null)
        {
            folder = Directory.CreateTempSubdirectory("answers").FullName;
            foreach (var a in answers) File.WriteAllText(Path.Combine(folder, a.Key + ".json"), a.Value);
            settings.answers = folder;
        }
        var output = new StringWriter();
        using (var session = new Session(settings, output, TextWriter.Null))
        {
            session.Start();
            session.Run(new StringReader(script), true);
        }
        if (folder != null) Directory.Delete(folder, true);
        return output.ToString();
    }
}
