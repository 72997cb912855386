// Stand-in start-up hooks (no Unity counterpart): runs each static method marked [UnityStandIn.StandInInit] once,
// so that stand-ins (NGUI, the GUI framework) register with the player loop before anything touched them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityStandIn
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class StandInInitAttribute : Attribute { }

    public static class Hooks
    {
        static readonly HashSet<Assembly> _scanned = new HashSet<Assembly>();

        public static void EnsureRegistered()
        {
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!_scanned.Add(asm) || asm.IsDynamic) continue;
                string name = asm.GetName().Name ?? "";
                if (name.StartsWith("System") || name.StartsWith("Microsoft") || name.StartsWith("xunit") || name == "netstandard" || name == "mscorlib") continue;
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
                foreach (Type t in types)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.IsDefined(typeof(StandInInitAttribute), false) && m.GetParameters().Length == 0) m.Invoke(null, null);
            }
        }
    }
}
