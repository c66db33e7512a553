// Stand-in for the Easy Save 2 plug-in (ES2): Save/Load/Exists/Delete by file name, real files
// under the data folder. A saved object is a deep copy of its fields as JSON; engine objects
// inside it are left out. Load of a MonoBehaviour type fills a new unattached instance. Not the
// plug-in's file format.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;

public static class ES2
{
    static string PathOf(string file) => Path.Combine(UnityEngine.Application.persistentDataPath, file);

    public static bool Exists(string file) => File.Exists(PathOf(file));
    public static void Delete(string file) { if (Exists(file)) File.Delete(PathOf(file)); }

    public static void Save<T>(T value, string file)
    {
        Directory.CreateDirectory(UnityEngine.Application.persistentDataPath);
        File.WriteAllText(PathOf(file), (Write(value, typeof(T)) ?? JsonValue.Create((string)null))?.ToJsonString() ?? "null");
    }

    public static T Load<T>(string file)
    {
        if (!Exists(file)) throw new FileNotFoundException("ES2: no file " + file);
        return (T)Read(JsonNode.Parse(File.ReadAllText(PathOf(file))), typeof(T));
    }

    static IEnumerable<FieldInfo> Fields(Type t)
    {
        for (var b = t; b != null && b != typeof(object) && !(b.Assembly == typeof(ES2).Assembly && typeof(UnityEngine.Object).IsAssignableFrom(b)); b = b.BaseType)
            foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(UnityEngine.SerializeField), false)))
                    yield return f;
    }

    static JsonNode Write(object v, Type declared)
    {
        if (v == null) return null;
        var t = v.GetType();
        // Easy Save 2 has writers for engine types such as Transform and Texture2D. This stub
        // writes every engine object as null, except a MonoBehaviour whose declared type is its
        // exact type.
        if (v is UnityEngine.Object && !(v is UnityEngine.MonoBehaviour && declared == t)) return null;
        if (v is string s) return JsonValue.Create(s);
        if (v is bool b) return JsonValue.Create(b);
        if (t.IsEnum) return JsonValue.Create(Convert.ToInt64(v));
        if (t.IsPrimitive || v is decimal) return JsonValue.Create(Convert.ToDouble(v));
        if (v is IDictionary d)
        {
            var a = new JsonArray();
            foreach (DictionaryEntry e in d) a.Add(new JsonArray(Write(e.Key, e.Key.GetType()), Write(e.Value, e.Value?.GetType())));
            return a;
        }
        if (v is IEnumerable list)
        {
            var a = new JsonArray();
            foreach (var e in list) a.Add(Write(e, ElementType(t)));
            return a;
        }
        var o = new JsonObject();
        foreach (var f in Fields(t)) o[f.Name] = Write(f.GetValue(v), f.FieldType);
        return o;
    }

    static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments().FirstOrDefault() ?? typeof(object);

    static object Read(JsonNode n, Type t)
    {
        if (n == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
        if (t == typeof(string)) return n.GetValue<string>();
        if (t == typeof(bool)) return n.GetValue<bool>();
        if (t.IsEnum) return Enum.ToObject(t, (long)n.GetValue<double>());
        if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(n.GetValue<double>(), t);
        if (typeof(UnityEngine.Object).IsAssignableFrom(t) && !typeof(UnityEngine.MonoBehaviour).IsAssignableFrom(t)) return null;
        if (t.IsArray)
        {
            var a = (JsonArray)n;
            var arr = Array.CreateInstance(t.GetElementType(), a.Count);
            for (int i = 0; i < a.Count; i++) arr.SetValue(Read(a[i], t.GetElementType()), i);
            return arr;
        }
        if (typeof(IDictionary).IsAssignableFrom(t))
        {
            var d = (IDictionary)Activator.CreateInstance(t);
            var ga = t.GetGenericArguments();
            foreach (JsonArray e in (JsonArray)n) d[Read(e[0], ga[0])] = Read(e[1], ga[1]);
            return d;
        }
        if (typeof(IList).IsAssignableFrom(t))
        {
            var l = (IList)Activator.CreateInstance(t);
            foreach (var e in (JsonArray)n) l.Add(Read(e, ElementType(t)));
            return l;
        }
        var o = Activator.CreateInstance(t, true);
        var obj = (JsonObject)n;
        foreach (var f in Fields(t))
            if (obj.ContainsKey(f.Name)) f.SetValue(o, Read(obj[f.Name], f.FieldType));
        return o;
    }
}
