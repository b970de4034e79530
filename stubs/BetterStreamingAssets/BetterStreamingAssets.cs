// Stand-in for the BetterStreamingAssets library: reads the files under Assets/StreamingAssets.
using System.IO;
using UnityEngine;

public static class BetterStreamingAssets
{
    private static string root;

    public static void Initialize()
    {
        root = Application.streamingAssetsPath;
    }

    public static string ReadAllText(string path)
    {
        return File.ReadAllText(Path.Combine(root, path));
    }
}
