using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game's singletons, PlayerPrefs and Time are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from nothing (no object, no saved value, nothing paid) and drives the game as
/// the start command does: the example's scenes, typed commands and frames.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Host.Reset();
        PELDERIXInAppPurchases.Paid.Clear();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Host.Reset();
        PELDERIXInAppPurchases.Paid.Clear();
    }

    protected string Output { get { return output.ToString(); } }

    protected static Gameplay_Script_Handler Game { get { return Gameplay_Script_Handler.gsh; } }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Program.Run(line);
    }

    protected static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    protected static bool Shown(string name)
    {
        return Find(name).activeInHierarchy;
    }

    protected static string TextOf(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    protected static int Coins()
    {
        return MyStoreHandler.myStoreInstance.getTotalCoins();
    }

    protected static int Scene()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
    }

    // The main menu as the start command opens it, loading screen passed.
    protected static void Menu()
    {
        Program.Start();
        Run("wait 5");
    }

    // Gameplay at that level, opened from the menu's level selection.
    protected static void Level(int level)
    {
        PlayerPrefs.SetInt("unlockLevel", Math.Max(level, PlayerPrefs.GetInt("unlockLevel", 1)));
        Program.Start();
        Run("click Menus playButton", "click Menus Select_btn", "click Menus PlayLevel " + level, "wait 0.1");
    }
}
