// The host's part, standing in for the engine's player loop: it loads the menu, runs frames of 0.02 s,
// presses the keys and clicks the buttons that an input script on standard input names, and prints the
// screen as text. Each input line is "<seconds> <word> [<word>...]", the seconds counted from the start.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public const float FrameTime = 0.02f;

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        string[] keyNames = Enum.GetNames<KeyCode>();
        int frames = 0;
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            int due = (int)Math.Round(double.Parse(words[0], CultureInfo.InvariantCulture) / FrameTime);
            for (; frames < due && !Engine.quit; frames++)
                Engine.Frame(FrameTime);
            if (Engine.quit)
                break;
            var keys = words.Skip(1).Where(keyNames.Contains).Select(Enum.Parse<KeyCode>).ToArray();
            foreach (string word in words.Skip(1).Where(w => w != "show" && !keyNames.Contains(w)))
            {
                if (!Click(word))
                    Console.WriteLine("unknown: " + word);
            }
            Engine.Frame(FrameTime, keys);
            frames++;
            if (words.Contains("show"))
                Show();
        }
    }

    /// <summary>Calls the public method of that name on the first active behaviour that has one, as a UI button would.</summary>
    public static bool Click(string method)
    {
        foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            MethodInfo m = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            if (behaviour.enabled && m != null)
            {
                m.Invoke(behaviour, null);
                return true;
            }
        }
        return false;
    }

    /// <summary>The scene's index, then each object active in the hierarchy: its name, position and text.</summary>
    public static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex);
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            var text = t.GetComponent<UnityEngine.UI.Text>();
            Console.WriteLine("  " + t.gameObject.name + " " + t.position + (text == null ? "" : " " + text.text.Replace("\n", " / ")));
        }
    }
}
