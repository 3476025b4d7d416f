using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Pearl.Storage;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Pearl
{
    /// <summary>
    /// The base of Pearl's components: Unity's messages as virtual methods, and the fields marked [Storage], loaded when
    /// the object wakes and written by Save.
    /// </summary>
    public class PearlBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
            foreach ((FieldInfo field, StorageAttribute storage) in StorageFields())
            {
                string path = StoragePath(storage);
                JToken token = path == null ? null : Read(path)[Key(field)];
                if (token != null)
                {
                    field.SetValue(this, token.ToObject(field.FieldType));
                }
            }
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Writes the fields marked [Storage] to their files; with log, says where.
        /// </summary>
        public void Save(bool log)
        {
            foreach (var file in StorageFields().GroupBy(f => StoragePath(f.storage)).Where(g => g.Key != null))
            {
                JObject data = Read(file.Key);
                foreach ((FieldInfo field, _) in file)
                {
                    object value = field.GetValue(this);
                    data[Key(field)] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                }

                Directory.CreateDirectory(Path.GetDirectoryName(file.Key));
                File.WriteAllText(file.Key, data.ToString());
                if (log)
                {
                    Debug.Log($"{name} saved to {file.Key}");
                }
            }
        }

        private IEnumerable<(FieldInfo field, StorageAttribute storage)> StorageFields()
        {
            for (Type type = GetType(); type != typeof(PearlBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    StorageAttribute storage = field.GetCustomAttribute<StorageAttribute>();
                    if (storage != null)
                    {
                        yield return (field, storage);
                    }
                }
            }
        }

        private static string Key(FieldInfo field) => field.DeclaringType.Name + "." + field.Name;

        private static JObject Read(string path) => File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();

        /// <summary>
        /// The file sits in the folder that the named property of the storage settings object gives.
        /// </summary>
        private static string StoragePath(StorageAttribute storage)
        {
            StorageScriptableObject settings = GameManager.StorageSettings;
            string folder = settings ? settings.GetType().GetProperty(storage.pathProperty)?.GetValue(settings) as string : null;
            return folder == null ? null : Path.Combine(folder, storage.file + ".json");
        }
    }

    public static class Singleton<T> where T : Object
    {
        /// <summary>
        /// Finds the one object of T in the scene (active ones only unless allowInactives).
        /// </summary>
        public static bool GetIstance(out T result, bool allowInactives, string callerNameForError)
        {
            result = Object.FindObjectOfType<T>(allowInactives);
            if (!result && callerNameForError != null)
            {
                Debug.LogError($"{callerNameForError}: there is no {typeof(T).Name} in the scene");
            }

            return result;
        }
    }

    /// <summary>
    /// The storage settings; subclasses add the properties that name the storage folders.
    /// </summary>
    public class StorageScriptableObject : ScriptableObject
    {
    }

    /// <summary>
    /// Shows the field in the inspector without letting it be edited.
    /// </summary>
    public class ReadOnlyAttribute : PropertyAttribute
    {
    }

    /// <summary>
    /// The object that runs Pearl's own coroutines (waits, tweens, web requests, delayed selections).
    /// </summary>
    internal class PearlRunner : MonoBehaviour
    {
        private static PearlRunner _instance;

        internal static PearlRunner Instance => _instance ? _instance : _instance = new GameObject("PearlRunner").AddComponent<PearlRunner>();
    }
}

namespace Pearl.Storage
{
    /// <summary>
    /// Keeps the field in the file named by file, in the folder given by the pathProperty property of the storage settings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StorageAttribute : Attribute
    {
        public readonly string file;
        public readonly string pathProperty;

        public StorageAttribute(string file, string pathProperty)
        {
            this.file = file;
            this.pathProperty = pathProperty;
        }
    }
}
