// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms.
// A destroyed object compares equal to null, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string nameField;
        public virtual string name { get => nameField; set => nameField = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object other ? this == other : (o == null && destroyed);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Unity's ToString gives the name followed by the type in parentheses; here it is the name
        /// alone.
        /// </summary>
        public override string ToString() => name;

        /// <summary>
        /// Unity delays destruction until the end of the current frame; here it happens at once, so
        /// an object tests equal to null right after this call.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is GameObject go) go.DestroyNow();
            else if (o is Component c && !(c is Transform)) c.gameObject.RemoveComponent(c);
            else if (o != null) o.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Prefab.Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Prefab.Clone(original, parent, worldPositionStays);

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.LiveObjects())
                if (go.activeInHierarchy && go.GetComponent(typeof(T)) is T found) return found;
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset, dontDestroyOnLoad, activeSelfField = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (!asset) Engine.roots.Add(this);
        }

        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => !destroyed && !isAsset && activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            List<(MonoBehaviour, bool)> before = ActiveStates();
            activeSelfField = value;
            Engine.ApplyActivation(before);
        }

        /// <summary>Each behaviour of the tree with whether it is active now, for Engine.ApplyActivation after a change.</summary>
        internal List<(MonoBehaviour, bool)> ActiveStates() => Behaviours().Select(b => (b, b.isActiveAndEnabled)).ToList();

        /// <summary>The behaviours of this object and all its children, parents first.</summary>
        internal IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (Component c in components.ToArray()) if (c is MonoBehaviour b) yield return b;
            foreach (Transform child in transform.children.ToArray())
                foreach (MonoBehaviour b in child.gameObject.Behaviours()) yield return b;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b) Engine.ApplyActivation(new List<(MonoBehaviour, bool)> { (b, false) });
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour b) TearDown(b);
            components.Remove(c);
            c.destroyed = true;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
        public Component[] GetComponents() => components.ToArray();
        public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();

        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.roots.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                Transform t = go.name == parts[0] ? (parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts.Skip(1)))) : null;
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                if (parts.Length == 1)
                    foreach (Transform d in go.transform.Descendants())
                        if (d.name == name && d.gameObject.activeInHierarchy) return d.gameObject;
            }
            return null;
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && Engine.Message(b, methodName, value)) received = true;
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        static void TearDown(MonoBehaviour b)
        {
            if (b.isActiveAndEnabled) Engine.Message(b, "OnDisable");
            if (b.awoken) Engine.Message(b, "OnDestroy");
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            if (!isAsset)
            {
                foreach (MonoBehaviour b in Behaviours().ToList()) TearDown(b);
            }
            transform.SetParent(null);
            Engine.roots.Remove(this);
            foreach (Transform t in transform.Descendants().Prepend(transform).ToList())
            {
                t.gameObject.destroyed = true;
                foreach (Component c in t.gameObject.components) c.destroyed = true;
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        /// <summary>
        /// In Unity a component's tag is its GameObject's tag; here each component keeps its own
        /// tag, so setting it on one component leaves the others unchanged.
        /// </summary>
        public string tag { get; set; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentField;
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentField; set => SetParent(value); }
        public Transform root => parentField == null ? this : parentField.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 lossyScale => parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale);
        public Quaternion rotation
        {
            get => parentField == null ? localRotation : parentField.rotation * localRotation;
            set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }
        public Vector3 position
        {
            get => parentField == null ? localPosition : parentField.TransformPoint(localPosition);
            set => localPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
        }
        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentField) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            List<(MonoBehaviour, bool)> before = gameObject.ActiveStates();
            if (parentField != null) parentField.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentField = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (!gameObject.isAsset && !gameObject.destroyed) Engine.roots.Add(gameObject);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            if (!gameObject.isAsset) Engine.ApplyActivation(before);
        }

        public void SetAsLastSibling()
        {
            if (parentField == null) return;
            parentField.children.Remove(this);
            parentField.children.Add(this);
        }

        /// <summary>Finds a child by name or by a path of names, inactive children included.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        internal IEnumerable<Transform> Descendants()
        {
            foreach (Transform c in children.ToArray())
            {
                yield return c;
                foreach (Transform d in c.Descendants()) yield return d;
            }
        }

        public new T GetComponentInChildren<T>()
        {
            foreach (Transform t in Descendants().Prepend(this))
                if ((t == this || t.gameObject.activeInHierarchy) && t.gameObject.GetComponent(typeof(T)) is T found) return found;
            return default(T);
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => ApplyRotation(Quaternion.Euler(eulers), relativeTo);
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => ApplyRotation(Quaternion.AngleAxis(angle, axis), relativeTo);
        void ApplyRotation(Quaternion q, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            if (d.magnitude > 1e-6f) rotation = Quaternion.LookRotation(d);
        }
    }

    public class Behaviour : Component
    {
        bool enabledField = true;
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                var before = new List<(MonoBehaviour, bool)>();
                if (this is MonoBehaviour m) before.Add((m, m.isActiveAndEnabled));
                enabledField = value;
                Engine.ApplyActivation(before);
            }
        }
        public bool isActiveAndEnabled => enabledField && !destroyed && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(System.Collections.IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.FindMethod(GetType(), methodName, 0);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Engine.StartCoroutine(this, (System.Collections.IEnumerator)m.Invoke(this, null), methodName);
        }
        public void StopCoroutine(string methodName) => Engine.coroutines.RemoveAll(c => c.owner == this && c.methodName == methodName);
        public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);
        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public class ScriptableObject : Object
    {
    }
}
