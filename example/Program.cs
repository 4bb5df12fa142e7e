// The start of the game: registers the scenes and prefabs, loads the Login scene and runs the frame loop
// for the seconds given on the command line, printing what the scripts log.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0]) : 5;
        PlayerPrefs.folder = Path.Combine(AppContext.BaseDirectory, "prefs");
        Scenes.Register();
        Host.LoadScene("Login");
        Host.Run(seconds);
        PlayerPrefs.Save();
        Console.WriteLine("Scene: " + Host.scene + " after " + Time.time.ToString("0.0") + " s");
    }
}
