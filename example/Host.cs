using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host: registers the scenes, loads the Lobby, runs frames at a steady rate and carries out
/// one input line at a time.
/// </summary>
public static class Host
{
    /// <summary>
    /// Seconds in one frame.
    /// </summary>
    public const float FrameTime = 1f / 30;

    public static void Main(string[] args)
    {
        Scenes.Register(args.Contains("--joystick"), args.Contains("--tap"));
        SceneManager.LoadScene("Lobby");

        var lines = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
        });
        reader.IsBackground = true;
        reader.Start();

        while (!Application.QuitRequested)
        {
            Engine.Step(FrameTime);
            while (lines.TryTake(out var line))
            {
                Console.WriteLine(Run(line));
            }
            Thread.Sleep((int)(FrameTime * 1000));
        }
    }

    /// <summary>
    /// Carries out one input line and returns what it has to say.
    /// </summary>
    public static string Run(string line)
    {
        var words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "click":
                return Shown<Button>(rest, button => button.onClick.Invoke());
            case "down":
                return Shown<EventTrigger>(rest, trigger => trigger.OnPointerDown(new BaseEventData()));
            case "up":
                return Shown<EventTrigger>(rest, trigger => trigger.OnPointerUp(new BaseEventData()));
            case "type":
                // The path is the longest start of the line that names an input field.
                for (int i = rest.LastIndexOf(' '); i > 0; i = rest.LastIndexOf(' ', i - 1))
                {
                    if (Find(rest.Substring(0, i))?.GetComponent<InputField>() != null)
                    {
                        return Shown<InputField>(rest.Substring(0, i), field => field.text = rest.Substring(i + 1));
                    }
                }
                return "no input field: " + rest;
            case "axis":
                var axis = rest.Split(' ');
                Input.SetAxis(axis[0], Number(axis[1]));
                return "ok";
            case "tap":
                Input.ReleaseMouse(Point(rest));
                return "ok";
            case "touch":
                Input.AddTouch(new Touch { position = Point(rest), phase = TouchPhase.Ended });
                return "ok";
            case "scene":
                GameController.Instance.LoadScene(rest);
                return "ok";
            case "show":
                return Show();
            case "quit":
                GameController.Instance.Quit();
                return "bye";
            default:
                return "unknown input: " + line;
        }
    }

    /// <summary>
    /// The object at a path from its root, such as "Canvas/Bag Panel/Slots/Slot (0)", shown or not.
    /// </summary>
    public static GameObject Find(string path)
    {
        var parts = path.Split('/', 2);
        var root = Engine.Roots.FirstOrDefault(r => r.name == parts[0]);
        if (root == null || parts.Length == 1)
        {
            return root;
        }
        var found = root.transform.Find(parts[1]);
        return found == null ? null : found.gameObject;
    }

    /// <summary>
    /// Each shown object's path with its position, text and image, then the shapes drawn in the last frame.
    /// </summary>
    public static string Show()
    {
        var screen = new StringBuilder();
        foreach (var root in Engine.Roots)
        {
            Show(root.transform, root.name, screen);
        }
        foreach (var shape in Gizmos.Drawn)
        {
            screen.AppendLine(shape);
        }
        return screen.ToString().TrimEnd();
    }

    private static void Show(Transform transform, string path, StringBuilder screen)
    {
        if (!transform.gameObject.activeInHierarchy)
        {
            return;
        }
        screen.Append(path + " " + transform.position);
        var text = transform.GetComponent<Text>();
        if (text != null && text.enabled)
        {
            screen.Append(" text=\"" + text.text + "\"");
        }
        var image = transform.GetComponent<Image>();
        if (image != null && image.enabled)
        {
            screen.Append(" image=" + (image.sprite == null ? "blank" : image.sprite.name));
        }
        screen.AppendLine();
        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            Show(child, path + "/" + child.name, screen);
        }
    }

    /// <summary>
    /// Acts on the component at a path if a user could reach it there, that is if it is shown.
    /// </summary>
    private static string Shown<T>(string path, Action<T> act) where T : Component
    {
        var gameObject = Find(path);
        var component = gameObject == null ? null : gameObject.GetComponent<T>();
        if (component == null || !gameObject.activeInHierarchy)
        {
            return "not shown: " + path;
        }
        act(component);
        return "ok";
    }

    private static Vector2 Point(string text)
    {
        var numbers = text.Split(' ');
        return new Vector2(Number(numbers[0]), Number(numbers[1]));
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
