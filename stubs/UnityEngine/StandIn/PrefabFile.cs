// Stand-in for Unity's prefab assets (no Unity counterpart): a prefab that a game ships as a view file
// (Resources/<path>.prefab, plain text) is built from it when loaded; what the file leaves out is filled as
// any placeholder prefab is. The file holds, by indentation:
//   name [tag=T, layer=N, inactive]   a child object of the object above it (top-level names: the root's)
//   + Type                            a component on the object above it (top level: on the root)
//     field = value                   a serialized field (or settable property) of the component above it;
//                                     field.sub = value sets a field of a struct or class field
// Values: numbers, true/false, enum names (A|B for flags), "text" or bare text, null; @path for an object
// of the prefab (path from the root, @ alone is the root) or its component of the field's type, @path:Type
// for a given component; [a, b] for arrays and lists; (a, b) for the field type's constructor with those
// arguments (vectors, colours, rects, NGUI's EventDelegate(@path:Type, Method)). Lines starting # are comments.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    internal static class PrefabFile
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        // Builds the prefab's asset from its view file, where the game ships one.
        public static void Build(GameObject root, string resourcePath)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", resourcePath + ".prefab");
            if (!File.Exists(file)) return;
            string[] lines = File.ReadAllLines(file);
            var components = new List<Component>();
            var fields = new List<(Component owner, string line, int number)>();
            var objects = new List<(int Indent, GameObject Object)> { (-1, root) };
            (int Indent, Component Component)? component = null;
            for (int i = 0; i < lines.Length; i++)
            {
                string raw = lines[i].TrimEnd();
                string text = raw.TrimStart();
                if (text.Length == 0 || text.StartsWith("#")) continue;
                int indent = raw.Length - text.Length;
                objects.RemoveAll(n => n.Indent >= indent && n.Indent >= 0);
                GameObject parent = objects[objects.Count - 1].Object;
                if (text.StartsWith("+"))
                {
                    Type type = TypeOf(text.Substring(1).Trim(), file, i);
                    Component c = World.Find(parent, type) ?? World.AddComponent(parent, type);
                    components.Add(c);
                    component = (indent, c);
                }
                else if (component != null && indent > component.Value.Indent && component.Value.Component._gameObject == parent && text.Contains("="))
                    fields.Add((component.Value.Component, text, i + 1));
                else
                {
                    component = null;
                    GameObject go = Declare(parent, text, objects.Count - 1);
                    objects.Add((indent, go));
                }
            }
            foreach ((Component owner, string line, int number) in fields)
            {
                try { SetField(owner, line, root); }
                catch (Exception e) { throw new FormatException(file + ":" + number + ": " + e.Message, e); }
            }
            foreach (Component c in components) World.FillDeclared(c);
        }

        static GameObject Declare(GameObject parent, string text, int depth)
        {
            string name = text, options = "";
            int open = text.IndexOf(" [", StringComparison.Ordinal);
            if (open > 0 && text.EndsWith("]"))
            {
                name = text.Substring(0, open).Trim();
                options = text.Substring(open + 2, text.Length - open - 3);
            }
            var go = new GameObject(name, true) { _placeholder = true, _declared = true, _fillDepth = depth };
            go.transform.SetParent(parent.transform, false);
            foreach (string option in options.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = option.Split(new[] { '=' }, 2);
                string key = kv[0].Trim();
                if (key == "inactive") go._activeSelf = false;
                else if (key == "tag") go.tag = kv[1].Trim();
                else if (key == "layer") go.layer = int.Parse(kv[1].Trim(), CultureInfo.InvariantCulture);
                else throw new FormatException("unknown object option " + key);
            }
            return go;
        }

        static Type TypeOf(string name, string file, int line)
        {
            if (_types.TryGetValue(name, out Type found)) return found;
            var named = new List<Type>();
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic) continue;
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
                foreach (Type t in types)
                    if (typeof(Component).IsAssignableFrom(t) && (t.FullName == name || t.Name == name))
                    {
                        if (t.FullName == name) return _types[name] = t;
                        named.Add(t);
                    }
            }
            if (named.Count != 1)
                throw new FormatException(file + ":" + (line + 1) + ": " + (named.Count == 0 ? "no component type " : "ambiguous type ") + name);
            return _types[name] = named[0];
        }

        static void SetField(object owner, string line, GameObject root)
        {
            int eq = line.IndexOf('=');
            string[] path = line.Substring(0, eq).Trim().Split('.');
            string value = line.Substring(eq + 1).Trim();
            Set(owner, path, 0, value, root);
        }

        // Sets path[i..] on target; returns target (a struct comes back changed).
        static object Set(object target, string[] path, int i, string value, GameObject root)
        {
            Type t = target.GetType();
            FieldInfo f = FieldOf(t, path[i]);
            PropertyInfo p = f == null ? t.GetProperty(path[i], Members) : null;
            Type type = f?.FieldType ?? p?.PropertyType ?? throw new FormatException("no field " + path[i] + " on " + t.Name);
            object v;
            if (i + 1 < path.Length)
            {
                v = (f != null ? f.GetValue(target) : p.GetValue(target)) ?? Activator.CreateInstance(type, true);
                v = Set(v, path, i + 1, value, root);
            }
            else v = Parse(value, type, root);
            if (f != null) f.SetValue(target, v);
            else p.SetValue(target, v);
            return target;
        }

        static FieldInfo FieldOf(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Members | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }

        static object Parse(string text, Type type, GameObject root)
        {
            text = text.Trim();
            if (text == "null") return null;
            if (text.StartsWith("@")) return Reference(text.Substring(1), type, root);
            if (text.StartsWith("["))
            {
                List<string> items = Split(text.Substring(1, text.Length - 2));
                if (type.IsArray)
                {
                    Type e = type.GetElementType();
                    Array arr = Array.CreateInstance(e, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(Parse(items[i], e, root), i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(type);
                Type element = type.GetGenericArguments()[0];
                foreach (string item in items) list.Add(Parse(item, element, root));
                return list;
            }
            if (text.StartsWith("("))
            {
                List<string> args = Split(text.Substring(1, text.Length - 2));
                foreach (ConstructorInfo ctor in type.GetConstructors())
                {
                    ParameterInfo[] ps = ctor.GetParameters();
                    if (ps.Length != args.Count) continue;
                    try
                    {
                        var values = new object[ps.Length];
                        for (int i = 0; i < ps.Length; i++) values[i] = Parse(args[i], ps[i].ParameterType, root);
                        return ctor.Invoke(values);
                    }
                    catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException) { }
                }
                throw new FormatException("no constructor of " + type.Name + " takes " + text);
            }
            if (text.Length > 1 && text.StartsWith("\"") && text.EndsWith("\"")) text = text.Substring(1, text.Length - 2);
            if (type == typeof(string) || type == typeof(object)) return text;
            if (type.IsEnum)
            {
                long bits = 0;
                foreach (string part in text.Split('|'))
                    bits |= Convert.ToInt64(long.TryParse(part.Trim(), out long n) ? n : Enum.Parse(type, part.Trim()), CultureInfo.InvariantCulture);
                return Enum.ToObject(type, bits);
            }
            if (type == typeof(bool)) return bool.Parse(text);
            if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            throw new FormatException("can't read " + text + " as " + type.Name);
        }

        static object Reference(string text, Type type, GameObject root)
        {
            string path = text, component = null;
            int colon = text.IndexOf(':');
            if (colon >= 0)
            {
                path = text.Substring(0, colon);
                component = text.Substring(colon + 1).Trim();
            }
            Transform t = root.transform;
            foreach (string part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                t = t._children.Find(c => c.name == part) ?? throw new FormatException("no object " + path + " in the prefab");
            GameObject go = t._gameObject;
            Type wanted = component != null ? TypeOf(component, "", -1) : type;
            if (wanted == typeof(GameObject)) return go;
            if (!typeof(Component).IsAssignableFrom(wanted) || !type.IsAssignableFrom(wanted))
                throw new InvalidCastException("@" + text + " is no " + type.Name);
            // A reference to a component that the object lacks throws here rather than leaving the
            // field null, as Unity would for a missing reference.
            return World.GetComponent(go, wanted) ?? throw new FormatException("no " + wanted.Name + " at @" + path);
        }

        // Splits at the commas outside brackets, parentheses and quotes.
        static List<string> Split(string text)
        {
            var items = new List<string>();
            int depth = 0, start = 0;
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if (ch == '"') quoted = !quoted;
                else if (quoted) continue;
                else if (ch == '[' || ch == '(') depth++;
                else if (ch == ']' || ch == ')') depth--;
                else if (ch == ',' && depth == 0)
                {
                    items.Add(text.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            string last = text.Substring(start).Trim();
            if (last.Length > 0 || items.Count > 0) items.Add(last);
            return items;
        }
    }
}
