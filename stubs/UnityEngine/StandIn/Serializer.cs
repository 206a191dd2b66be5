// Stand-in for Unity's serialization (Unity engine, not available here): Instantiate's deep copy
// and the loading of assets from JSON.
//
// Instantiate copies a hierarchy. Serialized fields (public or [SerializeField], not
// [NonSerialized], static or readonly) of every component are copied; references to objects inside
// the copied hierarchy point at the copies, others stay; [Serializable] class values, arrays and
// lists are copied; everything else keeps what the component's constructor gave it.
//
// Asset files (Resources/<path>.json). A prefab is one node:
//   { "name": "Waiter", "active": false, "tag": "Food", "layer": 5,
//     "components": { "Transform": { "localPosition": [0, 1, 0] }, "Waiter": { ... } },
//     "children": [ node, ... ] }
// The root's name defaults to the file name. Component keys are type names (short or with their
// namespace); "RectTransform" makes the node a UI object; "Type#2" adds a second component of a
// type. Members are set by name: a field (any access) or else a property.
// A ScriptableObject file is one object of members, with "$type" naming the class when the
// caller's type is not the concrete one. A scene file is { "roots": [ node, ... ] }.
// Values, by the member's type: JSON numbers, booleans and strings; enums by name or number;
// Vector2/3, Vector2Int, Color, Quaternion, Rect, RectInt as arrays of their constructor's numbers;
// "@path/to/child" for an object of the same file (relative to the prefab root, or to the scene's
// roots; "@" is the root): a GameObject member gets the object, a Transform its transform, another
// component type GetComponent on it; any other string is the Resources path of an asset; arrays
// and lists as JSON arrays; [Serializable] classes as JSON objects; a UnityEvent's persistent
// listeners as an array of "@path:Component.Method".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine.StandIn
{
    internal static class Serializer
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static Dictionary<string, Type> s_Types;

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Action<Transform> place)
        {
            if (original is ScriptableObject so)
            {
                var copy = ScriptableObject.CreateInstance(so.GetType());
                CopyFields(so, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Transform from = source.transform;
            var map = Clone(new[] { source }, parent);
            var go = (GameObject)map[source];
            go.name = source.name + "(Clone)";
            if (parent == null || worldPositionStays)
            {
                go.transform.position = from.position;
                go.transform.rotation = from.rotation;
            }
            place?.Invoke(go.transform);
            Engine.UpdateActivation(go);
            return (Object)map[original];
        }

        /// <summary>Copies the hierarchies under the parent and registers the copies, still asleep.</summary>
        static Dictionary<object, object> Clone(IList<GameObject> sources, Transform parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clones = new List<GameObject>();
            foreach (GameObject source in sources)
                Shell(source, parent, map, clones);
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component c)
                    CopyFields(c, pair.Value, map, 0);
            }
            foreach (GameObject go in clones)
            {
                go.m_IsAsset = false;
                Engine.Register(go);
            }
            return map;
        }

        static void Shell(GameObject source, Transform parent, Dictionary<object, object> map, List<GameObject> clones)
        {
            var go = new GameObject(source.name, source.transform is RectTransform, true)
            {
                tag = source.tag,
                layer = source.layer,
                m_Active = source.m_Active
            };
            clones.Add(go);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.m_Parent = parent;
            parent?.m_Children.Add(go.transform);
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                    continue;
                map[c] = go.AddComponentInternal(c.GetType());
            }
            foreach (Transform child in source.transform.m_Children)
                Shell(child.gameObject, go.transform, map, clones);
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            if (value is Object o)
                return map.TryGetValue(o, out object copy) ? copy : o;
            if (depth > 7)
                return null;
            if (value is Array array)
            {
                var result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    result.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return result;
            }
            if (value is IList list)
            {
                var result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    result.Add(CopyValue(item, map, depth + 1));
                return result;
            }
            object clone = Create(value.GetType());
            CopyFields(value, clone, map, depth + 1);
            return clone;
        }

        static object Create(Type type)
        {
            return type.GetConstructor(Members, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] fields))
                return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                        list.Add(f);
                }
            }
            return s_Fields[type] = list.ToArray();
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            // A jagged array such as int[][] passes this check because the element type is checked
            // the same way, as does a List<List<T>> below; Unity does not serialize arrays or
            // lists whose elements are themselves arrays or lists.
            if (t.IsArray)
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializable(t.GetGenericArguments()[0]);
            // Any struct counts as serializable here, with or without [Serializable]; Unity
            // serializes only structs marked [Serializable] and its own built-in value types such
            // as Vector3 or Color.
            if (t.IsValueType)
                return true;
            return !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                && (t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "Assembly-CSharp");
        }

        // ---- JSON ----

        sealed class Context
        {
            public Transform root;
            public readonly List<(object target, JsonElement members)> pending = new List<(object, JsonElement)>();
        }

        static readonly JsonDocumentOptions s_Options = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip
        };

        static JsonElement Read(string file)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(file), s_Options);
            return doc.RootElement.Clone();
        }

        internal static GameObject LoadPrefab(string file, string name)
        {
            var ctx = new Context();
            GameObject root = Build(Read(file), null, name, ctx);
            ctx.root = root.transform;
            Assign(ctx);
            return root;
        }

        internal static ScriptableObject LoadAsset(string file, Type type)
        {
            JsonElement json = Read(file);
            if (json.TryGetProperty("$type", out JsonElement t))
                type = FindType(t.GetString());
            var asset = ScriptableObject.CreateInstance(type);
            SetMembers(asset, json, new Context());
            return asset;
        }

        internal static GameObject[] SpawnScene(string file)
        {
            var ctx = new Context();
            var root = new GameObject("", false, true);
            ctx.root = root.transform;
            foreach (JsonElement node in Read(file).GetProperty("roots").EnumerateArray())
                Build(node, root.transform, "GameObject", ctx);
            Assign(ctx);
            var sources = root.transform.m_Children.Select(t => t.gameObject).ToList();
            var map = Clone(sources, null);
            var roots = sources.Select(s => (GameObject)map[s]).ToArray();
            foreach (GameObject go in roots)
                Engine.UpdateActivation(go);
            return roots;
        }

        static GameObject Build(JsonElement node, Transform parent, string name, Context ctx)
        {
            JsonElement components = node.TryGetProperty("components", out JsonElement c) ? c : default;
            bool rect = components.ValueKind == JsonValueKind.Object && components.TryGetProperty("RectTransform", out _);
            var go = new GameObject(node.TryGetProperty("name", out JsonElement n) ? n.GetString() : name, rect, true);
            if (node.TryGetProperty("active", out JsonElement active))
                go.m_Active = active.GetBoolean();
            if (node.TryGetProperty("tag", out JsonElement tag))
                go.tag = tag.GetString();
            if (node.TryGetProperty("layer", out JsonElement layer))
                go.layer = layer.GetInt32();
            go.transform.m_Parent = parent;
            parent?.m_Children.Add(go.transform);
            if (components.ValueKind == JsonValueKind.Object)
            {
                foreach (JsonProperty p in components.EnumerateObject())
                    ctx.pending.Add((go.AddComponentInternal(FindType(p.Name.Split('#')[0])), p.Value));
            }
            if (node.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                    Build(child, go.transform, "GameObject", ctx);
            }
            return go;
        }

        static void Assign(Context ctx)
        {
            foreach (var (target, members) in ctx.pending)
                SetMembers(target, members, ctx);
        }

        internal static Type FindType(string name)
        {
            if (s_Types == null)
            {
                s_Types = new Dictionary<string, Type>();
                var assemblies = new List<Assembly>();
                try
                {
                    assemblies.Add(Assembly.Load("Assembly-CSharp"));
                }
                catch (FileNotFoundException)
                {
                }
                assemblies.Add(typeof(Object).Assembly);
                foreach (Type t in assemblies.SelectMany(a => a.GetTypes()))
                {
                    s_Types.TryAdd(t.FullName.Replace('+', '.'), t);
                    s_Types.TryAdd(t.Name, t);
                }
            }
            return s_Types.TryGetValue(name, out Type type) ? type : throw new ArgumentException("Unknown type " + name);
        }

        static void SetMembers(object target, JsonElement members, Context ctx)
        {
            foreach (JsonProperty p in members.EnumerateObject())
            {
                if (p.Name.StartsWith("$"))
                    continue;
                FieldInfo field = null;
                PropertyInfo property = null;
                for (Type t = target.GetType(); t != null && field == null && property == null; t = t.BaseType)
                {
                    field = t.GetField(p.Name, Members | BindingFlags.DeclaredOnly);
                    property = field == null ? t.GetProperty(p.Name, Members | BindingFlags.DeclaredOnly) : null;
                }
                // Keys are matched to fields of any access, with or without [SerializeField] or
                // [NonSerialized], and otherwise to properties, and a key with no such member
                // throws. FromJson goes through here too, so it differs from Unity's JsonUtility,
                // which sets only serialized fields and skips JSON keys the type lacks.
                if (field != null)
                    field.SetValue(target, Convert(p.Value, field.FieldType, field.GetValue(target), ctx));
                else if (property?.SetMethod != null)
                    property.SetValue(target, Convert(p.Value, property.PropertyType, property.GetValue(target), ctx));
                else if (property != null && property.GetValue(target) is object existing && !existing.GetType().IsValueType)
                    Convert(p.Value, property.PropertyType, existing, ctx);
                else
                    throw new ArgumentException($"{target.GetType().Name} has no member {p.Name}");
            }
        }

        static object Convert(JsonElement e, Type t, object existing, Context ctx)
        {
            if (e.ValueKind == JsonValueKind.Null)
                return null;
            if (t == typeof(string))
                return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(bool))
                return e.GetBoolean();
            if (t.IsEnum)
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive)
                return System.Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t))
                return Resolve(e.GetString(), t, ctx);
            if (typeof(UnityEventBase).IsAssignableFrom(t) && e.ValueKind == JsonValueKind.Array)
            {
                var ev = (UnityEventBase)(existing ?? Create(t));
                foreach (JsonElement call in e.EnumerateArray())
                {
                    string[] parts = call.GetString().Split(':');
                    int dot = parts[1].LastIndexOf('.');
                    var target = (Component)Resolve(parts[0], FindType(parts[1].Substring(0, dot)), ctx);
                    ev.m_PersistentCalls.Add(new PersistentCall { target = target, methodName = parts[1].Substring(dot + 1) });
                }
                return ev;
            }
            if (t.IsArray)
            {
                Type element = t.GetElementType();
                var items = e.EnumerateArray().Select(x => Convert(x, element, null, ctx)).ToArray();
                var array = Array.CreateInstance(element, items.Length);
                Array.Copy(items, array, items.Length);
                return array;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement x in e.EnumerateArray())
                    list.Add(Convert(x, t.GetGenericArguments()[0], null, ctx));
                return list;
            }
            if (e.ValueKind == JsonValueKind.Array)
            {
                double[] numbers = e.EnumerateArray().Select(x => x.GetDouble()).ToArray();
                foreach (ConstructorInfo ctor in t.GetConstructors())
                {
                    ParameterInfo[] ps = ctor.GetParameters();
                    if (ps.Length == numbers.Length && ps.All(p => p.ParameterType == typeof(float) || p.ParameterType == typeof(int)))
                        return ctor.Invoke(ps.Select((p, i) => System.Convert.ChangeType(numbers[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
                }
                throw new ArgumentException($"No {t.Name} from {e.GetRawText()}");
            }
            object value = existing != null && !t.IsValueType ? existing : Create(t);
            SetMembers(value, e, ctx);
            return value;
        }

        static Object Resolve(string s, Type t, Context ctx)
        {
            if (!s.StartsWith("@"))
                return Resources.Load(s, t);
            Transform found = s.Length == 1 ? ctx.root : ctx.root.Find(s.Substring(1));
            if (found == null)
                throw new ArgumentException("No object at " + s);
            if (t == typeof(GameObject) || t == typeof(Object))
                return found.gameObject;
            if (typeof(Transform).IsAssignableFrom(t))
                return found;
            return found.gameObject.GetComponent(t) ?? throw new ArgumentException($"No {t.Name} at {s}");
        }

        // ---- JsonUtility ----

        internal static object FromJson(string json, Type type)
        {
            // Any target type goes through Convert, so arrays, lists, primitives and strings are
            // read as the root value; Unity's JsonUtility.FromJson expects a plain class or struct
            // at the root and does not support a top-level array.
            using var doc = JsonDocument.Parse(json);
            return Convert(doc.RootElement, type, null, new Context());
        }

        internal static string ToJson(object value)
        {
            using var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream))
                Write(writer, value);
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }

        static void Write(Utf8JsonWriter w, object value)
        {
            switch (value)
            {
                case null:
                    w.WriteNullValue();
                    break;
                case string s:
                    w.WriteStringValue(s);
                    break;
                case bool b:
                    w.WriteBooleanValue(b);
                    break;
                case Enum _:
                case IConvertible _ when value.GetType().IsPrimitive:
                    w.WriteNumberValue(System.Convert.ToDouble(value, CultureInfo.InvariantCulture));
                    break;
                case IList list:
                    w.WriteStartArray();
                    foreach (object item in list)
                        Write(w, item);
                    w.WriteEndArray();
                    break;
                // A UnityEngine.Object value, whether at the root or in a field, is written as a
                // nested object of its own serialized fields; Unity's JsonUtility writes a
                // reference field as an object holding only its instanceID.
                default:
                    w.WriteStartObject();
                    foreach (FieldInfo f in SerializedFields(value.GetType()))
                    {
                        w.WritePropertyName(f.Name);
                        Write(w, f.GetValue(value));
                    }
                    w.WriteEndObject();
                    break;
            }
        }
    }
}
