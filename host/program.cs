using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: loads the title screen and runs the typed commands until input ends. The saved
/// PlayerPrefs live in the file given as the first argument, or in the user's data folder.
/// </summary>
public static class program
{
    public static void Main(string[] args)
    {
        string prefs = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "spaceshooter", "prefs.txt");
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(prefs)));
        PlayerPrefs.Open(prefs);
        scenes.install();
        SceneManager.LoadScene("titlescreen");
        PlayerLoop.RunFrame();
        var input = new commands();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            input.run(line);
        }
        PlayerPrefs.Save();
    }
}
