// Stand-in for the Unity engine's scenes (UnityEngine.SceneManagement) and for Android's Java bridge
// (AndroidJavaClass, AndroidJavaObject), which stands for the device: it prints each call.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>The scenes in build order, and the host's code that makes a scene's root objects.</summary>
        public static string[] sceneNames = { "LoginScene", "ARScene" };
        public static Action<int> buildScene;
        static int active;
        static int? pending;

        public static Scene GetActiveScene() => new Scene { buildIndex = active, name = sceneNames[active] };

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
        public static void LoadScene(string sceneName) => pending = Array.IndexOf(sceneNames, sceneName);

        /// <summary>Loads a scene at once: the objects of the scene before are destroyed, the host builds the new one.</summary>
        public static void Load(int index)
        {
            pending = null;
            foreach (GameObject go in Engine.roots.ToArray().Where(g => !g.dontDestroyOnLoad)) go.DestroyNow();
            active = index;
            Debug.Log("[scene] " + sceneNames[index]);
            buildScene?.Invoke(index);
        }

        internal static void LoadPending()
        {
            if (pending is int index) Load(index);
        }
    }
}

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        static string Args(object[] args) => string.Join(", ", args.Select(a => a is AndroidJavaObject j ? j.className : "\"" + a + "\""));
        public void Call(string methodName, params object[] args) => Debug.Log("[device] " + className + "." + methodName + "(" + Args(args) + ")");
        public T GetStatic<T>(string fieldName) => (T)Activator.CreateInstance(typeof(T), className + "." + fieldName, new object[0]);
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
