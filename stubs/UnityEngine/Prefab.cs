// Stand-in for the Unity engine (UnityEngine): prefabs and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// The prefab format of this stand-in, a .prefab file under Resources, is JSON. An object:
    ///   { "name": "Child", "active": true, "position": [x,y,z], "euler": [x,y,z], "scale": [x,y,z],
    ///     "components": [ { "type": "UnityEngine.UI.Text", "text": "v1" }, ... ],
    ///     "children": [ objects ] }
    /// Every key but "children" may be left out; the root's name is the file's name. A component is
    /// its type (full or short name) and the values of its serialized fields, by field name: numbers,
    /// strings, booleans, enums by name, [x,y,z] for vectors, arrays for lists, JSON objects for
    /// nested serializable classes, and for a field that holds an engine object:
    ///   { "ref": "Main/OKButton" }   the object at that path inside the prefab ("" is the root), or the
    ///                                component of the field's type on it;
    ///   { "asset": "play", "length": 2 }   a placeholder asset of the field's type, by name;
    ///   { "load": "Sound/click" }    what Resources.Load gives for that path.
    /// A UnityEvent field (a Button's onClick) is the list of listeners the inspector would hold:
    ///   [ { "ref": "", "method": "OnLoginButtonClick", "arg": 1 } ]  the method of a component at
    ///   that path, called with the optional argument (a number, string, boolean or a reference).
    /// </summary>
    public static class Prefab
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            Type[] all = System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Prefab).Assembly).Assemblies.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } }).ToArray();
            t = all.FirstOrDefault(x => x.FullName == name) ?? all.FirstOrDefault(x => x.Name == name && typeof(Object).IsAssignableFrom(x));
            if (t == null) throw new ArgumentException("Prefab: no type " + name);
            return types[name] = t;
        }

        public static GameObject Load(string name, string json)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            var made = new List<(Component, JsonElement)>();
            GameObject root = Build(doc.RootElement, name, null, made);
            Func<JsonElement, Type, object> resolve = (v, type) => Resolve(root, v, type);
            foreach (var (component, fields) in made) Serializer.ReadInto(component, fields, resolve);
            return root;
        }

        static GameObject Build(JsonElement e, string name, Transform parent, List<(Component, JsonElement)> made)
        {
            var go = new GameObject(e.TryGetProperty("name", out JsonElement n) ? n.GetString() : name, true);
            if (parent != null) go.transform.SetParent(parent, false);
            if (e.TryGetProperty("active", out JsonElement a)) go.activeSelfField = a.GetBoolean();
            if (e.TryGetProperty("position", out JsonElement p)) go.transform.localPosition = (Vector3)Serializer.Read(p, typeof(Vector3), null, null);
            if (e.TryGetProperty("euler", out JsonElement r)) go.transform.localRotation = Quaternion.Euler((Vector3)Serializer.Read(r, typeof(Vector3), null, null));
            if (e.TryGetProperty("scale", out JsonElement s)) go.transform.localScale = (Vector3)Serializer.Read(s, typeof(Vector3), null, null);
            if (e.TryGetProperty("components", out JsonElement cs))
                foreach (JsonElement c in cs.EnumerateArray())
                    made.Add((go.AddComponent(FindType(c.GetProperty("type").GetString())), c));
            if (e.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray()) Build(child, "GameObject", go.transform, made);
            return go;
        }

        static object Resolve(GameObject root, JsonElement v, Type type)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (v.TryGetProperty("load", out JsonElement load)) return Resources.Load(load.GetString());
            if (v.TryGetProperty("asset", out JsonElement asset))
            {
                var o = (Object)Activator.CreateInstance(type);
                o.name = asset.GetString();
                Serializer.ReadInto(o, v, null);
                return o;
            }
            string path = v.GetProperty("ref").GetString();
            Transform t = path == "" ? root.transform : root.transform.Find(path) ?? throw new ArgumentException("Prefab " + root.name + ": no child " + path);
            if (v.TryGetProperty("method", out JsonElement method))
                return t.gameObject.components.FirstOrDefault(c => c.GetType().GetMethods().Any(m => m.Name == method.GetString()));
            if (type == typeof(GameObject)) return t.gameObject;
            return typeof(Component).IsAssignableFrom(type) ? t.gameObject.GetComponent(type) : t.gameObject;
        }

        /// <summary>Instantiate: copies the hierarchy and its serialized fields; references inside it point at the copy.</summary>
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var (from, to) in map.Select(kv => (kv.Key, kv.Value)).ToList())
                if (from is Component c && !(c is Transform))
                    foreach (FieldInfo f in Serializer.Fields(c.GetType()))
                        f.SetValue(to, Copy(f.GetValue(c), f.FieldType, map));
            if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
            foreach (Transform t in copy.transform.Descendants().Prepend(copy.transform)) t.gameObject.isAsset = false;
            if (parent == null) Engine.roots.Add(copy);
            Engine.ApplyActivation(copy.Behaviours().Select(b => (b, false)).ToList());
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, true) { activeSelfField = source.activeSelfField };
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType());
                nc.gameObject = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static object Copy(object value, Type t, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Events.UnityEventBase ev:
                    var nev = (Events.UnityEventBase)Activator.CreateInstance(ev.GetType());
                    foreach (Events.PersistentCall call in ev.persistentCalls)
                        nev.persistentCalls.Add(new Events.PersistentCall { target = (Object)Copy(call.target, typeof(Object), map), methodName = call.methodName, argument = Copy(call.argument, typeof(object), map) });
                    return nev;
                case string _: return value;
            }
            if (t.IsValueType || value.GetType().IsValueType) return value;
            if (Serializer.IsList(value.GetType(), out Type element))
                return Serializer.MakeList(value.GetType(), element, ((IEnumerable)value).Cast<object>().Select(x => Copy(x, element, map)).ToList());
            if (!value.GetType().IsSerializable) return value;
            object copy = Activator.CreateInstance(value.GetType(), true);
            foreach (FieldInfo f in Serializer.Fields(value.GetType())) f.SetValue(copy, Copy(f.GetValue(value), f.FieldType, map));
            return copy;
        }
    }
}
