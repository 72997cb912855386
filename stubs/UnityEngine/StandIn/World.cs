// Stand-in for Unity's scene and object bookkeeping (no Unity counterpart): the objects of the scene, messages by
// reflection, activation, placeholder prefabs, cloning and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    /// <summary>
    /// Keeps the scene's object list, delivers messages by reflection, drives
    /// Awake/OnEnable/OnDisable/OnDestroy as objects activate, clone and die, and lazily fills
    /// placeholder prefabs.
    /// </summary>
    internal static class World
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<(Object obj, float time)> _pending = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static void Register(GameObject go) => Objects.Add(go);

        // Unity logs an exception thrown by a script's callback and goes on.
        public static void Safe(Delegate handlers, params object[] args)
        {
            if (handlers == null) return;
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try { d.DynamicInvoke(args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
        }

        public static void Clear()
        {
            foreach (GameObject g in Objects)
            {
                g._destroyed = true;
                foreach (Component c in g._components) c._destroyed = true;
            }
            Objects.Clear();
            _pending.Clear();
        }

        // --- messages ---
        public static MethodInfo Method(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == 0))
                        found = m;
                if (found != null) break;
            }
            _methods[(type, name)] = found;
            return found;
        }

        public static object Call(Component c, string name, object arg = null)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
                args = new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        public static List<MonoBehaviour> Live()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in Objects.ToArray())
                if (!g._destroyed && g.activeInHierarchy)
                    foreach (Component c in g._components)
                        if (c is MonoBehaviour m && m._enabled && !m._destroyed) list.Add(m);
            return list;
        }

        public static void Broadcast(string message, object arg = null)
        {
            foreach (MonoBehaviour m in Live())
                if (Method(m.GetType(), message) != null && m.isActiveAndEnabled) Call(m, message, arg);
        }

        public static void SendMessage(GameObject go, string name, object value, bool broadcast)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go._components.ToArray())
                if (c is MonoBehaviour && !c._destroyed) Call(c, name, value);
            if (broadcast)
                foreach (Transform t in go.transform._children.ToArray()) SendMessage(t._gameObject, name, value, true);
        }

        public static void SendUpwards(GameObject go, string name, object value)
        {
            for (Transform t = go.transform; t != null; t = t._parent) SendMessage(t._gameObject, name, value, false);
        }

        // --- activation ---
        static void Wake(Behaviour b)
        {
            if (!b._awoken)
            {
                b._awoken = true;
                if (b is MonoBehaviour) Call(b, "Awake");
            }
            if (b._enabled && !b._onEnabled && !b._destroyed && b._gameObject.activeInHierarchy)
            {
                b._onEnabled = true;
                if (b is MonoBehaviour) Call(b, "OnEnable");
            }
        }

        static void Sleep(Behaviour b)
        {
            if (!b._onEnabled) return;
            b._onEnabled = false;
            if (b is MonoBehaviour) Call(b, "OnDisable");
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is Behaviour b && !b._destroyed) Wake(b);
            }
            foreach (Transform t in go.transform._children.ToArray())
                if (t._gameObject._activeSelf && go.activeInHierarchy) Activate(t._gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
                if (c is Behaviour b)
                {
                    Sleep(b);
                    if (b is MonoBehaviour m) Scheduler.StopAll(m);
                }
            foreach (Transform t in go.transform._children.ToArray())
                if (t._gameObject._activeSelf) Deactivate(t._gameObject);
        }

        public static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go._asset || go._destroyed) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) Activate(go);
            else Deactivate(go);
        }

        public static void SetActive(GameObject go, bool value)
        {
            if (go._activeSelf == value) return;
            bool was = go.activeInHierarchy;
            go._activeSelf = value;
            ActiveChanged(go, was);
        }

        public static void SetEnabled(Behaviour b, bool value)
        {
            if (b._enabled == value) return;
            b._enabled = value;
            if (b._gameObject == null || b._gameObject._asset || !b._gameObject.activeInHierarchy) return;
            if (value) Wake(b);
            else Sleep(b);
        }

        // --- components ---
        static Component Create(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = go;
            go._components.Add(c);
            return c;
        }

        static void AddRequired(GameObject go, Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (t != null && CanAdd(t) && Find(go, t) == null) AddComponent(go, t);
        }

        public static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform)) return go.transform;
            AddRequired(go, type);
            Component c = Create(go, type);
            if (!go._asset && go.activeInHierarchy && c is Behaviour b) Wake(b);
            return c;
        }

        public static Component Find(GameObject go, Type type)
        {
            foreach (Component c in go._components)
                if (!c._destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public static T[] Components<T>(GameObject go, Type type = null)
        {
            type = type ?? typeof(T);
            var list = new List<T>();
            foreach (Component c in go._components)
                if (!c._destroyed && type.IsInstanceOfType(c)) list.Add((T)(object)c);
            return list.ToArray();
        }

        static bool CanAdd(Type t) => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters;

        static bool Backed(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t._parent)
                if (t._gameObject._placeholder) return true;
            return false;
        }

        public static Component GetComponent(GameObject go, Type type)
        {
            Component c = Find(go, type);
            // On an object in a placeholder tree (the object or an ancestor has _placeholder), a
            // missing component of a concrete type is created and filled rather than returned as
            // null, and InChildren and AllInChildren do the same. Unity's GetComponent never adds
            // a component and gives null.
            if (c == null && CanAdd(type) && Backed(go)) c = AddFilled(go, type);
            return c;
        }

        public static Component InChildren(GameObject go, Type type, bool includeInactive)
        {
            Component r = SearchDown(go, type, includeInactive);
            if (r == null && CanAdd(type) && Backed(go)) r = AddFilled(go, type);
            return r;
        }

        static Component SearchDown(GameObject g, Type type, bool includeInactive)
        {
            if (!includeInactive && !g.activeInHierarchy) return null;
            Component c = Find(g, type);
            if (c != null) return c;
            foreach (Transform t in g.transform._children)
            {
                c = SearchDown(t._gameObject, type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public static T[] AllInChildren<T>(GameObject go, bool includeInactive)
        {
            var list = new List<T>();
            CollectDown(go, list, includeInactive);
            if (list.Count == 0 && CanAdd(typeof(T)) && Backed(go)) list.Add((T)(object)AddFilled(go, typeof(T)));
            return list.ToArray();
        }

        static void CollectDown<T>(GameObject g, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            list.AddRange(Components<T>(g));
            foreach (Transform t in g.transform._children) CollectDown(t._gameObject, list, includeInactive);
        }

        public static Component InParent(GameObject go, Type type, bool includeInactive)
        {
            for (Transform t = go.transform; t != null; t = t._parent)
            {
                if (!includeInactive && !t._gameObject.activeInHierarchy) continue;
                Component c = Find(t._gameObject, type);
                if (c != null) return c;
            }
            return null;
        }

        public static T[] AllInParent<T>(GameObject go, bool includeInactive)
        {
            var list = new List<T>();
            for (Transform t = go.transform; t != null; t = t._parent)
                if (includeInactive || t._gameObject.activeInHierarchy) list.AddRange(Components<T>(t._gameObject));
            return list.ToArray();
        }

        // --- placeholder prefabs ---
        // A prefab asset: built from its view file where the game ships one (PrefabFile), the rest filled on demand.
        public static GameObject Placeholder(string path)
        {
            var root = new GameObject(System.IO.Path.GetFileName(path), true) { _placeholder = true };
            PrefabFile.Build(root, path);
            return root;
        }

        // A component that a prefab's view file declares gets the fields that the file leaves out filled.
        public static void FillDeclared(Component c) => Fill(c, c._gameObject._fillDepth);

        static int _filling;

        static Component AddFilled(GameObject go, Type type)
        {
            AddRequired(go, type);
            Component c = Create(go, type);
            // As Unity wakes a deserialized hierarchy: the owner first, then the children it filled
            // (an owner's Awake may deactivate its templates before they wake).
            int first = go.transform._children.Count;
            _filling++;
            Fill(c, go._fillDepth);
            _filling--;
            if (_filling > 0 || go._asset || !go.activeInHierarchy) return c;
            if (c is Behaviour b) Wake(b);
            foreach (Transform t in go.transform._children.GetRange(first, go.transform._children.Count - first))
                if (t._gameObject._activeSelf && go.activeInHierarchy) Activate(t._gameObject);
            return c;
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        static bool Fillable(Type t) => t == typeof(GameObject) || CanAdd(t);

        static void Fill(Component c, int depth)
        {
            if (depth >= 6) return;
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (!Serialized(f)) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray)
                    {
                        Type e = ft.GetElementType();
                        var arr = (Array)f.GetValue(c);
                        if (!Fillable(e) || (arr != null && arr.Length > 0))
                        {
                            // Unity gives a serialized list of objects it cannot fill (abstract ones) empty, never null.
                            if (arr == null && typeof(Object).IsAssignableFrom(e)) f.SetValue(c, Array.CreateInstance(e, 0));
                            continue;
                        }
                        arr = Array.CreateInstance(e, 1);
                        arr.SetValue(Child(c, f.Name, e, depth), 0);
                        f.SetValue(c, arr);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        Type e = ft.GetGenericArguments()[0];
                        var list = (IList)f.GetValue(c);
                        if (!Fillable(e) || (list != null && list.Count > 0))
                        {
                            if (list == null && typeof(Object).IsAssignableFrom(e)) f.SetValue(c, Activator.CreateInstance(ft));
                            continue;
                        }
                        list = list ?? (IList)Activator.CreateInstance(ft);
                        list.Add(Child(c, f.Name, e, depth));
                        f.SetValue(c, list);
                    }
                    // Unity's serializer never leaves a serialized curve null.
                    else if (ft == typeof(AnimationCurve) && f.GetValue(c) == null) f.SetValue(c, new AnimationCurve());
                    // A GameObject field named root... (a window's rootGameObject) is the prefab's own root.
                    else if (Fillable(ft) && ReferenceEquals(f.GetValue(c), null))
                        f.SetValue(c, ft == typeof(GameObject) && f.Name.StartsWith("root", StringComparison.OrdinalIgnoreCase) ? c._gameObject : Child(c, f.Name, ft, depth));
                }
        }

        static object Child(Component owner, string name, Type type, int depth)
        {
            // A child that the prefab's view file declares under the field's name is the field's object.
            Transform declared = owner.transform._children.Find(t => t._gameObject._declared && t.name == name);
            if (declared != null) return type == typeof(GameObject) ? declared._gameObject : GetComponent(declared._gameObject, type);
            var go = new GameObject(name, owner._gameObject._asset) { _placeholder = true, _fillDepth = depth + 1 };
            go.transform.SetParent(owner.transform, false);
            if (type == typeof(GameObject)) return go;
            return GetComponent(go, type);
        }

        // --- cloning ---
        public static Object Clone(Object original, Transform parent, bool worldStays, (Vector3 position, Quaternion rotation)? pose)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?._gameObject;
            var map = new Dictionary<Object, Object>();
            if (src == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var clones = new List<GameObject>();
            GameObject root = CloneTree(src, map, clones);
            foreach (KeyValuePair<Object, Object> p in map)
                if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map);
            root.name = src.name + "(Clone)";
            foreach (GameObject g in clones)
            {
                g._asset = false;
                Register(g);
            }
            Transform rt = root.transform;
            if (parent != null)
            {
                rt._parent = parent;
                parent._children.Add(rt);
                if (worldStays)
                {
                    rt.position = src.transform.position;
                    rt.rotation = src.transform.rotation;
                }
            }
            if (pose.HasValue)
            {
                rt.position = pose.Value.position;
                rt.rotation = pose.Value.rotation;
            }
            if (root.activeInHierarchy) Activate(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject s, Dictionary<Object, Object> map, List<GameObject> clones)
        {
            var g = new GameObject(s.name, true)
            {
                tag = s.tag, layer = s.layer, _activeSelf = s._activeSelf, _placeholder = s._placeholder, _declared = s._declared, _fillDepth = s._fillDepth
            };
            clones.Add(g);
            map[s] = g;
            map[s.transform] = g.transform;
            g.transform.localPosition = s.transform.localPosition;
            g.transform.localRotation = s.transform.localRotation;
            g.transform.localScale = s.transform.localScale;
            foreach (Component c in s._components)
                if (!(c is Transform) && !c._destroyed)
                {
                    Component n = Create(g, c.GetType());
                    if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
                    map[c] = n;
                }
            foreach (Transform t in s.transform._children)
            {
                GameObject child = CloneTree(t._gameObject, map, clones);
                child.transform._parent = g.transform;
                g.transform._children.Add(child.transform);
            }
            return g;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            // Every non-readonly field is copied, private and [NonSerialized] ones included, with
            // references into the cloned tree remapped. Unity's Instantiate copies only serialized
            // fields, so a non-serialized field there keeps the value its initializer gives the
            // new object.
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsInitOnly) continue;
                    object v = f.GetValue(from);
                    if (Copy(v, f.FieldType, map, out object nv)) f.SetValue(to, nv);
                }
        }

        static bool Copy(object v, Type type, Dictionary<Object, Object> map, out object result)
        {
            result = v;
            if (v == null || v is string || type.IsValueType) return true;
            if (v is Object o)
            {
                if (map.TryGetValue(o, out Object m)) result = m;
                return true;
            }
            if (v is Array arr && arr.Rank == 1)
            {
                Type e = type.GetElementType() ?? typeof(object);
                var n = Array.CreateInstance(e, arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    if (!Copy(arr.GetValue(i), e, map, out object x)) return false;
                    n.SetValue(x, i);
                }
                result = n;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type e = type.GetGenericArguments()[0];
                var n = (IList)Activator.CreateInstance(type);
                foreach (object x in (IList)v)
                {
                    if (!Copy(x, e, map, out object y)) return false;
                    n.Add(y);
                }
                result = n;
                return true;
            }
            // Unity copies a serializable class by value, its references remapped into the clone.
            Type vt = v.GetType();
            if (vt.IsSerializable && vt.Assembly != typeof(object).Assembly && !(v is Delegate) && !(v is IEnumerable))
            {
                result = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
                for (Type t = vt; t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Declared))
                        f.SetValue(result, Copy(f.GetValue(v), f.FieldType, map, out object x) ? x : f.GetValue(v));
                return true;
            }
            return false;
        }

        // --- destruction ---
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            _pending.Add((obj, Time.time + t));
        }

        public static void DestroyDue()
        {
            if (_pending.Count == 0) return;
            var due = _pending.FindAll(p => p.time <= Time.time);
            _pending.RemoveAll(p => p.time <= Time.time);
            foreach ((Object obj, float _) in due) DestroyNow(obj, true);
        }

        public static void DestroyNow(Object obj, bool messages)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                CollectTree(go, all);
                if (messages)
                {
                    foreach (GameObject g in all)
                        foreach (Component c in g._components.ToArray())
                            if (c is Behaviour b) Sleep(b);
                    foreach (GameObject g in all)
                        foreach (Component c in g._components.ToArray())
                            if (c is MonoBehaviour b && b._awoken && !b._destroyed) Call(b, "OnDestroy");
                }
                go.transform._parent?._children.Remove(go.transform);
                go.transform._parent = null;
                foreach (GameObject g in all)
                {
                    g._destroyed = true;
                    foreach (Component c in g._components)
                    {
                        c._destroyed = true;
                        if (c is MonoBehaviour m) Scheduler.Forget(m);
                    }
                }
                Objects.RemoveAll(g => g._destroyed);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is ignored silently here. Unity also refuses it, but it
                // logs an error telling the caller to destroy the GameObject instead.
                if (c is Transform) return;
                if (messages && c is Behaviour b)
                {
                    Sleep(b);
                    if (b._awoken && b is MonoBehaviour) Call(b, "OnDestroy");
                }
                c._gameObject?._components.Remove(c);
                c._destroyed = true;
                if (c is MonoBehaviour m) Scheduler.Forget(m);
            }
            else obj._destroyed = true;
        }

        static void CollectTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform t in go.transform._children) CollectTree(t._gameObject, all);
        }

        public static void Keep(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?._gameObject;
            // For a child object the root of its hierarchy is marked kept. Unity's
            // DontDestroyOnLoad logs a warning when it is given an object that is not a root.
            if (go != null) go.transform.root._gameObject._kept = true;
        }

        public static void DestroyUnkept()
        {
            foreach (GameObject g in Objects.ToArray())
                if (!g._destroyed && g.transform._parent == null && !g._kept) DestroyNow(g, true);
        }

        // --- finding ---
        public static GameObject FindByPath(string path)
        {
            bool rooted = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject g in Objects)
            {
                if (g._destroyed || !g.activeInHierarchy) continue;
                Transform t = g.transform;
                bool ok = true;
                for (int i = parts.Length - 1; i >= 0 && ok; i--)
                {
                    ok = t != null && t.name == parts[i];
                    t = t?._parent;
                }
                if (ok && (!rooted || t == null)) return g;
            }
            return null;
        }

        /// <summary>
        /// Any tag is accepted here, and an unknown one gives an empty array, unlike Unity, which
        /// throws for a tag not defined in the project.
        /// </summary>
        public static GameObject[] FindByTag(string tag) =>
            Objects.FindAll(g => !g._destroyed && g.activeInHierarchy && g.tag == tag).ToArray();

        /// <summary>
        /// Only registered GameObjects and their components are searched, so a loaded
        /// ScriptableObject is never returned here, while Unity's FindObjectsOfType also returns
        /// loaded objects of such non-component types.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (GameObject g in Objects)
            {
                if (g._destroyed || !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) list.Add(g);
                foreach (Component c in g._components)
                    if (!c._destroyed && type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }
    }
}
