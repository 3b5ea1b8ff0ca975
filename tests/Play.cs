// Test helper: boots the example host on a fresh data folder and presses buttons by name.
using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static string NewDataDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "fightgame-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static Host Boot(string dataDir = null)
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataDir ?? NewDataDir());
        return Host.Boot();
    }

    // Clicks the listed button with that name and returns the screen that follows.
    public static string Click(this Host host, string name)
    {
        host.Screen();
        int index = host.Buttons.FindIndex(b => b.name == name);
        Assert.True(index >= 0, "no button " + name + " in: " + string.Join(", ", host.Buttons.Select(b => b.name)));
        return host.Run("click " + (index + 1));
    }
}
