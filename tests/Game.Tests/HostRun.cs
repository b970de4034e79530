using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// Plays the game as a user does: starts the host with its own save folder, types the commands and returns what the
/// host printed. A run stays open between commands, so real time can pass in between (what the game times with the
/// real clock); the same folder can be handed to a second run, which resumes from the save.
/// </summary>
public sealed class HostRun : IDisposable
{
    /// <summary>A command the host does not know: its answer marks the end of what the commands before it printed.</summary>
    private const string Mark = "end-of-commands";

    private readonly Process process;
    private readonly Task<string> error;

    public HostRun(string saveFolder = null)
    {
        var host = Path.Combine(AppContext.BaseDirectory, "Host.dll");
        var start = new ProcessStartInfo("dotnet", $"\"{host}\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        start.Environment["PERSISTENT_DATA_PATH"] = saveFolder ?? NewSaveFolder();
        process = Process.Start(start);
        error = process.StandardError.ReadToEndAsync();
    }

    public static string NewSaveFolder()
    {
        var folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>Plays the commands in a run of its own, quits (the game saves) and returns all it printed.</summary>
    public static string Play(string commands, string saveFolder = null)
    {
        using (var run = new HostRun(saveFolder))
        {
            var output = run.Type(commands + "; quit");
            run.process.WaitForExit();
            return output + run.error.Result;
        }
    }

    /// <summary>Types the commands ("; " or new lines between them) and returns what the host printed for them.</summary>
    public string Type(string commands)
    {
        process.StandardInput.Write(commands.Replace("; ", "\n") + $"\n{Mark}\n");
        process.StandardInput.Flush();
        var output = new StringBuilder();
        for (var line = process.StandardOutput.ReadLine(); line != null && line != $"! unknown command {Mark}"; line = process.StandardOutput.ReadLine())
            output.AppendLine(line);
        return output.ToString();
    }

    /// <summary>Ends the input, so the host quits the game as at the end of a session.</summary>
    public void Dispose()
    {
        process.StandardInput.Close();
        process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        process.Dispose();
    }
}
