using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as Player does and acts through its commands.
static class Game
{
    public static void Start(bool keepPrefs = false)
    {
        if (!keepPrefs) File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        Player.Start();
    }

    public static string Run(params string[] commands)
    {
        string output = "";
        foreach (string command in commands) output += Player.Run(command);
        return output;
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Runtime.Frame();
    }

    public static GameObject Find(string path) { return Player.Find(path); }
    public static T Get<T>(string path) { return Find(path).GetComponent<T>(); }
    public static bool Active(string path) { return Find(path).activeInHierarchy; }
}
