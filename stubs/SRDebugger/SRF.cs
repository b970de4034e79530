// Stand-in for the SRF utility library under SRDebugger: a service registry, the components' base class and small helpers.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace SRF
{
    /// <summary>Marks a field that must be set on the component; only a marker here.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute
    {
    }

    public abstract class SRMonoBehaviourEx : MonoBehaviour
    {
        public GameObject CachedGameObject => gameObject;

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }
    }

    public static class SRFIListExtensions
    {
        /// <summary>An item at random; throws on an empty list.</summary>
        public static T Random<T>(this IList<T> list)
        {
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
    }
}

namespace SRF.Service
{
    public static class SRServiceManager
    {
        private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        /// <summary>The registered service, or null when there is none.</summary>
        public static T GetService<T>() where T : class
        {
            return services.TryGetValue(typeof(T), out object service) ? (T) service : null;
        }

        public static bool HasService<T>() where T : class
        {
            return services.ContainsKey(typeof(T));
        }

        public static void RegisterService<T>(object service) where T : class
        {
            services[typeof(T)] = service;
        }
    }
}

namespace SRF.Helpers
{
    public class MethodReference
    {
        private readonly object target;
        private readonly MethodInfo method;

        public MethodReference(object target, MethodInfo method)
        {
            this.target = target;
            this.method = method;
        }

        public object Invoke(object[] parameters)
        {
            return method.Invoke(target, parameters);
        }
    }
}
