using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as a person does through the player: the scene GameScene builds, the engine
/// stand-in's commands, and PlayerPrefs in a file of the test's own.
/// </summary>
static class Play
{
    static StringWriter output = new StringWriter();

    /// <summary>A new scene on empty saved data; the test may save state before Launch.</summary>
    public static void Fresh(int seed = 1)
    {
        Engine.Reset();
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid() + ".prefs");
        UnityEngine.Random.InitState(seed);
    }

    public static void Launch()
    {
        Engine.Reset();
        output = new StringWriter();
        Engine.Out = output;
        GameScene.Build();
    }

    /// <summary>Launches and waits past the home screen's 1.5 s.</summary>
    public static void Home()
    {
        Launch();
        Do("wait 2");
    }

    /// <summary>Runs commands and returns what they printed; a click on no button fails the test.</summary>
    public static string Do(params string[] commands)
    {
        int start = output.ToString().Length;
        foreach (string command in commands)
            Engine.Command(command);
        string said = output.ToString().Substring(start);
        Assert.DoesNotContain("There is no active", said);
        return said;
    }

    public static string Look() { return Do("look"); }

    /// <summary>What a call into the game printed, with one frame after it.</summary>
    public static string During(Action action)
    {
        int start = output.ToString().Length;
        action();
        Engine.Frame();
        return output.ToString().Substring(start);
    }

    public static string All { get { return output.ToString(); } }

    public static Transform Bird { get { return GameObject.FindGameObjectWithTag("Player").transform; } }

    /// <summary>Holds the bird a little below the gap of the next column, tapping as it falls.</summary>
    public static void Fly(float seconds)
    {
        Rigidbody2D body = Bird.GetComponent<Rigidbody2D>();
        for (int i = 0; i < seconds * 60; i++)
        {
            GameObject next = GameObject.FindGameObjectsWithTag("COLUMN").Where(c => c.transform.position.x > Bird.position.x - 0.7f)
                .OrderBy(c => c.transform.position.x).FirstOrDefault();
            float target = next != null ? next.transform.position.y - 0.5f : 0.5f;
            if (Bird.position.y < target && body.velocity.y <= 0)
                Engine.Tap();
            else
                Engine.Frame();
        }
    }

    /// <summary>Takes an item from the pool as the spawner does and puts it at x, y.</summary>
    public static GameObject Place(ObjectPool.ITEMS item, float x, float y)
    {
        GameObject placed = ObjectPool.Instance.GetObstacle(item);
        placed.transform.position = new Vector3(x, y);
        placed.SetActive(true);
        placed.GetComponent<Items>().MakeTiles();
        return placed;
    }
}
