// Stand-in for the Unity engine.
global using Vector3 = System.Numerics.Vector3;
using System.Collections;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    /// <summary>
    /// Only the component types are copied, so field values and children are lost; Unity clones the
    /// whole object with its hierarchy and field values.
    /// </summary>
    public static GameObject Instantiate(GameObject original) => new(original.name, original.components.Skip(1).Select(c => c.GetType()).ToArray());

    /// <summary>
    /// This only detaches the object from its parent, while Unity destroys it.
    /// </summary>
    public static void Destroy(GameObject obj) => obj.transform.parent = null;
}

public class GameObject : Component
{
    internal List<Component> components;

    public GameObject(string name, params Type[] types)
    {
        this.name = name;
        gameObject = this;
        components = types.Prepend(typeof(Transform)).Select(t => (Component)Activator.CreateInstance(t)).ToList();
        components.ForEach(c => c.gameObject = this);
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => GetComponent<Transform>();
    public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();
    public T[] GetComponentsInChildren<T>() => gameObject.components.OfType<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
    /// <summary>
    /// Only non-public methods are found here, and a missing receiver is ignored; Unity also calls
    /// public methods and by default logs an error when no component has the method.
    /// </summary>
    public void SendMessage(string method) => gameObject.components.ForEach(c => c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(c, null));
}

public class Transform : Component
{
    internal List<Transform> children = [];
    public Vector3 localPosition, localScale = Vector3.One;
    public Vector3 position => localPosition + (parent?.position ?? Vector3.Zero);
    public Transform parent { get; set { field?.children.Remove(this); (field = value)?.children.Add(this); } }
}

public class MonoBehaviour : Component
{
    internal List<IEnumerator> routines = [];

    public void StartCoroutine(IEnumerator routine)
    {
        routine.MoveNext();
        routines.Add(routine);
    }

    public void StopAllCoroutines() => routines.Clear();
}

public class Camera : Component { public static Camera main; }
public class Renderer : Component { public Material material = new(); }
public class Material { public Texture2D mainTexture; }
public class Texture2D : Object { }
public enum RuntimePlatform { LinuxPlayer, Android }
public enum KeyCode { Escape }

public static class Application
{
    public static RuntimePlatform platform;
    public static bool quit;
    public static void Quit() => quit = true;

    public static void RunFrame(Transform root)
    {
        Array.ForEach(root.GetComponentsInChildren<Transform>(), t => t.SendMessage("Update"));
        Array.ForEach(root.GetComponentsInChildren<MonoBehaviour>(), b => b.routines.RemoveAll(r => !r.MoveNext()));
        Input.keysDown.Clear();
    }
}

public static class Input
{
    public static List<KeyCode> keysDown = [];
    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
}

public static class PlayerPrefs
{
    public static Dictionary<string, string> strings = [];
    public static void SetString(string key, string value) => strings[key] = value;
}

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

public static class Resources
{
    public static Dictionary<string, GameObject> assets = [];
    /// <summary>
    /// An unknown path throws KeyNotFoundException here, whereas Unity returns null.
    /// </summary>
    public static GameObject Load(string path) => assets[path];
}

public class WWW
{
    public string text, error;
    public Texture2D texture;

    /// <summary>
    /// The download finishes synchronously in the constructor, and the texture is only named after
    /// the URL; Unity downloads asynchronously and decodes the bytes into the texture.
    /// </summary>
    public WWW(string url)
    {
        try
        {
            text = new System.Net.WebClient().DownloadString(url);
            texture = new Texture2D { name = url };
        }
        catch (Exception e)
        {
            error = e.Message;
        }
    }
}

public class AndroidJavaObject(string className)
{
    public void Call(string methodName, params object[] args) => Debug.Log($"{className} {methodName} {string.Join(" ", args)}");
}

public class AndroidJavaClass(string className) : AndroidJavaObject(className)
{
    public T GetStatic<T>(string fieldName) => (T)(object)this;
}
