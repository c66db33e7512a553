using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Host
{
    /// <summary>
    /// A new start of the game in the same process (a test's restart) begins with the game's
    /// static fields as a fresh process has them: their values are taken once, before the first
    /// scene, and put back at every later start.
    /// </summary>
    static class Statics
    {
        static List<(FieldInfo field, object value)> initial;

        public static void Restore()
        {
            var types = typeof(ChapterManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).ToList();
            if (initial == null)
            {
                initial = new List<(FieldInfo, object)>();
                foreach (var t in types)
                {
                    RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                    foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly) initial.Add((f, Copy(f.GetValue(null))));
                }
                return;
            }
            foreach (var (f, v) in initial) f.SetValue(null, Copy(v));
        }

        static object Copy(object v)
        {
            if (v is IList list && !(v is Array) && v.GetType().GetConstructor(Type.EmptyTypes) != null)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in list) n.Add(e);
                return n;
            }
            if (v is IDictionary dict && v.GetType().GetConstructor(Type.EmptyTypes) != null)
            {
                var n = (IDictionary)Activator.CreateInstance(v.GetType());
                foreach (DictionaryEntry e in dict) n[e.Key] = e.Value;
                return n;
            }
            return v;
        }
    }
}
