// Helpers of the tests: a fresh engine, server and PlayerPrefs per test, the example's scenes, frames.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    protected Play()
    {
        Host.Reset();
        Scenes.Register();
    }

    protected static void Run(float seconds) { Host.Run(seconds); }
    protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    protected static GameObject Child(GameObject parent, string name) { return parent.GetComponentsInChildren<Transform>().First(t => t.name == name).gameObject; }
    protected static Lobby Lobby { get { return Find<Lobby>("Main Camera"); } }

    /// <summary>From the Login scene to the Lobby, with a character named as given.</summary>
    protected static void ToLobby(string nick = "Hunter")
    {
        if (nick != null)
        {
            PlayerPrefs.SetInt("FirstRun", 0);
            PlayerPrefs.SetString("Nick", nick);
            PlayerPrefs.SetInt("ShowRate", 1);
        }
        Host.LoadScene("Login");
        Run(0.1f);
        Assert.Equal("Lobby", Host.scene);
    }
}
