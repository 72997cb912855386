using System;
using System.Collections.Generic;
using SolleTo.Infrastructure;
using SingletonPhase = SolleTo.Infrastructure.SingletonManagerCore.SingletonPhase;

/// <summary>
/// The game's service registry. A game state adds its services, then runs the phases on them in
/// the order they were added. Services added with isLifecycleBound, and PermanentSingletons, live
/// as long as the application: Reset keeps them (calling OnReset) and drops the others.
/// </summary>
public static class SingletonManager
{
    public static bool debug;

    public static event Action<SingletonPhase> PhaseCompleted;

    private class Entry
    {
        public object instance;
        public bool permanent;
        public readonly List<Type> keys = new List<Type>();
        public readonly HashSet<SingletonPhase> phases = new HashSet<SingletonPhase>();
    }

    private static readonly Dictionary<Type, Entry> byType_ = new Dictionary<Type, Entry>();
    private static readonly List<Entry> entries_ = new List<Entry>();

    internal static string comment;

    internal static IEnumerable<object> Instances
    {
        get
        {
            foreach (Entry entry in entries_)
            {
                yield return entry.instance;
            }
        }
    }

    internal static bool IsPermanent(object instance)
    {
        Entry entry = entries_.Find(e => e.instance == instance);
        return entry != null && entry.permanent;
    }

    public static void Init(string comment)
    {
        SingletonManager.comment = comment;
        if (debug)
        {
            Log.Info("[SingletonManager::Init] {0}", comment);
        }
    }

    public static T Add<T>(bool isLifecycleBound = false) where T : new()
    {
        Entry entry;
        if (byType_.TryGetValue(typeof(T), out entry))
        {
            return (T)entry.instance;
        }
        T instance = new T();
        Register(typeof(T), instance, isLifecycleBound);
        return instance;
    }

    public static T Add<T>(T instance, bool isLifecycleBound = false)
    {
        Register(typeof(T), instance, isLifecycleBound);
        return instance;
    }

    /// <summary>
    /// Adds an object under its own type, e.g. the game state being loaded.
    /// </summary>
    public static void Add(object instance)
    {
        Register(instance.GetType(), instance, false);
    }

    /// <summary>
    /// Makes a TImpl and registers it under both TImpl and TAlias.
    /// </summary>
    public static TImpl AddAlias<TImpl, TAlias>(bool isLifecycleBound = false) where TImpl : TAlias, new()
    {
        Entry entry;
        if (byType_.TryGetValue(typeof(TAlias), out entry) && entry.instance is TImpl)
        {
            return (TImpl)entry.instance;
        }
        TImpl instance = new TImpl();
        Register(typeof(TImpl), instance, isLifecycleBound);
        Register(typeof(TAlias), instance, isLifecycleBound);
        return instance;
    }

    public static bool TryAddPermanentSingleton<T>() where T : new()
    {
        T instance;
        return TryAddPermanentSingleton(out instance);
    }

    /// <summary>
    /// Adds a new T kept across states, unless one is registered already; instance is then that one.
    /// </summary>
    public static bool TryAddPermanentSingleton<T>(out T instance) where T : new()
    {
        Entry entry;
        if (byType_.TryGetValue(typeof(T), out entry))
        {
            instance = (T)entry.instance;
            return false;
        }
        instance = new T();
        Register(typeof(T), instance, true);
        return true;
    }

    public static T Get<T>()
    {
        T instance;
        if (!TryGet(out instance))
        {
            Log.Error("[SingletonManager::Get] {0} is not registered ({1})", typeof(T).Name, comment);
        }
        return instance;
    }

    public static void Get<T>(out T instance)
    {
        instance = Get<T>();
    }

    /// <summary>
    /// Finds the service registered under T, or else the first one added that is a T.
    /// </summary>
    public static bool TryGet<T>(out T instance)
    {
        Entry entry;
        if (byType_.TryGetValue(typeof(T), out entry))
        {
            instance = (T)entry.instance;
            return true;
        }
        foreach (Entry e in entries_)
        {
            if (e.instance is T)
            {
                instance = (T)e.instance;
                return true;
            }
        }
        instance = default(T);
        return false;
    }

