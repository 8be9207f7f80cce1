using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh run of the game in a save folder of its own, driven frame by frame.</summary>
public sealed class World : IDisposable
{
    public readonly string Save;

    public World(string save = null, string scene = "OpenAni")
    {
        Save = save ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        LocalServices.Start();
        Host.Boot(Save, typeof(OpenAni).Assembly);
        if (scene != null) Host.LoadFirstScene(scene);
    }

    /// <summary>Runs frames until the condition holds; fails after the given seconds.</summary>
    public void RunUntil(Func<bool> done, float seconds = 30, Action eachFrame = null)
    {
        for (int i = 0; i < seconds / Host.FrameTime; i++)
        {
            if (done()) return;
            Host.Frame();
            eachFrame?.Invoke();
        }
        Assert.True(done(), "timed out; errors: " + string.Join("; ", Host.Errors));
    }

    public void ReachMain()
    {
        RunUntil(() => Host.SceneName == "Main");
        Host.Frame();
    }

    public void Dispose() => Assert.Empty(Host.Errors);
}
