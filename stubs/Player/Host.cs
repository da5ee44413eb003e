// Stand-in for the host program (the Unity player): it sets the engine's settings, builds the root
// objects of each scene, runs the frames and takes typed commands, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static class Host
    {
        static TextWriter output = Console.Out;

        public const string Usage = @"options: --platform Android|WindowsEditor|IPhonePlayer  --language ChineseSimplified|English|...
         --version 1.0.0  --data DIR  --screen 1080x1920  --scene 0|1  --net NotReachable|...  --fast  --host NAME=HOST:PORT
commands: wait SECONDS | tree | click PATH | type PATH TEXT | key KEYCODE | drag DX DY | pinch D
          found NAME | lost NAME | net NotReachable|ReachableViaLocalAreaNetwork|ReachableViaCarrierDataNetwork
          add PATH TYPE | set PATH TYPE FIELD VALUE | call PATH TYPE METHOD [ARGS] | call TYPE METHOD [ARGS] | quit";

        /// <summary>Runs the app: options, then each command line; returns when it quits or the lines end.</summary>
        public static void Run(string[] args, TextReader input, TextWriter writer)
        {
            output = writer;
            Debug.OnLog += line => output.WriteLine(line);
            int scene = 0;
            for (int i = 0; i + 1 < args.Length || (i < args.Length && args[i] == "--fast"); i += 2)
            {
                string v = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--platform": Application.platform = Enum.Parse<RuntimePlatform>(v); break;
                    case "--language": Application.systemLanguage = Enum.Parse<SystemLanguage>(v); break;
                    case "--version": Application.version = v; break;
                    case "--data": Application.persistentDataPath = Path.GetFullPath(v); break;
                    case "--screen": { string[] wh = v.Split('x'); Screen.width = int.Parse(wh[0]); Screen.height = int.Parse(wh[1]); break; }
                    case "--scene": scene = int.Parse(v); break;
                    case "--net": Application.internetReachability = Enum.Parse<NetworkReachability>(v); break;
                    case "--fast": Engine.RealTime = false; i--; break;
                    case "--host": { string[] kv = v.Split('='); UnityEngine.Networking.UnityWebRequest.hosts[kv[0]] = kv[1]; break; }
                    default: throw new ArgumentException("unknown option " + args[i] + "\n" + Usage);
                }
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            SceneManager.buildScene = BuildScene;
            SceneManager.Load(scene);
            Engine.Frame(Engine.FrameSeconds);
            string line;
            while (!Application.isQuitRequested && (line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                output.WriteLine("> " + line);
                if (line.Trim() == "quit") break;
                try { Execute(line.Trim()); }
                catch (Exception e) { output.WriteLine("[player] " + (e is TargetInvocationException t ? t.InnerException : e).Message); }
            }
            PlayerPrefs.Save();
        }

        /// <summary>The root objects of each scene, as the scene files would hold them.</summary>
        public static void BuildScene(int index)
        {
            new GameObject("Canvas").AddComponent<Canvas>();
            if (index == 1)
            {
                var builder = new GameObject("EasyAR_Startup").AddComponent<EasyAR.ARBuilder>();
                var tracker = new GameObject("ImageTracker").AddComponent<EasyAR.ImageTrackerBehaviour>();
                var device = new GameObject("CameraDevice").AddComponent<EasyAR.CameraDeviceBehaviour>();
                tracker.transform.SetParent(builder.transform);
                device.transform.SetParent(builder.transform);
                builder.ImageTrackerBehaviours.Add(tracker);
                var arCamera = new GameObject("ARCamera").AddComponent<EasyAR.ARCamera>();
                arCamera.cameraDevice = device;
                arCamera.arCamera = arCamera.transform;
                var modelCamera = new GameObject("CameraSipn");
                modelCamera.transform.position = new Vector3(0, 1, -10);
                modelCamera.AddComponent<Camera>();
                modelCamera.AddComponent<CameraSipn>();
                arCamera.modelCamera = modelCamera.transform;
                device.StartCapture();
            }
            new GameObject("GameRoot").AddComponent<GameRoot>();
        }

        /// <summary>An object by path from the roots, inactive ones included.</summary>
        static GameObject Find(string path, bool create = false)
        {
            string[] parts = path.Split('/');
            GameObject go = Engine.LiveObjects().FirstOrDefault(g => g.transform.parent == null && g.name == parts[0]);
            if (go == null && create) go = new GameObject(parts[0]);
            for (int i = 1; go != null && i < parts.Length; i++)
            {
                Transform t = go.transform.Find(parts[i]);
                if (t == null && create) { t = new GameObject(parts[i]).transform; t.SetParent(go.transform, false); }
                go = t?.gameObject;
            }
            return go ?? throw new ArgumentException("no object " + path);
        }

        static void Frame() => Engine.Frame(Engine.FrameSeconds);

        public static void Execute(string line)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string Rest(int from) => string.Join(" ", w.Skip(from));
            switch (w[0])
            {
                case "wait": Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); return;
                case "tree": foreach (GameObject root in Engine.Roots) Print(root, 0); return;
                case "click": Click(w[1]); break;
                case "type":
                    {
                        GameObject go = Find(w[1]);
                        if (go.GetComponent<MobileInputField>() is MobileInputField m) m.text = Rest(2);
                        else go.GetComponent<InputField>().text = Rest(2);
                        break;
                    }
                case "key":
                    Input.keysDown.Add(Enum.Parse<KeyCode>(w[1]));
                    Frame();
                    Input.keysDown.Clear();
                    return;
                case "drag":
                    Input.touches.Add(new Touch { phase = TouchPhase.Moved, position = new Vector2(540, 960), deltaPosition = new Vector2(float.Parse(w[1]), float.Parse(w[2])) });
                    Frame();
                    Input.touches.Clear();
                    return;
                case "pinch":
                    {
                        float d = float.Parse(w[1]);
                        Input.touches.Add(new Touch { phase = TouchPhase.Stationary, position = new Vector2(240, 960) });
                        Input.touches.Add(new Touch { fingerId = 1, phase = TouchPhase.Began, position = new Vector2(840, 960) });
                        Frame();
                        Input.touches[0] = new Touch { phase = TouchPhase.Moved, position = new Vector2(240 - d / 2, 960) };
                        Input.touches[1] = new Touch { fingerId = 1, phase = TouchPhase.Moved, position = new Vector2(840 + d / 2, 960) };
                        Frame();
                        Input.touches.Clear();
                        return;
                    }
                case "found":
                case "lost":
                    {
                        var tracker = EasyAR.ARBuilder.Instance.ImageTrackerBehaviours[0];
                        if (!(w[0] == "found" ? tracker.Found(w[1]) : tracker.Lost(w[1]))) output.WriteLine("[player] no card " + w[1]);
                        break;
                    }
                case "net": Application.internetReachability = Enum.Parse<NetworkReachability>(w[1]); return;
                case "add": Find(w[1], true).AddComponent(Prefab.FindType(w[2])); return;
                case "set":
                    {
                        Component c = Find(w[1]).GetComponent(Prefab.FindType(w[2]));
                        FieldInfo f = c.GetType().GetField(w[3], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        f.SetValue(c, Convert(Rest(4), f.FieldType));
                        return;
                    }
                case "call": Call(System.Text.RegularExpressions.Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray()); break;
                default: output.WriteLine("[player] unknown command\n" + Usage); return;
            }
            Frame();
        }

        static void Click(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go == null) { output.WriteLine("[player] nothing to click at " + path); return; }
            for (Transform t = go.transform; t != null; t = t.parent)
                if (t.GetComponent<CanvasGroup>() is CanvasGroup g && !g.blocksRaycasts) { output.WriteLine("[player] " + path + " blocks input"); return; }
            if (go.GetComponent<Button>() is Button b)
            {
                if (!b.interactable) { output.WriteLine("[player] " + path + " is not interactable"); return; }
                b.onClick.Invoke();
            }
            else if (go.GetComponent<IPointerClickHandler>() is IPointerClickHandler h) h.OnPointerClick(new PointerEventData(null) { position = new Vector2(Screen.width / 2, Screen.height / 2) });
            else output.WriteLine("[player] " + path + " has nothing to click");
        }

        static void Call(string[] w)
        {
            bool onObject = w.Length > 3 && Engine.LiveObjects().Any(g => g.transform.parent == null && g.name == w[1].Split('/')[0]);
            object target = null;
            Type type;
            int at;
            if (onObject) { target = Find(w[1]).GetComponent(Prefab.FindType(w[2])); type = target.GetType(); at = 3; }
            else { type = Prefab.FindType(w[1]); at = 2; }
            // Each step of the chain is a property, a field or a method; the methods take the arguments in turn, the last one the rest.
            string[] chain = w[at].Split('.');
            var args = new Queue<string>(w.Skip(at + 1));
            object result = null;
            const BindingFlags all = BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (int i = 0; i < chain.Length; i++, target = result, type = result?.GetType())
            {
                bool last = i == chain.Length - 1;
                if (type.GetProperty(chain[i], all) is PropertyInfo p) { result = p.GetValue(target); continue; }
                if (type.GetField(chain[i], all) is FieldInfo f) { result = f.GetValue(target); continue; }
                MethodInfo m = type.GetMethods(all).Where(x => x.Name == chain[i] && x.GetParameters().Count(q => !q.HasDefaultValue) <= args.Count && (!last || x.GetParameters().Length >= args.Count))
                    .OrderBy(x => last ? 0 : x.GetParameters().Length).FirstOrDefault() ?? throw new ArgumentException("no method " + chain[i] + " taking " + args.Count + " arguments");
                object[] values = m.GetParameters().Select(q => args.Count > 0 && (last || !q.HasDefaultValue) ? Convert(args.Dequeue(), q.ParameterType) : q.DefaultValue).ToArray();
                result = m.Invoke(m.IsStatic ? null : target, values);
                if (last && m.ReturnType == typeof(void)) return;
            }
            output.WriteLine("[player] => " + Describe(result));
        }

        /// <summary>A typed value: numbers, text, enums, x,y,z (a vector, or Euler angles for a rotation), an object path, or for an action the text it logs.</summary>
        static object Convert(string text, Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t)) return Delegate.CreateDelegate(t, new Logged(text), nameof(Logged.Run));
            if (t == typeof(string)) return text;
            if (t.IsEnum) return Enum.Parse(t, text);
            if (t == typeof(Vector3) || t == typeof(Quaternion))
            {
                float[] n = text.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                return t == typeof(Vector3) ? new Vector3(n[0], n[1], n[2]) : Quaternion.Euler(n[0], n[1], n[2]);
            }
            if (t == typeof(GameObject)) return Find(text);
            if (typeof(Component).IsAssignableFrom(t)) return Find(text).GetComponent(t);
            return System.Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
        }

        class Logged
        {
            readonly string text;
            public Logged(string text) { this.text = text; }
            public void Run() => Debug.Log("[player] action " + text);
        }

        static string Describe(object o) => o is UnityEngine.Object u ? (u == null ? "null" : u.GetType().Name + " " + u.name) : o?.ToString() ?? "null";

        static void Print(GameObject go, int depth)
        {
            if (!go.activeSelf) return;
            var parts = new List<string>();
            Transform t = go.transform;
            if (t.localPosition != Vector3.zero) parts.Add("pos=" + t.localPosition);
            if (t.localRotation != Quaternion.identity) parts.Add("rot=" + t.localRotation.eulerAngles);
            if (t.localScale != Vector3.one) parts.Add("scale=" + t.localScale);
            foreach (Component c in go.GetComponents())
            {
                switch (c)
                {
                    case Text x: parts.Add("Text \"" + x.text + "\""); break;
                    case Button x: parts.Add("Button" + (x.interactable ? "" : " (not interactable)")); break;
                    case Image x: parts.Add("Image " + (x.sprite == null ? "-" : x.sprite.name) + (x.fillAmount < 1 ? " fill=" + x.fillAmount.ToString("F2") : "")); break;
                    case CanvasGroup x: parts.Add("CanvasGroup alpha=" + x.alpha.ToString("F2") + (x.blocksRaycasts ? "" : " no-input")); break;
                    case MobileInputField x: parts.Add("Input \"" + x.text + "\""); break;
                    case InputField x: parts.Add("Input \"" + x.text + "\""); break;
                    case RawImage x: parts.Add("RawImage " + (x.texture == null ? "-" : x.texture.name)); break;
                    case Slider x: parts.Add("Slider " + x.value.ToString("F2")); break;
                    case Camera x: parts.Add("Camera size=" + x.orthographicSize.ToString("F3")); break;
                }
            }
            output.WriteLine(new string(' ', depth * 2) + go.name + (parts.Count > 0 ? "  [" + string.Join("; ", parts) + "]" : ""));
            for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i).gameObject, depth + 1);
        }
    }

    public static class Program
    {
        public static void Main(string[] args) => Host.Run(args, Console.In, Console.Out);
    }
}