    public static bool Contains<T>()
    {
        T instance;
        return TryGet(out instance);
    }

    /// <summary>
    /// Runs the phase on every service that has not had it yet in this state, in the order they
    /// were added (services added meanwhile included), then raises PhaseCompleted.
    /// </summary>
    public static void InitiatePhase(SingletonPhase phase)
    {
        if (debug)
        {
            Log.Info("[SingletonManager::InitiatePhase] {0} ({1})", phase, comment);
        }
        for (int i = 0; i < entries_.Count; i++)
        {
            Entry entry = entries_[i];
            if (!entry.phases.Add(phase))
            {
                continue;
            }
            ISingleton singleton = entry.instance as ISingleton;
            if (singleton == null)
            {
                continue;
            }
            try
            {
                switch (phase)
                {
                    case SingletonPhase.Init:
                        singleton.Init();
                        break;
                    case SingletonPhase.DataLoaded:
                        singleton.OnDataLoaded();
                        break;
                    case SingletonPhase.LogicLoaded:
                        singleton.OnLogicLoaded();
                        break;
                    case SingletonPhase.ThreadStop:
                        singleton.OnThreadStop();
                        break;
                }
            }
            catch (Exception e)
            {
                Log.Error("[SingletonManager::InitiatePhase] {0} of {1} failed", phase, entry.instance.GetType().Name);
                Log.Exception(e);
            }
        }
        if (PhaseCompleted != null)
        {
            PhaseCompleted(phase);
        }
    }

    /// <summary>
    /// Ends the state: disposes and drops the state's services, last added first; the permanent
    /// ones stay and get OnReset.
    /// </summary>
    public static void Reset()
    {
        for (int i = entries_.Count - 1; i >= 0; i--)
        {
            Entry entry = entries_[i];
            ISingleton singleton = entry.instance as ISingleton;
            if (singleton == null)
            {
                continue;
            }
            if (!entry.permanent)
            {
                Call(singleton.Dispose, entry);
                continue;
            }
            Call(singleton.OnReset, entry);
            if (singleton.AllowReinitialization)
            {
                entry.phases.Clear();
            }
        }
        for (int i = entries_.Count - 1; i >= 0; i--)
        {
            if (!entries_[i].permanent)
            {
                Remove(i);
            }
        }
    }

    /// <summary>
    /// Disposes and drops every service, permanent ones included.
    /// </summary>
    public static void Dispose()
    {
        for (int i = entries_.Count - 1; i >= 0; i--)
        {
            IDisposable disposable = entries_[i].instance as IDisposable;
            if (disposable != null)
            {
                Call(disposable.Dispose, entries_[i]);
            }
        }
        entries_.Clear();
        byType_.Clear();
    }

    private static void Register(Type key, object instance, bool isLifecycleBound)
    {
        Entry entry = entries_.Find(e => e.instance == (object)instance);
        if (entry == null)
        {
            entry = new Entry { instance = instance, permanent = isLifecycleBound || instance is PermanentSingleton };
            entries_.Add(entry);
        }
        Entry old;
        if (byType_.TryGetValue(key, out old) && old != entry)
        {
            old.keys.Remove(key);
        }
        byType_[key] = entry;
        entry.keys.Add(key);
    }

    private static void Remove(int index)
    {
        Entry entry = entries_[index];
        entries_.RemoveAt(index);
        foreach (Type key in entry.keys)
        {
            Entry current;
            if (byType_.TryGetValue(key, out current) && current == entry)
            {
                byType_.Remove(key);
            }
        }
    }

    private static void Call(Action action, Entry entry)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Log.Error("[SingletonManager] {0} of {1} failed", action.Method.Name, entry.instance.GetType().Name);
            Log.Exception(e);
        }
    }
}
