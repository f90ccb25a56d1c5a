// Stand-in for Firebase Realtime Database (namespace Firebase.Database): one JSON tree in the file
// named by FIREBASE_DB (else savedata/firebase.json). The file is read before each read and written
// after each write, so several runs of the game share it as users share the server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public sealed class FirebaseDatabase
    {
        private static readonly FirebaseDatabase defaultInstance = new FirebaseDatabase();

        private FirebaseDatabase()
        {
        }

        public static FirebaseDatabase DefaultInstance { get { return defaultInstance; } }

        public DatabaseReference RootReference { get { return new DatabaseReference(new string[0]); } }
    }

    /// <summary>
    /// Offers only OrderByChild and LimitToLast, and no change events such as ValueChanged, so
    /// listeners never hear of writes; the real Query offers those.
    /// </summary>
    public class Query
    {
        internal readonly string[] path;
        internal readonly string orderByChild;
        internal readonly int limitToLast;

        internal Query(string[] path, string orderByChild, int limitToLast)
        {
            this.path = path;
            this.orderByChild = orderByChild;
            this.limitToLast = limitToLast;
        }

        public Query OrderByChild(string childPath)
        {
            return new Query(path, childPath, limitToLast);
        }

        public Query LimitToLast(int limit)
        {
            return new Query(path, orderByChild, limit);
        }

        public Task<DataSnapshot> GetValueAsync()
        {
            return Firebase.ServerFiles.Answer(() =>
            {
                JToken node = Firebase.ServerFiles.WithJsonFile(Firebase.ServerFiles.DatabasePath, false,
                    root => JsonTree.Get(root, path));
                string key = path.Length == 0 ? null : path[path.Length - 1];
                if (node == null || (orderByChild == null && limitToLast <= 0) || !(node is JObject))
                {
                    return new DataSnapshot(key, node, null);
                }
                List<JProperty> children = ((JObject)node).Properties().ToList();
                if (orderByChild != null)
                {
                    string[] childPath = JsonTree.Split(orderByChild);
                    children.Sort((a, b) =>
                    {
                        int byValue = JsonTree.CompareValues(JsonTree.Get(a.Value, childPath), JsonTree.Get(b.Value, childPath));
                        return byValue != 0 ? byValue : JsonTree.CompareKeys(a.Name, b.Name);
                    });
                }
                else
                {
                    children.Sort((a, b) => JsonTree.CompareKeys(a.Name, b.Name));
                }
                if (limitToLast > 0 && children.Count > limitToLast)
                {
                    children = children.GetRange(children.Count - limitToLast, limitToLast);
                }
                var selected = new JObject();
                var ordered = new List<DataSnapshot>();
                foreach (JProperty child in children)
                {
                    selected.Add(child.Name, child.Value.DeepClone());
                    ordered.Add(new DataSnapshot(child.Name, child.Value, null));
                }
                return new DataSnapshot(key, children.Count == 0 ? null : selected, ordered);
            });
        }
    }

    public sealed class DatabaseReference : Query
    {
        internal DatabaseReference(string[] path) : base(path, null, 0)
        {
        }

        public DatabaseReference Child(string pathString)
        {
            return new DatabaseReference(path.Concat(JsonTree.Split(pathString)).ToArray());
        }

        /// <summary>A child with a new unique, time-ordered key; nothing is written.</summary>
        public DatabaseReference Push()
        {
            return Child(PushKey.Next());
        }

        public Task SetValueAsync(object value)
        {
            return Firebase.ServerFiles.Answer(() =>
            {
                JToken token = JsonTree.ToToken(value);
                Firebase.ServerFiles.WithJsonFile(Firebase.ServerFiles.DatabasePath, true,
                    root => JsonTree.Set(root, path, token));
                return true;
            });
        }

        public Task RemoveValueAsync()
        {
            return SetValueAsync(null);
        }
    }

    public sealed class DataSnapshot
    {
        private readonly string key;
        private readonly JToken token;
        private readonly List<DataSnapshot> ordered;

        internal DataSnapshot(string key, JToken token, List<DataSnapshot> ordered)
        {
            this.key = key;
            this.token = token;
            this.ordered = ordered;
        }

        public string Key { get { return key; } }

        public bool Exists { get { return token != null; } }

        public object Value { get { return GetValue(false); } }

        /// <summary>
        /// useExportFormat is ignored; in Firebase, passing true returns values with their priority
        /// included.
        /// </summary>
        public object GetValue(bool useExportFormat)
        {
            return JsonTree.FromToken(token);
        }

        public IEnumerable<DataSnapshot> Children
        {
            get
            {
                if (ordered != null)
                {
                    return ordered;
                }
                var obj = token as JObject;
                if (obj == null)
                {
                    return new List<DataSnapshot>();
                }
                return obj.Properties()
                    .OrderBy(p => p.Name, Comparer<string>.Create(JsonTree.CompareKeys))
                    .Select(p => new DataSnapshot(p.Name, p.Value, null))
                    .ToList();
            }
        }

        public long ChildrenCount { get { return Children.Count(); } }

        public bool HasChildren { get { return ChildrenCount > 0; } }

        public DataSnapshot Child(string pathString)
        {
            string[] childPath = JsonTree.Split(pathString);
            return new DataSnapshot(childPath[childPath.Length - 1], JsonTree.Get(token, childPath), null);
        }

        public bool HasChild(string pathString)
        {
            return JsonTree.Get(token, JsonTree.Split(pathString)) != null;
        }

        public string GetRawJsonValue()
        {
            return token == null ? null : token.ToString(Formatting.None);
        }

        public override string ToString()
        {
            return "DataSnapshot { key = " + key + ", value = " + GetRawJsonValue() + " }";
        }
    }

    /// <summary>The tree rules of the database: paths, value conversion, ordering.</summary>
    internal static class JsonTree
    {
        public static string[] Split(string pathString)
        {
            return (pathString ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public static JToken Get(JToken node, string[] path)
        {
            foreach (string part in path)
            {
                var obj = node as JObject;
                if (obj == null)
                {
                    return null;
                }
                node = obj[part];
            }
            return node;
        }

        public static bool Set(JObject root, string[] path, JToken value)
        {
            if (path.Length == 0)
            {
                root.RemoveAll();
                // A non-object value written to the root is dropped, leaving an empty tree; the
                // real database can hold a plain value at its root.
                if (value is JObject)
                {
                    foreach (JProperty p in ((JObject)value).Properties().ToList())
                    {
                        root.Add(p.Name, p.Value);
                    }
                }
                return true;
            }
            JObject node = root;
            var parents = new List<JObject>();
            for (int i = 0; i < path.Length - 1; i++)
            {
                parents.Add(node);
                var next = node[path[i]] as JObject;
                if (next == null)
                {
                    if (value == null)
                    {
                        return true;
                    }
                    next = new JObject();
                    node[path[i]] = next;
                }
                node = next;
            }
            string last = path[path.Length - 1];
            if (value == null)
            {
                node.Remove(last);
                // Firebase keeps no empty nodes: drop parents left empty.
                for (int i = path.Length - 2; i >= 0 && !node.HasValues; i--)
                {
                    parents[i].Remove(path[i]);
                    node = parents[i];
                }
            }
            else
            {
                node[last] = value;
            }
            return true;
        }

        /// <summary>Converts what the scripts pass to SetValueAsync into JSON; null or empty means remove.</summary>
        public static JToken ToToken(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case JToken token:
                    return Normalize(token.DeepClone());
                case string s:
                    return new JValue(s);
                case bool b:
                    return new JValue(b);
                case char c:
                    return new JValue(c.ToString());
                case float _:
                case double _:
                case decimal _:
                    double d = Convert.ToDouble(value);
                    if (Math.Floor(d) == d && Math.Abs(d) < 9007199254740992.0)
                    {
                        return new JValue((long)d);
                    }
                    return new JValue(d);
                case sbyte _:
                case byte _:
                case short _:
                case ushort _:
                case int _:
                case uint _:
                case long _:
                    return new JValue(Convert.ToInt64(value));
                case ulong u:
                    return new JValue((double)u);
                case Enum e:
                    return new JValue(Convert.ToInt64(e));
                case IDictionary dictionary:
                    var obj = new JObject();
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        JToken child = ToToken(entry.Value);
                        if (child != null)
                        {
                            obj[entry.Key.ToString()] = child;
                        }
                    }
                    return obj.HasValues ? obj : null;
                case IEnumerable list:
                    var items = new JObject();
                    int index = 0;
                    foreach (object item in list)
                    {
                        JToken child = ToToken(item);
                        if (child != null)
                        {
                            items[index.ToString()] = child;
                        }
                        index++;
                    }
                    return items.HasValues ? items : null;
                default:
                    return Normalize(JToken.FromObject(value));
            }
        }

        private static JToken Normalize(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                case JTokenType.Object:
                    var obj = new JObject();
                    foreach (JProperty p in ((JObject)token).Properties())
                    {
                        JToken child = Normalize(p.Value);
                        if (child != null)
                        {
                            obj[p.Name] = child;
                        }
                    }
                    return obj.HasValues ? obj : null;
                case JTokenType.Array:
                    var items = new JObject();
                    int index = 0;
                    foreach (JToken item in (JArray)token)
                    {
                        JToken child = Normalize(item);
                        if (child != null)
                        {
                            items[index.ToString()] = child;
                        }
                        index++;
                    }
                    return items.HasValues ? items : null;
                default:
                    return ToToken(((JValue)token).Value);
            }
        }

        /// <summary>What GetValue hands back: long, double, bool, string, Dictionary or List.</summary>
        public static object FromToken(JToken token)
        {
            if (token == null)
            {
                return null;
            }
            var obj = token as JObject;
            if (obj == null)
            {
                return ((JValue)token).Value;
            }
            var indexes = new List<int>();
            foreach (JProperty p in obj.Properties())
            {
                int i;
                if (!int.TryParse(p.Name, out i) || i < 0 || i.ToString() != p.Name)
                {
                    indexes = null;
                    break;
                }
                indexes.Add(i);
            }
            // Like Firebase: keys 0..n with at most half missing come back as a list.
            if (indexes != null && indexes.Count > 0 && indexes.Max() < 2 * indexes.Count)
            {
                var list = new List<object>(new object[indexes.Max() + 1]);
                foreach (JProperty p in obj.Properties())
                {
                    list[int.Parse(p.Name)] = FromToken(p.Value);
                }
                return list;
            }
            var dictionary = new Dictionary<string, object>();
            foreach (JProperty p in obj.Properties())
            {
                dictionary[p.Name] = FromToken(p.Value);
            }
            return dictionary;
        }

        /// <summary>Key order: integer keys first, numerically, then the rest as strings.</summary>
        public static int CompareKeys(string a, string b)
        {
            int ia, ib;
            bool na = int.TryParse(a, out ia) && ia.ToString() == a;
            bool nb = int.TryParse(b, out ib) && ib.ToString() == b;
            if (na && nb)
            {
                return ia.CompareTo(ib);
            }
            if (na != nb)
            {
                return na ? -1 : 1;
            }
            return string.CompareOrdinal(a, b);
        }

        /// <summary>Child value order: missing, false, true, numbers, strings, objects.</summary>
        public static int CompareValues(JToken a, JToken b)
        {
            int ra = Rank(a), rb = Rank(b);
            if (ra != rb)
            {
                return ra.CompareTo(rb);
            }
            switch (ra)
            {
                case 3:
                    return Convert.ToDouble(((JValue)a).Value).CompareTo(Convert.ToDouble(((JValue)b).Value));
                case 4:
                    return string.CompareOrdinal((string)a, (string)b);
                default:
                    return 0;
            }
        }

        private static int Rank(JToken token)
        {
            if (token == null)
            {
                return 0;
            }
            switch (token.Type)
            {
                case JTokenType.Boolean:
                    return (bool)token ? 2 : 1;
                case JTokenType.Integer:
                case JTokenType.Float:
                    return 3;
                case JTokenType.String:
                    return 4;
                default:
                    return 5;
            }
        }
    }

    /// <summary>Push keys: 8 characters of time, 12 random ones, ordered as they were made.</summary>
    internal static class PushKey
    {
        private const string Chars = "-0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ_abcdefghijklmnopqrstuvwxyz";
        private static readonly Random random = new Random();
        private static readonly int[] lastRandom = new int[12];
        private static long lastTime;

        public static string Next()
        {
            lock (lastRandom)
            {
                long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                bool sameTime = now <= lastTime;
                if (sameTime)
                {
                    now = lastTime;
                    int i = 11;
                    while (i >= 0 && lastRandom[i] == 63)
                    {
                        lastRandom[i] = 0;
                        i--;
                    }
                    if (i >= 0)
                    {
                        lastRandom[i]++;
                    }
                }
                else
                {
                    for (int i = 0; i < 12; i++)
                    {
                        lastRandom[i] = random.Next(64);
                    }
                }
                lastTime = now;
                var key = new char[20];
                long time = now;
                for (int i = 7; i >= 0; i--)
                {
                    key[i] = Chars[(int)(time % 64)];
                    time /= 64;
                }
                for (int i = 0; i < 12; i++)
                {
                    key[8 + i] = Chars[lastRandom[i]];
                }
                return new string(key);
            }
        }
    }
}
