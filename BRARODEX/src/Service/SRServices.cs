using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BRARODEX.Service
{
    /// <summary>
    /// The object that holds every service as a child.
    /// </summary>
    public class SRServices : MonoBehaviour
    {
        private static SRServices _instance;

        public static SRServices Instance => _instance ? _instance : _instance = new GameObject("SRServices").AddComponent<SRServices>();

        public T LoadChild<T>() where T : Component => (T)LoadChild(typeof(T));

        public Component LoadChild(Type type)
        {
            var child = new GameObject(type.Name);
            child.transform.SetParent(transform);
            return child.AddComponent(type);
        }
    }

    public static class SRServiceManager
    {
        private static readonly Dictionary<Type, object> Services = new Dictionary<Type, object>();

        /// <summary>
        /// Creates the service the first time (a component as a child of SRServices) and hands back the same one after.
        /// </summary>
        public static T GetService<T>() where T : class
        {
            if (Services.TryGetValue(typeof(T), out object service) && !(service is Object o && !o))
            {
                return (T)service;
            }

            service = typeof(Component).IsAssignableFrom(typeof(T)) ? SRServices.Instance.LoadChild(typeof(T)) : Activator.CreateInstance(typeof(T), true);
            Services[typeof(T)] = service;
            if (service is IAsyncService asyncService)
            {
                SRServices.Instance.StartCoroutine(asyncService.InstantiationSequence());
            }

            return (T)service;
        }
    }
}
