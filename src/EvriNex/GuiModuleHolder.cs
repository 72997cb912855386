using System;
using System.Collections.Generic;
using EvriNex.Gui;

namespace EvriNex
{
    /// <summary>
    /// Holds the HUDs and windows made once and kept across game states, by their type (or an
    /// interface they are added under). Each state's services reach them through Resubscribe, once
    /// a state: when the state's logic is loaded, or at once for a module added once its services
    /// are made (from their data loading on: a level's start, queued before its logic, uses them).
    /// </summary>
    public class GuiModuleHolder : PermanentSingleton
    {
        private static readonly Dictionary<Type, GuiModlule> modules_ = new Dictionary<Type, GuiModlule>();
        private static readonly List<GuiModlule> order_ = new List<GuiModlule>();
        private static readonly List<GuiModlule> subscribed_ = new List<GuiModlule>();
        private static bool servicesMade_;

        public override bool AllowReinitialization
        {
            get { return true; }
        }

        public static T Add<T>() where T : GuiModlule, new()
        {
            T module = new T();
            Put(typeof(T), module);
            if (servicesMade_)
            {
                Subscribe(module);
            }
            return module;
        }

        public static TImpl AddAlias<TImpl, TAlias>() where TImpl : GuiModlule, TAlias, new()
        {
            TImpl module = new TImpl();
            Put(typeof(TImpl), module);
            modules_[typeof(TAlias)] = module;
            if (servicesMade_)
            {
                Subscribe(module);
            }
            return module;
        }

        public static T Get<T>() where T : class
        {
            T module;
            TryGet(out module);
            return module;
        }

        public static bool TryGet<T>(out T module) where T : class
        {
            GuiModlule found;
            if (modules_.TryGetValue(typeof(T), out found))
            {
                module = found as T;
                return module != null;
            }
            foreach (GuiModlule candidate in order_)
            {
                module = candidate as T;
                if (module != null)
                {
                    return true;
                }
            }
            module = null;
            return false;
        }

        public static void Remove(GuiModlule module)
        {
            if (module == null || !order_.Remove(module))
            {
                return;
            }
            List<Type> keys = new List<Type>();
            foreach (KeyValuePair<Type, GuiModlule> pair in modules_)
            {
                if (pair.Value == module)
                {
                    keys.Add(pair.Key);
                }
            }
            keys.ForEach(key => modules_.Remove(key));
            subscribed_.Remove(module);
            module.Dispose();
        }

        public override void OnDataLoaded()
        {
            servicesMade_ = true;
        }

        public override void OnLogicLoaded()
        {
            foreach (GuiModlule module in order_.ToArray())
            {
                if (!subscribed_.Contains(module))
                {
                    Subscribe(module);
                }
            }
        }

        public override void OnReset()
        {
            servicesMade_ = false;
            subscribed_.Clear();
        }

        public override void Dispose()
        {
            servicesMade_ = false;
            subscribed_.Clear();
            foreach (GuiModlule module in order_.ToArray())
            {
                Remove(module);
            }
        }

        private static void Subscribe(GuiModlule module)
        {
            subscribed_.Add(module);
            module.Resubscribe();
        }

        private static void Put(Type type, GuiModlule module)
        {
            GuiModlule old;
            if (modules_.TryGetValue(type, out old))
            {
                Remove(old);
            }
            modules_[type] = module;
            order_.Add(module);
        }
    }
}
