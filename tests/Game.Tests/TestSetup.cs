using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The game keeps its state in statics, as the engine does: tests in this process run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

internal static class TestSetup
{
    /// <summary>Saves made in this process go to a folder of their own, never to the user's.</summary>
    [ModuleInitializer]
    internal static void UseOwnSaveFolder()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH",
            Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
    }
}
