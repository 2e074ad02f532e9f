// Stand-in for the Unity engine (UnityEngine): sound sources that only keep their state, animators
// that play clips the scene gives them, and circle trigger colliders. No audio device or physics engine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, unlike Unity, where a clip that does not loop stops at
        /// its end.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, (float length, string message)> clips = new Dictionary<string, (float, string)>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string running;
        double clipTime;

        public float speed = 1;
        public RuntimeAnimatorController runtimeAnimatorController;

        // A clip of the scene: its state name, its length in seconds and the method its end calls.
        public void AddClip(string state, float length, string message) => clips[state] = (length, message);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        public void Play(string stateName, int layer, float normalizedTime)
        {
            running = clips.ContainsKey(stateName) ? stateName : null;
            clipTime = running == null ? 0 : normalizedTime * clips[stateName].length;
        }

        internal void Tick()
        {
            if (running == null)
                return;
            (float length, string message) = clips[running];
            clipTime += Time.deltaTime * speed;
            if (clipTime + 1e-6 < length)
                return;
            running = null;
            if (message != null)
                Engine.Send(gameObject, message);
        }
    }

    // A circle in the object's own space; a trigger tells both objects when they start and stop touching.
    public class Collider2D : Behaviour
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public Vector2 offset;
        public float radius = 0.5f;
        public bool isTrigger;

        Vector3 Center => transform.TransformPoint(new Vector3(offset.x, offset.y, 0));

        /// <summary>
        /// Trigger pairs need no Rigidbody2D here, unlike Unity, where one of the two objects must
        /// have one.
        /// </summary>
        internal static void Check()
        {
            Collider2D[] live = Engine.Live<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                    if ((live[i].isTrigger || live[j].isTrigger) && (live[i].Center - live[j].Center).magnitude <= live[i].radius + live[j].radius)
                        now.Add((live[i], live[j]));
            foreach (var pair in touching.Where(pair => !now.Contains(pair)))
                Tell(pair, "OnTriggerExit2D");
            foreach (var pair in now.Where(pair => !touching.Contains(pair)))
                Tell(pair, "OnTriggerEnter2D");
            touching = now;
        }

        internal static void Release()
        {
            foreach (var pair in touching.Where(pair => !pair.Item1.gameObject.activeInHierarchy || !pair.Item2.gameObject.activeInHierarchy).ToArray())
            {
                touching.Remove(pair);
                Tell(pair, "OnTriggerExit2D");
            }
        }

        static void Tell((Collider2D a, Collider2D b) pair, string message)
        {
            Engine.Send(pair.a.gameObject, message, pair.b);
            Engine.Send(pair.b.gameObject, message, pair.a);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        /// <summary>
        /// This does nothing here, unlike Unity, which blends the mixer to this snapshot over the
        /// given time.
        /// </summary>
        public void TransitionTo(float timeToReach) { }
    }
}
