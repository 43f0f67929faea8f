// Stands in for the Unity engine's time, input, animation, audio, GUI, resources, settings and platform calls.
namespace UnityEngine;

public static class Time
{
    public static float timeScale = 1, deltaTime;
    internal static float now;
}

public enum KeyCode { Escape = 27 }

public static class Input
{
    public static Vector3 acceleration = new(0, 0, -1);
    public static bool GetKeyDown(KeyCode key) => Engine.key == key;
}

public enum WrapMode { Once = 1, Loop = 2 }

public class AnimationClip : Object
{
    public float length;
}

public class AnimationState
{
    public WrapMode wrapMode;
    public int layer;
    internal AnimationClip clip;
    internal float time;
    internal bool playing;
}

public class Animation : Component
{
    readonly Dictionary<string, AnimationState> states = new();

    public AnimationState this[string name] => states.GetValueOrDefault(name);
    public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState { clip = clip };
    public bool IsPlaying(string name) => states.TryGetValue(name, out var s) && s.playing;
    /// <summary>
    /// There is no blending: the clip starts at once, as with Play, whereas Unity fades over
    /// fadeLength seconds.
    /// </summary>
    public void CrossFade(string animation, float fadeLength) => Play(animation);

    // A clip that is not playing starts from its beginning; the others of its layer stop.
    public void Play(string animation)
    {
        var state = states[animation];
        foreach (var s in states.Values)
            if (s != state && s.layer == state.layer)
                s.playing = false;
        if (!state.playing)
            (state.playing, state.time) = (true, 0);
    }

    public void Stop()
    {
        foreach (var s in states.Values)
            s.playing = false;
    }

    public void Stop(string name)
    {
        if (states.TryGetValue(name, out var s))
            s.playing = false;
    }

    internal override void Step()
    {
        foreach (var s in states.Values)
            if (s.playing && (s.time += Time.deltaTime) >= s.clip.length && s.wrapMode != WrapMode.Loop)
                s.playing = false;
    }
}

public class AudioClip : Object { }

public class AudioSource : Component
{
    public bool mute;

    public void PlayOneShot(AudioClip clip, float volumeScale) =>
        Console.WriteLine("Sound " + clip?.name + (mute ? " (muted)" : AudioListener.volume == 0 ? " (silenced)" : ""));
}

public static class AudioListener
{
    public static float volume = 1;
}

public class TrailRenderer : Component
{
    public float time;
}

public class Texture : Object { }

public class Texture2D : Texture { }

public static class Resources
{
    /// <summary>
    /// Only a .png file beside the program is looked for, and the type argument is ignored; Unity
    /// loads assets of the asked type from the build's Resources folders.
    /// </summary>
    public static Object Load(string path, Type systemTypeInstance) =>
        File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Texture2D { name = path } : null;
}

public class GUIStyle { }

public class GUISkin : Object
{
    public GUIStyle[] customStyles;
}

public struct Rect
{
    public float x, y, width, height;

    public Rect(float x, float y, float width, float height) => (this.x, this.y, this.width, this.height) = (x, y, width, height);

    public override string ToString() => $"({x:0}, {y:0}, {width:0}, {height:0})";
}

// Each frame's drawn items are kept in Engine.Drawn; a button is pressed when the frame's tap falls in its rect.
public static class GUI
{
    public static GUISkin skin;

    public static void DrawTexture(Rect position, Texture image) => Engine.Drawn.Add($"texture {image?.name} {position}");
    /// <summary>
    /// The style is ignored, and a button counts as pressed in the frame of the tap, while Unity
    /// reports a click when the mouse is released.
    /// </summary>
    public static bool Button(Rect position, Texture image, GUIStyle style) => Pressed("button " + image?.name, position);
    public static bool Button(Rect position, string text, GUIStyle style) => Pressed($"button \"{text}\"", position);

    static bool Pressed(string item, Rect r)
    {
        Engine.Drawn.Add(item + " " + r);
        return Engine.tap is { } t && t.x >= r.x && t.x < r.x + r.width && t.y >= r.y && t.y < r.y + r.height;
    }
}

public static class Screen
{
    public static int width, height;
}

public static class PlayerPrefs
{
    static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
    internal static Dictionary<string, string> prefs;

    static Dictionary<string, string> Prefs =>
        prefs ??= File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new();

    public static string GetString(string key) => Prefs.GetValueOrDefault(key, "");
    public static void SetString(string key, string value) => Prefs[key] = value;
    /// <summary>
    /// Values reach the file only through Save; Unity also writes them when the application quits.
    /// </summary>
    public static void Save() => File.WriteAllLines(file, Prefs.Select(p => p.Key + "\t" + p.Value));
}

public enum RuntimePlatform { WindowsEditor = 7, LinuxPlayer = 13 }

public static class Application
{
    public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

    public static void LoadLevel(int index) => Engine.level = index;
    public static void OpenURL(string url) => Console.WriteLine("Open URL " + url);

    public static void Quit()
    {
        Console.WriteLine("Quit");
        Engine.Quit = true;
    }
}

public enum AndroidActivityIndicatorStyle { Large }

public static class Handheld
{
    public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) => Console.WriteLine("Activity indicator style " + style);
    public static void StartActivityIndicator() => Console.WriteLine("Activity indicator started");
}

public class AndroidJavaClass { }

public class AndroidJavaObject { }

public class AddComponentMenu : Attribute
{
    public AddComponentMenu(string menuName) { }
}

// Editor gizmos: nothing is drawn here.
public struct Color
{
    public static Color red => default;
    public static Color green => default;
}

public static class Debug
{
    public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
}
