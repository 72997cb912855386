/*
 * Creates GUI modules and keeps them in a static map by type, along with the order they were made.
 * A module is disposed when it is replaced, removed or when the holder is disposed. A module added
 * after OnLogicLoaded is resubscribed at once. OnReset only clears the flag, so the modules stay
 * and wait for the next OnLogicLoaded.
 */
using System;
using System.Collections.Generic;
using EvriNex.Gui;

namespace EvriNex
{
    /// <summary>
    /// Holds the HUDs and windows made once and kept across game states, by their type (or an
    /// interface they are added under). Each state's services reach them through Resubscribe,
    /// called when the state's logic is loaded (at once for a module added after that).
    /// </summary>
    public class GuiModuleHolder : PermanentSingleton
    {
        /// <summary>
        /// Several keys may point to one module: its own type and any alias.
        /// </summary>
        private static readonly Dictionary<Type, GuiModlule> modules_ = new Dictionary<Type, GuiModlule>();
        /// <summary>
        /// One entry per live module, in the order added; Remove checks membership here, and TryGet
        /// falls back to searching it.
        /// </summary>
        private static readonly List<GuiModlule> order_ = new List<GuiModlule>();
        private static bool logicLoaded_;

        public override bool AllowReinitialization
        {
            get { return true; }
        }

        public static T Add<T>() where T : GuiModlule, new()
        {
            T module = new T();
            Put(typeof(T), module);
            if (logicLoaded_)
            {
                module.Resubscribe();
            }
            return module;
        }

        public static TImpl AddAlias<TImpl, TAlias>() where TImpl : GuiModlule, TAlias, new()
        {
            TImpl module = new TImpl();
            Put(typeof(TImpl), module);
            // The alias key is overwritten directly; a module it pointed to before stays held
            // under its own type.
            modules_[typeof(TAlias)] = module;
            if (logicLoaded_)
            {
                module.Resubscribe();
            }
            return module;
        }

        public static T Get<T>() where T : class
        {
            T module;
            TryGet(out module);
            return module;
        }

        /// <summary>
        /// An exact key wins, and if that key exists but its module is not a T, the answer is false
        /// with no further search. Otherwise the first module in added order that is a T is
        /// returned, so with two modules implementing one interface the earlier one is found.
        /// </summary>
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
            // A null module or one no longer in order_ is ignored, so a second Remove of the same
            // module does not dispose it twice.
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
            module.Dispose();
        }

        public override void OnLogicLoaded()
        {
            logicLoaded_ = true;
            // Iterates a copy, so a Resubscribe that adds or removes modules does not break the
            // loop.
            foreach (GuiModlule module in order_.ToArray())
            {
                module.Resubscribe();
            }
        }

        public override void OnReset()
        {
            logicLoaded_ = false;
        }

        public override void Dispose()
        {
            logicLoaded_ = false;
            // A copy is needed because Remove edits order_ while the loop runs.
            foreach (GuiModlule module in order_.ToArray())
            {
                Remove(module);
            }
        }

        /// <summary>
        /// Replacing a type disposes the old module and drops all its keys, aliases included,
        /// before the new one is stored.
        /// </summary>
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
