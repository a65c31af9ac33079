/*
 * Turns each typed line into a simulated player action. One touch lives in finger and fingerDown
 * between calls: touch starts it, move shifts it and release ends it. frames copies that touch
 * into Input.touchList before every PlayerLoop.RunFrame, so the game sees a finger only while
 * commands advance frames. Buttons and sliders are located by find, and screen builds a text
 * snapshot of what is showing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the Unity player's part for typed input: runs frames, holds one finger on the screen,
/// clicks buttons by name, sets sliders and named input buttons, and prints what the screen shows.
/// </summary>
public class commands
{
    /// <summary>
    /// Set from touch until after the release frame; a move with no touch first changes finger but
    /// sends nothing.
    /// </summary>
    private bool fingerDown;
    private Touch finger;

    public void run(string line)
    {
        // Extra spaces are dropped and a blank line returns. Arguments are read by index, so a
        // missing one throws IndexOutOfRangeException and a bad number throws FormatException.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "frames":
                frames(int.Parse(words[1]));
                break;
            case "touch":
                fingerDown = true;
                // Coordinates are screen fractions: touch 0.5 0.25 on an 800 by 600 screen puts
                // the finger at (400, 150).
                finger.position = pixels(words[1], words[2]);
                finger.phase = TouchPhase.Began;
                frames(1);
                break;
            case "move":
                finger.position = pixels(words[1], words[2]);
                finger.phase = TouchPhase.Moved;
                frames(1);
                break;
            case "release":
                // Ended must reach the game for one frame, so fingerDown is cleared only after
                // that frame.
                finger.phase = TouchPhase.Ended;
                frames(1);
                fingerDown = false;
                break;
            case "press":
                press(words[1]);
                break;
            case "slide":
                // The value is used unscaled, and a missing slider is skipped without a message.
                GameObject slider = find(words[1], typeof(Slider));
                if (slider != null)
                {
                    slider.GetComponent<Slider>().value = number(words[2]);
                }
                break;
            case "button":
                Input.buttonsDown.Add(words[1]);
                frames(1);
                Input.buttonsDown.Clear();
                break;
            case "screen":
                Console.Write(screen());
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    public void frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Input.touchList.Clear();
            if (fingerDown)
            {
                Input.touchList.Add(finger);
            }
            PlayerLoop.RunFrame();
            // A Began or Moved touch turns Stationary after its first frame, so Began is seen
            // once; Ended is left as is.
            if (finger.phase == TouchPhase.Began || finger.phase == TouchPhase.Moved)
            {
                finger.phase = TouchPhase.Stationary;
            }
        }
        // No touch stays listed between commands.
        Input.touchList.Clear();
    }

    // Clicks the active, interactable button of that name (a copy's "(Clone)" left off).
    public bool press(string name)
    {
        GameObject go = find(name, typeof(Button));
        if (go == null || !go.GetComponent<Button>().interactable)
        {
            Console.WriteLine("no button " + name);
            return false;
        }
        go.GetComponent<Button>().onClick.Invoke();
        return true;
    }

    static GameObject find(string name, Type component)
    {
        foreach (GameObject go in PlayerLoop.objects.ToArray())
        {
            // The first match wins; for enemy both enemy and enemy(Clone) match, while inactive
            // objects and ones lacking the component are skipped.
            if ((go.name == name || go.name == name + "(Clone)") && go.activeInHierarchy && go.GetComponent(component) != null)
            {
                return go;
            }
        }
        return null;
    }

    static float number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static Vector2 pixels(string x, string y)
    {
        return new Vector2(number(x) * Screen.width, number(y) * Screen.height);
    }

    public static string screen()
    {
        var text = new StringBuilder("scene: " + PlayerLoop.activeScene + "\n");
        var tags = new SortedDictionary<string, int>();
        foreach (GameObject go in PlayerLoop.objects)
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            Text label = go.GetComponent<Text>();
            // Labels with empty text or zero alpha count as invisible.
            if (label != null && label.text != "" && label.color.a != 0)
            {
                text.Append(go.name.Replace("(Clone)", "") + ": " + label.text.Replace("\n", " / ") + "\n");
            }
            if (go.tag != "Untagged")
            {
                // Two active enemies and one bullet give "objects: bullet 1, enemy 2"; with no
                // tagged objects the line is just "objects: ".
                tags[go.tag] = tags.ContainsKey(go.tag) ? tags[go.tag] + 1 : 1;
            }
        }
        var counts = new List<string>();
        foreach (KeyValuePair<string, int> pair in tags)
        {
            counts.Add(pair.Key + " " + pair.Value);
        }
        text.Append("objects: " + string.Join(", ", counts) + "\n");
        return text.ToString();
    }
}
