// Stand-in for the engine's Object base: the destroyed-equals-null rule, Instantiate (deep hierarchy clone), Destroy, DontDestroyOnLoad, FindObjectOfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string assetName = "";
        internal bool destroyed;

        public virtual string name { get => assetName; set => assetName = value; }

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => $"{name} ({GetType().FullName})";

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
            Clone(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Clone(original, parent, false, position, rotation);

        /// <summary>Takes effect at the end of the frame (or of the next frame when called between frames); a prefab template is refused.</summary>
        public static void Destroy(Object obj)
        {
            if ((obj as GameObject ?? (obj as Component)?.gameObject)?.isTemplate == true)
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
            else if (obj) EngineLoop.destroyQueue.Add(obj);
        }

        /// <summary>Moves the object's root into the scene that no scene load unloads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.SetScene(SceneManagement.SceneManager.dontDestroyScene);
        }

        /// <summary>The first component of type T on an active object in a loaded scene.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in SceneManagement.SceneManager.AllActiveObjects())
                foreach (var c in go.components)
                    if (c is T t) return t;
            return null;
        }

        private static T Clone<T>(T original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)FieldRules.Create(original.GetType());
                FieldRules.CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var clone = CopyTree(source, map);
            clone.name = source.name + "(Clone)";
            var t = clone.transform;
            t.Attach(parent, parent != null ? parent.gameObject.sceneData : SceneManagement.SceneManager.activeScene);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            else if (parent == null || worldSpace) { t.position = source.transform.position; t.rotation = source.transform.rotation; }
            if (clone.activeInHierarchy) EngineLoop.Activate(clone);
            return (T)map[original];
        }

        /// <summary>A copy of a template that is a template itself: a prefab nested in another.</summary>
        internal static GameObject CloneTemplate(GameObject source)
        {
            var map = new Dictionary<Object, Object>();
            var clone = CopyTree(source, map);
            foreach (var o in map.Values)
                if (o is GameObject go) go.isTemplate = true;
            return clone;
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = CloneTree(source, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    FieldRules.CopyFields(c, pair.Value, map);
            return clone;
        }

        /// <summary>New objects and components, not yet in a scene and not awake; fields are copied afterwards.</summary>
        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform.GetType(), (SceneManagement.SceneData)null) { layer = source.layer };
            go.activeSelfField = source.activeSelf;
            map[source] = go;
            source.transform.CopyTo(go.transform);
            map[source.transform] = go.transform;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var copy = go.AddComponentInternal(c.GetType(), false);
                if (c is Behaviour b) ((Behaviour)copy).enabledField = b.enabledField;
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, map).transform.Attach(go.transform, null);
            return go;
        }
    }

    /// <summary>A data asset: loaded from Assets/Resources as {"type": ..., fields...}; it gets Awake and OnEnable when loaded.</summary>
    public class ScriptableObject : Object { }

    /// <summary>A text file under Assets/Resources.</summary>
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }
}
