// Stand-in for the Unity engine: application, logging, gizmos, scenes, resources, input, camera,
// 2D physics and sprites, fed by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The running program. Quit asks the host's loop to end.
    /// </summary>
    public static class Application
    {
        public static bool runInBackground;

        /// <summary>
        /// Set by Quit; the host's loop ends when it is set.
        /// </summary>
        public static bool QuitRequested { get; internal set; }

        public static void Quit()
        {
            QuitRequested = true;
        }
    }

    /// <summary>
    /// Writes log lines to the console, errors to its error stream.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    /// <summary>
    /// Records what the scripts drew in the last frame, one line a shape.
    /// </summary>
    public static class Gizmos
    {
        internal static readonly List<string> drawn = new List<string>();

        public static Color color { get; set; }

        /// <summary>
        /// The shapes drawn in the last frame, such as "Line (0.00, 0.00, 0.00) (1.00, 0.00, 0.00)".
        /// </summary>
        public static IReadOnlyList<string> Drawn
        {
            get { return drawn; }
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            drawn.Add("Line " + from + " " + to);
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
            drawn.Add("WireCube " + center + " " + size);
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
            drawn.Add("Sphere " + center + " " + radius.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Assets that the host registered under a path.
    /// </summary>
    public static class Resources
    {
        private static readonly List<(string Path, Object Asset)> assets = new List<(string, Object)>();

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return assets.Where(a => a.Path == path).Select(a => a.Asset).OfType<T>().ToArray();
        }

        /// <summary>
        /// Registers an asset under a path; a game object becomes a prefab, kept out of the scene.
        /// </summary>
        public static void Add(string path, Object asset)
        {
            if (asset is GameObject prefab)
            {
                MakePrefab(prefab);
            }
            assets.Add((path, asset));
        }

        internal static void Clear()
        {
            assets.Clear();
        }

        private static void MakePrefab(GameObject gameObject)
        {
            gameObject.isAsset = true;
            Engine.objects.Remove(gameObject);
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                MakePrefab(gameObject.transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// An image asset; the host's are blank placeholders that only carry a name.
    /// </summary>
    public sealed class Sprite : Object
    {
    }

    /// <summary>
    /// Marks a private field that JsonUtility reads and writes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>
    /// Phases of a finger on the screen.
    /// </summary>
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    /// <summary>
    /// A finger on the screen.
    /// </summary>
    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// Keyboard axes, the mouse and touches, as the host feeds them. A mouse release and the
    /// touches last one frame.
    /// </summary>
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly List<Touch> touches = new List<Touch>();
        private static bool mouseButtonUp;

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return touches.Count; } }

        public static float GetAxisRaw(string axisName)
        {
            return axes.TryGetValue(axisName, out var value) ? value : 0;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseButtonUp;
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        /// <summary>
        /// Holds an axis, such as Horizontal, at a value until it is set again.
        /// </summary>
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        /// <summary>
        /// Releases the left mouse button at a screen position in the next frame.
        /// </summary>
        public static void ReleaseMouse(Vector3 position)
        {
            mousePosition = position;
            mouseButtonUp = true;
        }

        /// <summary>
        /// Puts a touch on the screen for the next frame.
        /// </summary>
        public static void AddTouch(Touch touch)
        {
            touches.Add(touch);
        }

        internal static void EndFrame()
        {
            mouseButtonUp = false;
            touches.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            axes.Clear();
        }
    }

    /// <summary>
    /// A camera; one unit of the screen is one unit of the world, measured from the camera.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// The camera of the active object tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                var gameObject = GameObject.FindGameObjectWithTag("MainCamera");
                return gameObject == null ? null : gameObject.GetComponent<Camera>();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position + transform.position;
        }
    }

    /// <summary>
    /// A 2D collider.
    /// </summary>
    public abstract class Collider2D : Behaviour
    {
        public abstract bool OverlapPoint(Vector2 point);
    }

    /// <summary>
    /// A box collider centred on its object, its size scaled with the object.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override bool OverlapPoint(Vector2 point)
        {
            var center = transform.position;
            var scale = transform.localScale;
            return Math.Abs(point.x - center.x) <= size.x * scale.x / 2 && Math.Abs(point.y - center.y) <= size.y * scale.y / 2;
        }
    }

    /// <summary>
    /// 2D physics queries over the scene's colliders.
    /// </summary>
    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return Engine.objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Collider2D>())
                .FirstOrDefault(c => c.enabled && c.OverlapPoint(point));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads the scenes that the host registered by name.
    /// </summary>
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>
        /// Registers the code that builds a scene's objects.
        /// </summary>
        public static void AddScene(string sceneName, Action build)
        {
            scenes[sceneName] = build;
        }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, then builds the named scene.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (!scenes.TryGetValue(sceneName, out var build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded.");
                return;
            }
            foreach (var root in Engine.Roots.Where(r => !r.keepOnLoad))
            {
                root.DestroyTree();
            }
            build();
        }
    }
}
