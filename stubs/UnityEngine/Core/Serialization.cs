// Stand-in for the engine's serializer rules: which fields are serialized, the deep copy Instantiate makes, and the JSON contract JsonUtility and prefab loading use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    internal static class FieldRules
    {
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        private static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };

        /// <summary>
        /// Serialized fields, base class first: instance fields that are public or [SerializeField], not readonly nor
        /// [NonSerialized], of a serializable type.
        /// </summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fields)) return fields;
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType) && !engineBases.Contains(t); t = t.BaseType) chain.Insert(0, t);
            fields = chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType))
                .ToArray();
            return fieldCache[type] = fields;
        }

        /// <summary>Primitives, strings, enums, engine objects, [Serializable] non-System classes and structs, and one level of T[] or List&lt;T&gt; of them.</summary>
        internal static bool IsSerializable(Type t, bool element = false)
        {
            if (!element && (t.IsArray ? t.GetArrayRank() == 1 : IsList(t))) return IsSerializable(ElementType(t), true);
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t)) return true;
            return !t.IsArray && !t.IsAbstract && !t.IsInterface && !t.IsGenericTypeDefinition && !typeof(Delegate).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        internal static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

        /// <summary>A new instance by its parameterless constructor (field initializers run), or a blank one when it has none.</summary>
        internal static object Create(Type t)
        {
            var created = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
            FillBlanks(created);
            return created;
        }

        /// <summary>Serialized lists, arrays and classes left null are made empty: the engine's serializer leaves none null.</summary>
        internal static void FillBlanks(object o)
        {
            foreach (var f in Fields(o.GetType()))
                if (f.GetValue(o) != null) continue;
                else if (f.FieldType.IsArray) f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsClass && f.FieldType != typeof(string) && !typeof(Object).IsAssignableFrom(f.FieldType)) f.SetValue(o, Create(f.FieldType));
        }

        /// <summary>Copies the serialized fields deeply; engine objects found in the map are replaced by their copies, others kept.</summary>
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        private static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i), map), i);
                    return array;
                case IList list when IsList(value.GetType()):
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(Copy(item, map));
                    return copy;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum) return value;
            var result = Create(type);
            CopyFields(value, result, map);
            return result;
        }
    }

    /// <summary>
    /// Newtonsoft contract with the engine's field rules. Without a reference converter (JsonUtility), engine-object
    /// fields are left out and nulls are written as the engine writes them ("" , [], a default instance).
    /// </summary>
    internal class EngineContractResolver : DefaultContractResolver
    {
        private readonly bool references;
        public EngineContractResolver(bool references) { this.references = references; }

        protected override JsonContract CreateContract(Type t) =>
            t.IsPrimitive || t == typeof(string) || t.IsEnum || t.IsArray || FieldRules.IsList(t) || (t.Namespace ?? "").StartsWith("System")
                ? base.CreateContract(t)
                : CreateObjectContract(t);

        protected override JsonObjectContract CreateObjectContract(Type t)
        {
            var contract = base.CreateObjectContract(t);
            contract.CreatorParameters.Clear();
            contract.OverrideCreator = _ => FieldRules.Create(t);
            return contract;
        }

        protected override List<MemberInfo> GetSerializableMembers(Type t) =>
            FieldRules.Fields(t).Where(f => references || !RefersToObject(f.FieldType)).Cast<MemberInfo>().ToList();

        private static bool RefersToObject(Type t) =>
            typeof(Object).IsAssignableFrom(t.IsArray || FieldRules.IsList(t) ? FieldRules.ElementType(t) : t);

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var p = base.CreateProperty(member, memberSerialization);
            p.Readable = p.Writable = true;
            p.ValueProvider = references ? new ReflectionValueProvider(member) : new DefaultingValueProvider((FieldInfo)member);
            return p;
        }

        private class DefaultingValueProvider : IValueProvider
        {
            private readonly FieldInfo field;
            public DefaultingValueProvider(FieldInfo field) { this.field = field; }
            public void SetValue(object target, object value) => field.SetValue(target, value);

            public object GetValue(object target)
            {
                var t = field.FieldType;
                return field.GetValue(target) ?? (t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : FieldRules.Create(t));
            }
        }
    }
}
