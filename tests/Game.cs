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
    /// <summary>Starts the game; the servers' stand-in runs in-process, its address page only when page is true.</summary>
    public static void Start(bool keepPrefs = false, bool page = true)
    {
        Server.Start(page);
        if (!keepPrefs) File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        Player.Start();
    }

    public static string NewName() { return "u" + Guid.NewGuid().ToString("N").Substring(0, 10); }

    public static void Register(string name, string pass)
    {
        Run("click btnRegisterL", "type ipfUNameR " + name, "type ipfPassR " + pass, "type ipfPass2R " + pass, "click btnRegisterR");
    }

    public static void Login(string name, string pass) { Run("type ipfUNameL " + name, "type ipfPassL " + pass, "click btnLoginL"); }

    /// <summary>A new account, registered and logged in on a new start, ending on SceneSelectSv.</summary>
    public static string NewAccount(string pass = "pw")
    {
        string name = NewName();
        Start();
        Register(name, pass);
        Login(name, pass);
        return name;
    }

    /// <summary>A new account with a new character of the same name on the given server, ending on SceneMain.</summary>
    public static string NewCharacter(int server = 0)
    {
        string name = NewAccount();
        Run("choose drdServer " + server, "click btnSelect", "type ipfName " + name, "click btnNewUser");
        return name;
    }

    /// <summary>Logs in and enters the given server's main screen with the account's character.</summary>
    public static void Enter(string name, string pass = "pw", int server = 0)
    {
        Start();
        Login(name, pass);
        Run("choose drdServer " + server, "click btnSelect");
    }

    public static string Text(string path) { return Get<UnityEngine.UI.Text>(path).text; }
    public static string Notice() { return Text("txtNotice"); }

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
