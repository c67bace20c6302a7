using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts keep static singletons, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as `dotnet run` does and plays it through the start's commands; what the game
/// logs is kept, and no test may leave an exception in it.
/// </summary>
public abstract class Play : IDisposable
{
    readonly StringWriter log = new StringWriter();

    protected Play()
    {
        Console.SetOut(log);
    }

    protected string Log { get { return log.ToString(); } }

    /// <summary>How many logged lines start with the text.</summary>
    protected int Count(string text)
    {
        return Log.Split('\n').Count(line => line.StartsWith(text));
    }

    protected void Start(bool fresh = true)
    {
        if (fresh)
            PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        Scene.Build();
        Engine.Frame();
    }

    protected void Do(params string[] commands)
    {
        foreach (string command in commands)
            Program.Execute(command);
    }

    protected static string Tap(HitCircle circle)
    {
        return FormattableString.Invariant($"tap {circle.transform.position.x} {circle.transform.position.y}");
    }

    protected static string Points { get { return PointsManager.instance.points.numberString; } }

    protected static string Pool { get { return PointsManager.instance.collectPointsPool.numberString; } }

    protected static string Shown(string name)
    {
        return Find<UnityEngine.UI.Text>(name).text;
    }

    protected static T Find<T>(string name)
    {
        GameObject go = GameObject.Find(name);
        return go == null ? default(T) : go.GetComponent<T>();
    }

    public void Dispose()
    {
        Assert.DoesNotContain("Exception", Log);
    }
}
