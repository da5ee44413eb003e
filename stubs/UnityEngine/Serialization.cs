// Stand-in for the Unity engine (UnityEngine): JsonUtility with Unity's rules, Resources, and the
// prefab format of this stand-in (written down in Prefab below).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serializer
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Unity's rule: public fields and [SerializeField] ones, not static, const or [NonSerialized].</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (cache.TryGetValue(type, out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.Name.Contains("<")));
            return cache[type] = list.ToArray();
        }

        internal static bool IsList(Type t, out Type element)
        {
            element = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            return element != null;
        }

        /// <summary>An array or a List of type t holding the items.</summary>
        internal static object MakeList(Type t, Type element, List<object> items)
        {
            if (t.IsArray) { Array arr = Array.CreateInstance(element, items.Count); for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i); return arr; }
            var list = (IList)Activator.CreateInstance(t);
            foreach (object o in items) list.Add(o);
            return list;
        }

        /// <summary>Fills target's serialized fields from a JSON object; resolve reads references (prefabs only).</summary>
        internal static void ReadInto(object target, JsonElement json, Func<JsonElement, Type, object> resolve)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
                if (json.TryGetProperty(f.Name, out JsonElement v))
                    f.SetValue(target, Read(v, f.FieldType, f.GetValue(target), resolve));
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        internal static object Read(JsonElement v, Type t, object existing, Func<JsonElement, Type, object> resolve)
        {
            // JsonUtility passes no resolver, so FromJson for a type derived from Object gives
            // null in this stub. Unity's FromJson throws an ArgumentException for MonoBehaviour
            // and ScriptableObject types.
            if (typeof(Object).IsAssignableFrom(t)) return resolve?.Invoke(v, t);
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t))
            {
                var ev = (Events.UnityEventBase)(existing ?? Activator.CreateInstance(t));
                foreach (JsonElement call in v.EnumerateArray())
                {
                    var target = (Object)resolve(call, typeof(Component));
                    string method = call.GetProperty("method").GetString();
                    Type parameter = target.GetType().GetMethods().Where(m => m.Name == method).SelectMany(m => m.GetParameters()).FirstOrDefault()?.ParameterType;
                    object argument = call.TryGetProperty("arg", out JsonElement a) ? (a.ValueKind == JsonValueKind.Object ? resolve(a, parameter) : Scalar(a)) : null;
                    ev.persistentCalls.Add(new Events.PersistentCall { target = target, methodName = method, argument = argument });
                }
                return ev;
            }
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt32());
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetInt32() != 0);
            if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText(), t, CultureInfo.InvariantCulture);
            if ((t == typeof(Vector3) || t == typeof(Vector2)) && v.ValueKind == JsonValueKind.Array)
            {
                float[] n = v.EnumerateArray().Select(e => e.GetSingle()).ToArray();
                return t == typeof(Vector3) ? new Vector3(n[0], n[1], n[2]) : (object)new Vector2(n[0], n[1]);
            }
            if (IsList(t, out Type element)) return MakeList(t, element, v.EnumerateArray().Select(e => Read(e, element, null, resolve)).ToList());
            object obj = existing ?? Activator.CreateInstance(t, true);
            ReadInto(obj, v, resolve);
            return obj;
        }

        static object Scalar(JsonElement a) => a.ValueKind switch
        {
            JsonValueKind.Number => a.TryGetInt32(out int i) ? i : (object)a.GetSingle(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            _ => a.GetString(),
        };

        internal static void Write(StringBuilder sb, object value, Type t)
        {
            if (value == null)
            {
                if (t == typeof(string)) sb.Append("\"\"");
                else if (IsList(t, out _)) sb.Append("[]");
                else if (!typeof(Object).IsAssignableFrom(t) && t.IsClass) Write(sb, Activator.CreateInstance(t, true), t);
                else sb.Append("{\"instanceID\":0}");
                return;
            }
            switch (value)
            {
                case string s: sb.Append(JsonSerializer.Serialize(s, new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping })); return;
                case bool b: sb.Append(b ? "true" : "false"); return;
                case Enum e: sb.Append(Convert.ToInt64(e)); return;
                case float f: sb.Append(f.ToString("R", CultureInfo.InvariantCulture)); return;
                case double d: sb.Append(d.ToString("R", CultureInfo.InvariantCulture)); return;
                // A non-null engine object is always written with instanceID 0 here, whereas Unity
                // writes the object's own instance ID.
                case Object _: sb.Append("{\"instanceID\":0}"); return;
            }
            if (t.IsPrimitive) { sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture)); return; }
            if (IsList(t, out Type element))
            {
                sb.Append('[');
                int i = 0;
                foreach (object o in (IEnumerable)value) { if (i++ > 0) sb.Append(','); Write(sb, o, element); }
                sb.Append(']');
                return;
            }
            (value as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            sb.Append('{');
            int n = 0;
            foreach (FieldInfo f in Fields(value.GetType()))
            {
                if (n++ > 0) sb.Append(',');
                sb.Append('"').Append(f.Name).Append("\":");
                Write(sb, f.GetValue(value), f.FieldType);
            }
            sb.Append('}');
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            using JsonDocument doc = JsonDocument.Parse(json);
            return Serializer.Read(doc.RootElement, type, null, null);
        }
        public static string ToJson(object obj) => ToJson(obj, false);
        /// <summary>
        /// prettyPrint is ignored, so output is always compact. Unity indents it when the flag is
        /// true.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return string.Empty;
            var sb = new StringBuilder();
            Serializer.Write(sb, obj, obj.GetType());
            return sb.ToString();
        }
    }

    /// <summary>
    /// Reads Unity's Assets/Resources: the folder "Resources" beside the program. A file is found by
    /// its path without the extension; the extension says what it is:
    /// .prefab (a GameObject in the Prefab format), .asset (a ScriptableObject: {"type": class name,
    /// then its serialized fields}), .json/.txt (a TextAsset), .wav/.ogg/.mp3 (an AudioClip),
    /// .png/.jpg (a Sprite or Texture2D). Sounds and images are blank placeholders: only the name counts.
    /// </summary>
    public static class Resources
    {
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        static Object Load(string path, Type type)
        {
            string key = path + "|" + type.Name;
            if (loaded.TryGetValue(key, out Object o)) return o;
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            string name = Path.GetFileName(path);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".prefab": o = Prefab.Load(name, File.ReadAllText(file)); break;
                case ".asset":
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                    {
                        var so = (ScriptableObject)Activator.CreateInstance(Prefab.FindType(doc.RootElement.GetProperty("type").GetString()));
                        Serializer.ReadInto(so, doc.RootElement, null);
                        o = so;
                    }
                    break;
                case ".wav": case ".ogg": case ".mp3": o = new AudioClip(); break;
                case ".png": case ".jpg": o = type == typeof(Sprite) ? new Sprite() : (Object)new Texture2D(); break;
                default: o = new TextAsset { text = File.ReadAllText(file) }; break;
            }
            o.name = name;
            return loaded[key] = o;
        }
    }
}
