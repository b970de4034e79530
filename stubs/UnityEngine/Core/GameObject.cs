// Stand-in for the engine's GameObject: active flags driving the life cycle, components (interfaces included), Find by path.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool isTemplate;
        internal SceneData sceneField;
        private string objectName;

        public GameObject(string name) : this(name, typeof(Transform), SceneManager.activeScene) { }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var type in components) AddComponent(type);
        }

        /// <summary>A scene of null leaves the object out of every scene (a template, or a clone being built).</summary>
        internal GameObject(string name, Type transformType, SceneData scene)
        {
            objectName = name;
            var t = (Transform)Activator.CreateInstance(transformType, true);
            t.go = this;
            components.Add(t);
            t.Attach(null, scene);
        }

        public override string name { get => objectName; set => objectName = value; }
        public Transform transform => (Transform)components[0];
        /// <summary>
        /// Any int is kept as the layer here; Unity accepts only layers 0 to 31 and logs an error
        /// for any other value.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal SceneData sceneData => transform.root.gameObject.sceneField;
        /// <summary>Not valid for a prefab template.</summary>
        public Scene scene => new Scene { data = sceneData };
        public GameObject gameObject => this;
        /// <summary>In a scene and not destroyed: gets life-cycle calls.</summary>
        internal bool isLive => !destroyed && !isTemplate;

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (!isLive || was == activeInHierarchy) return;
            if (value) EngineLoop.Activate(this);
            else EngineLoop.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the [RequireComponent] types first; a RectTransform replaces the Transform.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var required in r.Types)
                    if (typeof(Component).IsAssignableFrom(required) && GetComponent(required) == null)
                        AddComponent(required);
            return AddComponentInternal(type, isLive && activeInHierarchy);
        }

        internal Component AddComponentInternal(Type type, bool awake)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) transform.ReplaceWith(new RectTransform());
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            FieldRules.FillBlanks(c);
            c.go = this;
            components.Add(c);
            if (awake && c is MonoBehaviour mb) EngineLoop.AwakeAndEnable(mb);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent(typeof(T)) is T found) return found;
            return default;
        }

        /// <summary>This object and its descendants, depth first; inactive ones (and what is under them) only when asked.</summary>
        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in transform.children.ToArray())
                foreach (var go in child.gameObject.Tree(includeInactive))
                    yield return go;
        }

        /// <summary>An active object whose path ends with the given one ("a/b"); a leading "/" anchors it at a root.</summary>
        public static GameObject Find(string name)
        {
            var parts = name.TrimStart('/').Split('/');
            foreach (var go in SceneManager.AllActiveObjects())
            {
                var t = go.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.name == parts[i]) { t = t.parent; i--; }
                if (i < 0 && (t == null || !name.StartsWith("/"))) return go;
            }
            return null;
        }
    }
}
