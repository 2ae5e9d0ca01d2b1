// Stand-in for the game engine's animator, sound, particles, sprites, camera, gizmos, time, input,
// scenes and UI: only the members the game scripts call, keeping the state they set.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Parameters are stored and readable; a trigger reads true with GetBool.
    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// <summary>
        /// A trigger set here stays set for good, since nothing clears it. In Unity, a transition
        /// that uses a trigger resets it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = 1;
        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public bool GetBool(string name) => GetFloat(name) != 0;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => (int)GetFloat(name);
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out float value) ? value : 0;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying never goes back to false in this stub. In Unity, it turns false once the clip
        /// ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    // Plays on creation; when not looping it stops by itself `duration` seconds after playing.
    public class ParticleSystem : Component
    {
        bool loop = true, playing = true;
        float duration = 5, playedFor;

        public int particleCount { get; private set; }
        public bool isPlaying => playing;
        public bool isStopped => !playing;
        public MainModule main => new MainModule(this);

        public void Play()
        {
            playing = true;
            playedFor = 0;
        }

        public void Stop() => playing = false;
        /// <summary>
        /// particleCount only grows here, because emitted particles never die. In Unity, it counts
        /// the particles currently alive.
        /// </summary>
        public void Emit(int count) => particleCount += count;

        internal void Tick(float dt)
        {
            if (playing && !loop && (playedFor += dt) >= duration)
                playing = false;
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public bool loop { get => system.loop; set => system.loop = value; }
            public float duration { get => system.duration; set => system.duration = value; }
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    // Each drawing is recorded in Engine.Drawings.
    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) => Engine.Drawings.Add((color, center, center));
        public static void DrawLine(Vector3 from, Vector3 to) => Engine.Drawings.Add((color, from, to));
    }

    public static class Time
    {
        internal static double now;
        public static float deltaTime { get; internal set; }
        public static float time => (float)now;
        public static float timeScale = 1;
    }

    public enum KeyCode { Alpha1, Alpha2, Alpha3, P }

    // The host sets axes and presses buttons and keys; a press is down for the next frame only.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> pressed = new HashSet<string>();

        /// <summary>
        /// An axis that was never set reads 0 here. Unity throws for an axis name not defined in
        /// its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString());

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void PressButton(string buttonName) => pressed.Add(buttonName);
        public static void PressKey(KeyCode key) => pressed.Add(key.ToString());

        internal static void EndFrame() => pressed.Clear();

        internal static void Clear()
        {
            axes.Clear();
            pressed.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // The load happens at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; internal set; }
        public GameObject firstSelectedGameObject;
        public GameObject currentSelectedGameObject { get; private set; }

        public EventSystem() { current = this; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}
