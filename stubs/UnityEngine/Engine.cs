// Stand-in for the Unity engine: the frame loop, messages, scene loading, time, keys, random numbers
// and sound, as far as the scripts in src/ rest on them. The start sets Builder and runs the frames.
// It is not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Builds the scene of the given name into the emptied scene; the start sets it.
        /// </summary>
        public static Action<string> Builder;

        /// <summary>
        /// The objects in the scene, children included; prefabs are not among them.
        /// </summary>
        public static readonly List<GameObject> Objects = new List<GameObject>();

        internal static readonly List<GameObject> Destroyed = new List<GameObject>();
        internal static string Scene, NextScene;

        /// <summary>
        /// Replaces the whole scene with the one Builder makes for sceneName.
        /// </summary>
        public static void Load(string sceneName)
        {
            Objects.ForEach(o => o.destroyed = true);
            Objects.Clear();
            Destroyed.Clear();
            Physics.ForgetOverlaps();
            Scene = sceneName;
            Time.timeSinceLevelLoad = 0;
            Builder(sceneName);
        }

        /// <summary>
        /// Puts an object and its children into the scene and sends them Awake.
        /// </summary>
        public static void Add(GameObject gameObject)
        {
            List<GameObject> added = gameObject.Hierarchy().ToList();
            Objects.AddRange(added);
            added.ForEach(o => Send(o, "Awake"));
        }

        /// <summary>
        /// One frame: Start for new behaviours, a physics step, Update for all, the frame's Destroys,
        /// then the scene asked for with LoadScene.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.timeSinceLevelLoad += deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            Physics.Step(deltaTime);
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
            {
                Call(behaviour, "Update");
            }
            foreach (GameObject gone in Destroyed.SelectMany(o => o.Hierarchy()).ToList())
            {
                gone.destroyed = true;
                Objects.Remove(gone);
            }
            Destroyed.ForEach(o => o.transform.parent = null);
            Destroyed.Clear();
            if (NextScene == null) return;
            string sceneName = NextScene;
            NextScene = null;
            Load(sceneName);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        }

        /// <summary>
        /// Calls the method of that name, private ones included, on every script of the object.
        /// </summary>
        internal static void Send(GameObject target, string message, params object[] args)
        {
            target.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, message, args));
        }

        static void Call(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public enum KeyCode
    {
        A, D, E, Q, R, S, T, W, UpArrow, DownArrow, LeftArrow, RightArrow
    }

    public static class Input
    {
        /// <summary>
        /// The keys the host holds down for the frames it runs.
        /// </summary>
        public static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return Held.Contains(key);
        }
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return source.Next(minInclusive, maxExclusive);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// The stand-in's speaker: prints "sound" and the clip's name.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound " + clip.name);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>
        /// Asks for the scene; it replaces the current one at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.NextScene = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.Scene };
        }
    }
}
