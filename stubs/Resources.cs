// Stand-in for Unity's Resources.Load: a prefab is Resources/<path>.xml beside the program, read into
// a template that stays outside the scene. <GameObject> elements are objects, any other element is a
// component of that class, and its attributes set the component's public fields by name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            if (!loaded.TryGetValue(path, out GameObject prefab))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
                if (!File.Exists(file))
                {
                    return null;
                }
                List<Action<GameObject>> links = new List<Action<GameObject>>();
                Host.loadingTemplate = true;
                try
                {
                    prefab = Build(XElement.Load(file), links);
                }
                finally
                {
                    Host.loadingTemplate = false;
                }
                links.ForEach(link => link(prefab));
                loaded[path] = prefab;
            }
            return prefab as T;
        }

        static GameObject Build(XElement e, List<Action<GameObject>> links)
        {
            GameObject go = new GameObject((string)e.Attribute("name") ?? "GameObject");
            go.tag = (string)e.Attribute("tag") ?? go.tag;
            go.active = (string)e.Attribute("active") != "false";
            go.transform.localPosition = (Vector3)Parse(typeof(Vector3), (string)e.Attribute("position") ?? "(0, 0, 0)");
            go.transform.localScale = (Vector3)Parse(typeof(Vector3), (string)e.Attribute("scale") ?? "(1, 1, 1)");
            go.transform.rotation = Quaternion.Euler(0, 0, float.Parse((string)e.Attribute("rotation") ?? "0", CultureInfo.InvariantCulture));
            // Only a z-axis angle in degrees is read, so a prefab here can't carry the full 3D
            // rotation that a Unity prefab stores.
            foreach (XElement child in e.Elements())
            {
                if (child.Name.LocalName == "GameObject")
                {
                    Build(child, links).transform.Attach(go.transform);
                    continue;
                }
                Component c = go.AddComponent(FindType(child.Name.LocalName));
                foreach (XAttribute a in child.Attributes())
                {
                    FieldInfo f = c.GetType().GetField(a.Name.LocalName);
                    PropertyInfo p = c.GetType().GetProperty(a.Name.LocalName);
                    Type type = f != null ? f.FieldType : p.PropertyType;
                    Action<object> set = v => { if (f != null) f.SetValue(c, v); else p.SetValue(c, v); };
                    if (type == typeof(GameObject))
                    {
                        links.Add(root => set(a.Value == "." ? root : root.transform.Find(a.Value).gameObject));
                    }
                    else
                    {
                        set(Parse(type, a.Value));
                    }
                }
            }
            return go;
        }

        static Type FindType(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetExportedTypes())
                .First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
        }

        static object Parse(Type type, string s)
        {
            if (type == typeof(string))
            {
                return s;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, s);
            }
            if (type.IsArray)
            {
                string[] parts = s.Split(',');
                Array array = Array.CreateInstance(type.GetElementType(), parts.Length);
                for (int i = 0; i < parts.Length; i++)
                {
                    array.SetValue(Parse(type.GetElementType(), parts[i].Trim()), i);
                }
                return array;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                // An asset-typed field gets a new empty object that carries only the given name.
                // No sprite image or audio data is loaded, unlike Unity, where the field points at
                // the imported asset.
                Object asset = (Object)Activator.CreateInstance(type);
                asset.name = s;
                return asset;
            }
            if (type == typeof(Vector3) || type == typeof(Vector2))
            {
                float[] v = s.Trim('(', ')', ' ').Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                return type == typeof(Vector3) ? new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0) : (object)new Vector2(v[0], v[1]);
            }
            return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
        }
    }
}
