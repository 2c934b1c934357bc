// Stand-in for the Unity engine's components and services that the game's scripts use: 2D physics
// data (no simulation: the host says what touches), Animator, audio, particles, assets, coroutine
// waits, Application, SceneManager and the tooltip attribute.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
        public float gravityScale = 1;
        public PhysicsMaterial2D sharedMaterial;

        public void AddForce(Vector2 force)
        {
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += force * Time.fixedDeltaTime;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public class Collision2D
    {
        public Collision2D(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
    }

    public class PhysicsMaterial2D : Object
    {
    }

    public class SpringJoint2D : Behaviour
    {
        public float distance;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
        }
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
        }
    }

    public struct AnimatorStateInfo
    {
        string state;

        internal AnimatorStateInfo(string state, float normalizedTime)
        {
            this.state = state;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; }

        public bool IsName(string name)
        {
            return name == state || name == "Base Layer." + state;
        }
    }

    public class Animator : Behaviour
    {
        class State
        {
            public string name;
            public float seconds;
            public string eventName;
            public float eventAt;
        }

        List<State> states = new List<State>();
        List<(string boolParam, string intParam, int intValue, string state)> transitions = new List<(string, string, int, string)>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        State current;
        float time;

        public void AddState(string state, float seconds, string eventName = null, float eventAt = 0)
        {
            states.Add(new State { name = state, seconds = seconds, eventName = eventName, eventAt = eventAt });
            current = current ?? states[0];
        }

        public void AddTransition(string boolParam, string intParam, int intValue, string state)
        {
            transitions.Add((boolParam, intParam, intValue, state));
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        public void SetInteger(string name, int value)
        {
            ints[name] = value;
        }

        public int GetInteger(string name)
        {
            return ints.TryGetValue(name, out int value) ? value : 0;
        }

        public void Play(string stateName)
        {
            current = states.Find(s => s.name == stateName) ?? current;
            time = 0;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return current == null ? default(AnimatorStateInfo) : new AnimatorStateInfo(current.name, time / current.seconds);
        }

        internal void Step(float deltaTime)
        {
            if (current == null)
            {
                return;
            }
            var next = transitions.Find(t => GetBool(t.boolParam) && GetInteger(t.intParam) == t.intValue);
            if (next.state != null && next.state != current.name)
            {
                Play(next.state);
            }
            else if (next.state == null && transitions.Exists(t => t.state == current.name))
            {
                Play(states[0].name);
            }
            float before = time;
            time += deltaTime;
            float at = current.eventAt * current.seconds;
            if (current.eventName != null && time > before && before <= at && time >= at)
            {
                gameObject.SendMessage(current.eventName);
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;

        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        static string path;

        public static string persistentDataPath
        {
            get
            {
                path = path ?? Path.Combine(AppContext.BaseDirectory, "save");
                Directory.CreateDirectory(path);
                return path;
            }
            set { path = value; }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("quit");
            Host.QuitRequested = true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Host.LoadScene(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { scene = sceneName };
            Host.loads.Add(op);
            return op;
        }
    }
}
