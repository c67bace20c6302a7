// The start: builds the scene, runs the frames and takes the player's touches and clicks as typed
// commands, one a line on standard input, printing the screen after each (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scene.Build();
        Engine.Frame();
        Console.Write(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Execute(line))
                return;
            Console.Write(Screen());
        }
        Execute("quit");
    }

    /// <summary>Runs one command; false once the game has quit.</summary>
    public static bool Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length == 0 ? "show" : words[0];
        switch (command)
        {
            case "wait" when words.Length > 1 && Parse(words[1], out float seconds):
                Run(seconds);
                break;
            case "tap" when words.Length > 2 && Parse(words[1], out float x) && Parse(words[2], out float y):
                Input.Tap(new Vector3(x, y, 0));
                Engine.Frame();
                break;
            case "click":
                Press(string.Join(" ", words.Skip(1)), -1);
                break;
            case "hold" when words.Length > 2 && Parse(words[words.Length - 1], out float held):
                Press(string.Join(" ", words.Skip(1).SkipLast(1)), held);
                break;
            case "pause":
                Engine.Pause(true);
                break;
            case "resume":
                Engine.Pause(false);
                Engine.Frame();
                break;
            case "quit":
                Application.Quit();
                return false;
            case "show":
                break;
            default: // an unknown command, or one it can't read
                Console.WriteLine("Commands: wait SECONDS, tap X Y, click NAME, hold NAME SECONDS, pause, resume, show, quit");
                break;
        }
        return true;
    }

    static bool Parse(string text, out float number)
    {
        return float.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out number);
    }

    static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
            Engine.Frame();
    }

    /// <summary>A click (seconds below 0) or a press held that long on an active button; a click
    /// needs the button to be interactable.</summary>
    static void Press(string name, float seconds)
    {
        GameObject go = GameObject.Find(name);
        Button button = go == null ? null : go.GetComponent<Button>();
        if (button == null || seconds < 0 && !button.interactable)
        {
            Console.WriteLine("No button to press: " + name);
            return;
        }
        Scene.holdHandlers.TryGetValue(name, out Action<bool> hold);
        hold?.Invoke(true);
        Run(Math.Max(seconds, 0));
        hold?.Invoke(false);
        if (seconds < 0)
            button.onClick.Invoke();
        Engine.Frame();
    }

    /// <summary>Each active text, circle and button.</summary>
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder("--- screen ---\n");
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            screen.AppendLine(text.gameObject.name + ": " + text.text);
        foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>())
            screen.AppendLine(text.gameObject.name + " (" + text.transform.position.x.ToString("F1", CultureInfo.InvariantCulture) + ", " + text.transform.position.y.ToString("F1", CultureInfo.InvariantCulture) + "): " + text.text);
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
            screen.AppendLine(button.gameObject.name + (button.interactable ? " [press]" : " [can't press]"));
        return screen.ToString();
    }
}
