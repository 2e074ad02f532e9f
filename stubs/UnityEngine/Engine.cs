// Stand-in for the Unity engine (UnityEngine): the player loop. Frames of 0.02 s of game time,
// stepped by the host or a test, in Unity's order; scene loads run the builders the host registers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static bool Quit { get; internal set; }
        public static GameObject[] Objects => objects.ToArray();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static int frame;
        internal static double time;
        internal static bool building;
        internal static string pendingScene;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0 && !Quit; i--)
                Step();
        }

        public static void Step()
        {
            frame++;
            time = frame * (double)FrameTime;
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
            {
                if (!behaviour.started && Alive(behaviour))
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            Call("FixedUpdate");
            Collider2D.Check();
            // Unlike Unity, LateUpdate is never sent in this stub; behaviours get only Start,
            // FixedUpdate and Update each frame.
            Call("Update");
            foreach (Animator animator in Live<Animator>())
                animator.Tick();
            DG.Tweening.DOTween.Step();
            foreach (Coroutine routine in routines.ToArray())
                if (routine.Ready(false)) routine.Advance();
            foreach (Coroutine routine in routines.ToArray())
                if (routine.Ready(true)) routine.Advance();
            Input.Release();
            if (pendingScene != null)
                Load();
        }

        // Clears everything for a new start: objects, kept ones too, coroutines, tweens and input.
        public static void Reset()
        {
            foreach (GameObject go in objects)
                go.Destroy();
            objects.Clear();
            routines.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            Collider2D.touching.Clear();
            Input.Release();
            Debug.History.Clear();
            TORREREN_AppHelper.instance = null;
            AudioListener.pause = false;
            pendingScene = null;
            Quit = false;
            frame = 0;
            time = 0;
        }

        internal static void After(float seconds, Action action)
        {
            routines.Add(new Coroutine { action = action, due = time + seconds, frame = frame });
        }

        internal static T[] Live<T>()
            => objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().Where(c => Alive(c as Component)).ToArray();

        static bool Alive(Component component)
            => component.gameObject.activeInHierarchy && (!(component is Behaviour behaviour) || behaviour.enabled);

        static void Call(string message)
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
                if (behaviour.started && Alive(behaviour)) behaviour.Send(message);
        }

        internal static void Send(GameObject target, string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToArray())
                if (Alive(behaviour)) behaviour.Send(message, args);
        }

        internal static MethodInfo Method(Type type, string name, int arguments)
        {
            if (!methods.TryGetValue((type, name, arguments), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments);
                methods[(type, name, arguments)] = method;
            }
            return method;
        }

        // Awake once, OnEnable every time, for the behaviours of an object that has become active.
        internal static void Activate(GameObject go)
        {
            if (building || !go.activeInHierarchy)
                return;
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
                if (go.activeInHierarchy) behaviour.Wake();
            foreach (Transform child in go.transform.children.ToArray())
                Activate(child.gameObject);
        }

        // Deactivated objects lose their coroutines, Invokes and trigger contacts.
        internal static void StopInactive()
        {
            foreach (Coroutine routine in routines.ToArray())
                if (routine.owner != null && !routine.owner.gameObject.activeInHierarchy) routine.Kill();
            Collider2D.Release();
        }

        static void Load()
        {
            string scene = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects)
                if (!Kept(go)) go.Destroy();
            objects.RemoveAll(go => go.destroyed);
            StopInactive();
            int first = objects.Count;
            building = true;
            try
            {
                Scenes[scene]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.Skip(first).Where(go => go.transform.parent == null).ToArray())
                Activate(go);
        }

        static bool Kept(GameObject go) => go.kept || go.transform.parent != null && Kept(go.transform.parent.gameObject);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            // A name with no builder throws here, unlike Unity, which logs an error and keeps the
            // current scene.
            if (!Engine.Scenes.ContainsKey(sceneName))
                throw new ArgumentException($"no scene named '{sceneName}' in this build");
            Engine.pendingScene = sceneName;
        }
    }
}
