// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): only what the game's scripts call. Host runs the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;

        public virtual string name { get; set; }

        static bool Dead(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool x = Dead(a), y = Dead(b);
            return x || y ? x && y : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            // Only the name is returned in this stub, unlike Unity, which adds the type in
            // parentheses.
            return name;
        }

        public static void Destroy(Object obj)
        {
            if (!Dead(obj))
            {
                Host.destroyQueue.Add(obj);
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Host.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Host.Clone(original, parent);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled only stores the flag in this stub, unlike Unity, which also calls
        /// OnEnable or OnDisable.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool template;
        [NonSerialized] internal bool active = true;
        [NonSerialized] readonly Transform t;

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform { get { return t; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && !template && (t.parentT == null || t.parentT.go.activeInHierarchy); }
        }

        public GameObject(string name)
        {
            this.name = name;
            template = Host.loadingTemplate;
            if (!template)
            {
                Host.objects.Add(this);
            }
            t = new Transform();
            Attach(t);
        }

        /// <summary>
        /// A name with '/' is only compared whole against object names in this stub, unlike Unity,
        /// which reads it as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject o in Host.objects)
            {
                if (o.name == name && o.activeInHierarchy)
                {
                    return o;
                }
            }
            return null;
        }

        public void SetActive(bool value)
        {
            active = value;
            if (!value)
            {
                Host.routines.RemoveAll(r => !r.owner.go.activeInHierarchy);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T found = GetComponent<T>();
            foreach (Transform c in t.children)
            {
                if (found == null && (includeInactive || c.go.activeInHierarchy))
                {
                    found = c.go.GetComponentInChildren<T>(includeInactive);
                }
            }
            return found;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            return Attach((Component)Activator.CreateInstance(type));
        }

        internal Component Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (!template)
            {
                Host.components.Add(c);
            }
            return c;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed)
                {
                    Host.Call(b, methodName, value);
                }
            }
        }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Vector3 scale = Vector3.one;
        float angle;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }
        public int childCount { get { return children.Count; } }

        public Transform parent
        {
            get { return parentT; }
        }

        /// <summary>
        /// SetParent keeps only the world position here; the local angle and scale are kept as they
        /// are, so the world rotation and scale change with the new parent, unlike Unity, which by
        /// default keeps world rotation and scale too.
        /// </summary>
        public void SetParent(Transform p)
        {
            Vector3 world = position;
            Attach(p);
            position = world;
        }

        internal void Attach(Transform p)
        {
            if (parentT != null)
            {
                parentT.children.Remove(this);
            }
            parentT = p;
            if (p != null)
            {
                p.children.Add(this);
            }
        }

        float WorldAngle { get { return angle + (parentT == null ? 0 : parentT.WorldAngle); } }

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 p = parentT == null ? Vector3.one : parentT.lossyScale;
                return new Vector3(p.x * scale.x, p.y * scale.y, p.z * scale.z);
            }
        }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180;
            float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }

        Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = Turn(new Vector3(p.x * scale.x, p.y * scale.y, p.z * scale.z), angle) + localPos;
            return parentT == null ? local : parentT.TransformPoint(local);
        }

        Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 q = Turn((parentT == null ? w : parentT.InverseTransformPoint(w)) - localPos, -angle);
            return new Vector3(Div(q.x, scale.x), Div(q.y, scale.y), Div(q.z, scale.z));
        }

        static float Div(float a, float b)
        {
            return b == 0 ? 0 : a / b;
        }

        public Vector3 position
        {
            get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, WorldAngle); }
            // Only the z Euler angle is kept in this stub, so x and y rotation are dropped, unlike
            // Unity, which keeps a full 3D rotation.
            set { angle = value.eulerAngles.z - (parentT == null ? 0 : parentT.WorldAngle); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public void Translate(Vector3 translation)
        {
            position = position + Turn(translation, WorldAngle);
        }

        /// <summary>
        /// xAngle and yAngle are ignored in this stub, unlike Unity, which rotates about all three
        /// axes.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            angle += zAngle;
        }

        public Transform Find(string n)
        {
            Transform found = this;
            foreach (string part in n.Split('/'))
            {
                found = found.children.Find(c => c.go.name == part && !c.destroyed);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }
}
