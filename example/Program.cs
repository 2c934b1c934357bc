/*
 * The start: the host's part. Loads AntiScene, then takes typed commands one a line until quit, the
 * end of input or Application.Quit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        // Register fills Host.Scenes with the builders for AntiScene, MainScene and Room1Scene, so
        // it comes before the first LoadScene names one of them.
        Scenes.Register();
        SceneManager.LoadScene("AntiScene");
        // A single Run comes before the first command is read, matching the Run(1) that each input
        // command ends with.
        Host.Run(1);
        Console.WriteLine("commands: click|press|release NAME, touch|leave A B, wait SECONDS, show, quit");
        string line;
        // QuitRequested is checked before each read, so a quit raised inside the game ends the
        // loop without waiting for another line; a null from ReadLine means input has ended.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries drops runs of spaces, so "click  bt_play" splits into two words
            // and a blank line into none.
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
            {
                continue;
            }
            if (w[0] == "quit")
            {
                break;
            }
            Do(w);
        }
    }

    /// <summary>
    /// Each command needs its exact word count: "click" alone or "wait 1 2" falls through to the
    /// unknown-command message. Only the input commands and wait advance the game; show only reads
    /// it.
    /// </summary>
    static void Do(string[] w)
    {
        string c = w[0];
        if (c == "show" && w.Length == 1)
        {
            Show();
        }
        else if ((c == "click" || c == "press" || c == "release") && w.Length == 2)
        {
            GameObject go = Find(w[1]);
            // Find has already reported the missing name; the command then does nothing and its
            // Run is skipped.
            if (go == null)
            {
                return;
            }
            if (c == "click")
            {
                Host.Click(go);
            }
            else if (c == "press")
            {
                Host.Press(go);
            }
            else
            {
                Host.Release(go);
            }
            // Input lands in a frame, as in Unity: that frame runs now.
            Host.Run(1);
        }
        else if ((c == "touch" || c == "leave") && w.Length == 3)
        {
            GameObject a = Find(w[1]);
            GameObject b = Find(w[2]);
            // Both names must resolve; with either one missing, neither Touch nor Leave is called.
            if (a == null || b == null)
            {
                return;
            }
            if (c == "touch")
            {
                Host.Touch(a, b);
            }
            else
            {
                Host.Leave(a, b);
            }
            Host.Run(1);
        }
        else if (c == "wait" && w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s))
        {
            // Seconds become a Run count at 0.02 each: "wait 1" gives 50, while "wait 0.01" gives
            // 0.5, which Math.Round takes to the even 0. Parsing uses the invariant culture, so
            // the decimal separator is '.' whatever the system culture.
            Host.Run((int)Math.Round(s / 0.02f));
        }
        else
        {
            Console.WriteLine("unknown command: " + string.Join(" ", w));
        }
    }

    static GameObject Find(string name)
    {
        // GameObject.Find only sees active objects, so a hidden button such as MainScene's
        // bt_continue can't be used until a script shows it.
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            Console.WriteLine("no active object: " + name);
        }
        return go;
    }

    // The scene, its active rooms, its active buttons with their labels, then its other texts.
    static void Show()
    {
        Console.WriteLine("scene " + Host.Scene);
        // RoomList is found only while it is active itself; each room is listed by its own
        // activeSelf, so Room1 is listed but not the hidden Room2.
        GameObject roomList = GameObject.Find("RoomList");
        if (roomList != null)
        {
            for (int i = 0; i < roomList.transform.childCount; i++)
            {
                if (roomList.transform.GetChild(i).gameObject.activeSelf)
                {
                    Console.WriteLine("room " + roomList.transform.GetChild(i).gameObject.name);
                }
            }
        }
        List<GameObject> buttons = new List<GameObject>();
        // An object with both a Button and an EventTrigger is listed once, with Buttons first.
        foreach (Button b in Host.Active<Button>())
        {
            buttons.Add(b.gameObject);
        }
        foreach (EventTrigger e in Host.Active<EventTrigger>())
        {
            if (!buttons.Contains(e.gameObject))
            {
                buttons.Add(e.gameObject);
            }
        }
        foreach (GameObject go in buttons)
        {
            string label = "";
            // The label joins the active Text children, each with a leading space: bt_play with
            // its child Text 开始游戏 prints "button bt_play 开始游戏".
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Text t = go.transform.GetChild(i).GetComponent<Text>();
                if (t != null && t.gameObject.activeSelf)
                {
                    label += " " + t.text;
                }
            }
            Console.WriteLine("button " + go.name + label);
        }
        foreach (Text t in Host.Active<Text>())
        {
            Transform p = t.transform.parent;
            // Empty texts are skipped, and so are texts whose direct parent is a listed button,
            // since those were printed as labels.
            if (t.text != "" && (p == null || !buttons.Contains(p.gameObject)))
            {
                Console.WriteLine("text " + t.gameObject.name + " " + t.text);
            }
        }
    }
}
