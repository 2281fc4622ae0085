// Stand-in for Unity's platform services: Application paths and reachability, PlayerPrefs kept in a
// file, Resources read from the folder beside the game, JsonUtility, SystemInfo, and the Android
// Java bridge, which calls the C# class whose full name is the Java class name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's platform services on the desktop. Paths come from local application data
    /// and the program's folder, and PlayerPrefs are kept in a JSON file. Resources reads text
    /// files beside the program, and JsonUtility runs on Newtonsoft.Json. The Android bridge calls
    /// public C# members by reflection.
    /// </summary>
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = DefaultPersistentDataPath();
        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static string temporaryCachePath
        {
            get { return Path.Combine(persistentDataPath, "cache"); }
        }

        internal static string DefaultPersistentDataPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Assembly-CSharp");
        }
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store store;
        static string storePath;
        static readonly object gate = new object();

        static Store Current
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (store == null || storePath != path)
                {
                    storePath = path;
                    store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) : new Store();
                }
                return store;
            }
        }

        static T Get<T>(Func<Store, Dictionary<string, T>> table, string key, T defaultValue)
        {
            lock (gate)
            {
                T value;
                return table(Current).TryGetValue(key, out value) ? value : defaultValue;
            }
        }

        /// <summary>
        /// Every Set rewrites the whole JSON file at once, whereas Unity keeps changes in memory
        /// until Save or quit.
        /// </summary>
        static void Set<T>(Func<Store, Dictionary<string, T>> table, string key, T value)
        {
            lock (gate)
            {
                table(Current)[key] = value;
                Save();
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(s => s.ints, key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(s => s.floats, key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(s => s.strings, key, defaultValue); }
        public static void SetInt(string key, int value) { Set(s => s.ints, key, value); }
        public static void SetFloat(string key, float value) { Set(s => s.floats, key, value); }
        public static void SetString(string key, string value) { Set(s => s.strings, key, value); }

        public static void Save()
        {
            lock (gate)
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonConvert.SerializeObject(Current));
            }
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Any file matching the name, whatever its extension, is returned as a TextAsset holding
        /// its text, whereas Unity returns the asset as its imported type, such as a prefab or
        /// texture.
        /// </summary>
        public static Object Load(string path)
        {
            Object asset;
            if (EngineHost.assets.TryGetValue(path, out asset))
                return asset;
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(folder))
                return null;
            string file = Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault();
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    public static class JsonUtility
    {
        /// <summary>Serializes fields as Unity does: public ones and private ones marked [SerializeField].</summary>
        class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> fields = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute))));
                }
                return fields;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj)
        {
            // As in Unity, a top-level list or array is no object with fields: it gives "{}".
            if (obj is System.Collections.IEnumerable && !(obj is string))
            {
                return "{}";
            }
            return JsonConvert.SerializeObject(obj, settings);
        }

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public class AndroidJavaObject
    {
        protected Type type;
        protected object instance;

        internal AndroidJavaObject(Type type, object instance)
        {
            this.type = type;
            this.instance = instance;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Wrap<T>(Invoke(methodName, args));
        }

        protected object Invoke(string methodName, object[] args)
        {
            BindingFlags flags = BindingFlags.Public | (instance == null ? BindingFlags.Static : BindingFlags.Instance);
            MethodInfo method = type.GetMethods(flags).First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            return method.Invoke(instance, args);
        }

        protected static T Wrap<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && value != null)
                return (T)(object)new AndroidJavaObject(value.GetType(), value);
            return (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// A class name that no loaded assembly defines makes First throw
        /// InvalidOperationException, where Unity throws AndroidJavaException.
        /// </summary>
        public AndroidJavaClass(string className)
            : base(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null), null)
        {
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Wrap<T>(Invoke(methodName, args));
        }

        public T GetStatic<T>(string fieldName)
        {
            MemberInfo member = type.GetMember(fieldName, BindingFlags.Public | BindingFlags.Static).First();
            return Wrap<T>(member is FieldInfo field ? field.GetValue(null) : ((PropertyInfo)member).GetValue(null));
        }
    }
}
