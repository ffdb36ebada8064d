// Stand-in for the Unity engine's time, input, screen, camera, saved settings, sound, animation and
// sprites: only the members the game's scripts call. Nothing is drawn or heard; each keeps its state.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode
    {
        None,
        Space
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => key == Engine.keyDown;
    }

    public enum ScreenOrientation
    {
        Portrait,
        LandscapeLeft
    }

    public static class Screen
    {
        public static ScreenOrientation orientation { get; set; }
        public static int width => orientation == ScreenOrientation.Portrait ? 1080 : 1920;
        public static int height => orientation == ScreenOrientation.Portrait ? 1920 : 1080;
    }

    // An orthographic camera: the screen's height spans twice orthographicSize world units.
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float x = (position.x / Screen.width * 2 - 1) * orthographicSize * Screen.width / Screen.height;
            float y = (position.y / Screen.height * 2 - 1) * orthographicSize;
            return new Vector3(transform.position.x + x, transform.position.y + y, position.z);
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value) => values[key] = value;

        public static void DeleteAll() => values.Clear();
    }

    public sealed class AudioSource : Behaviour
    {
        public bool mute;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public sealed class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        internal override Component Copy()
        {
            var copy = (Animator)base.Copy();
            copy.bools = new Dictionary<string, bool>(bools);
            return copy;
        }
    }

    public sealed class Animation : Behaviour
    {
        public void Play()
        {
        }
    }

    // Art is a blank placeholder: a sprite is only its name.
    public sealed class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
    }
}
