// Stand-in for Unity's player loop (no public Unity counterpart): runs frames in Unity's order and hands typed
// input lines (click, type, key, tap, drag, frames, dump, pause, focus, quit) to the game.
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityStandIn
{
    public static class PlayerLoop
    {
        public static Func<string, bool> ClickHandler;
        public static Func<string, string, bool> TypeHandler;
        public static event Action<TextWriter> Dump;
        public static event Action Updated;

        static string _persistentDataPath;
        public static string PersistentDataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                return _persistentDataPath ?? (string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "persistent") : env);
            }
            set => _persistentDataPath = value;
        }

        static void Phase(string message)
        {
            foreach (MonoBehaviour m in World.Live())
                if (m._started && World.Method(m.GetType(), message) != null && m.isActiveAndEnabled) World.Call(m, message);
        }

        static void StartNew()
        {
            for (int round = 0; round < 10; round++)
            {
                bool any = false;
                foreach (MonoBehaviour m in World.Live())
                {
                    if (m._started || !m.isActiveAndEnabled) continue;
                    any = true;
                    m._started = true;
                    if (World.Call(m, "Start") is IEnumerator routine) Scheduler.Start(m, routine, "Start");
                }
                if (!any) return;
            }
        }

        public static void Frame()
        {
            Hooks.EnsureRegistered();
            SceneManager.RunLoads();
            StartNew();
            // FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
            // times per frame, once for each fixed time step that has elapsed.
            Phase("FixedUpdate");
            Input.NextFrame();
            Phase("Update");
            Scheduler.Resume(false);
            Scheduler.RunInvokes();
            World.Safe(Updated);
            Phase("LateUpdate");
            Scheduler.Resume(true);
            World.DestroyDue();
            Time.Advance();
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        static bool _left;

        // The player leaves the game (focus lost, then paused) or comes back to it (unpaused, then focus), as on a phone.
        static void Leave(bool leave)
        {
            if (_left == leave) return;
            _left = leave;
            if (leave) ApplicationFocus(false);
            ApplicationPause(leave);
            if (!leave) ApplicationFocus(true);
        }

        static bool Numbers(string rest, int count, out float[] values)
        {
            string[] parts = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            values = new float[count];
            if (parts.Length != count) return false;
            for (int i = 0; i < count; i++)
                if (!float.TryParse(parts[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out values[i])) return false;
            return true;
        }

        // OnApplicationPause / OnApplicationFocus to every live behaviour, as the host would on a pause.
        public static void ApplicationPause(bool paused) => World.Broadcast("OnApplicationPause", paused);
        public static void ApplicationFocus(bool focused)
        {
            Application.RaiseFocus(focused);
            World.Broadcast("OnApplicationFocus", focused);
        }

        public static bool Execute(string line, TextWriter output)
        {
            Hooks.EnsureRegistered();
            string[] parts = (line ?? "").Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0].StartsWith("#")) return true;
            string rest = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "click":
                    bool clicked = ClickHandler != null && ClickHandler(rest);
                    output.WriteLine(clicked ? "clicked " + rest : "click: no button " + rest);
                    // Unity handles a click within a frame's Update: what it destroyed is gone at that frame's end.
                    World.DestroyDue();
                    break;
                case "type":
                    string[] io = rest.Split(new[] { ' ' }, 2);
                    string text = io.Length > 1 ? io[1] : "";
                    bool typed = TypeHandler != null && TypeHandler(io[0], text);
                    output.WriteLine(typed ? "typed into " + io[0] : "type: no input " + io[0]);
                    World.DestroyDue();
                    break;
                case "key":
                    string[] kf = rest.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                    if (kf.Length > 0 && Enum.TryParse(kf[0], true, out KeyCode key))
                    {
                        int held = kf.Length > 1 && int.TryParse(kf[1], out int h) ? h : 1;
                        Input.Press(key, held);
                        output.WriteLine("key " + key + " held " + Math.Max(1, held) + " frames");
                    }
                    else output.WriteLine("key: unknown key " + rest);
                    break;
                case "tap":
                    if (Numbers(rest, 2, out float[] t))
                    {
                        Input.Drag(new Vector2(t[0], t[1]), new Vector2(t[0], t[1]), 0);
                        output.WriteLine("tap " + rest);
                    }
                    else output.WriteLine("tap: expected x y");
                    break;
                case "drag":
                    if (Numbers(rest, 5, out float[] d))
                    {
                        Input.Drag(new Vector2(d[0], d[1]), new Vector2(d[2], d[3]), (int)d[4]);
                        output.WriteLine("drag " + rest);
                    }
                    else output.WriteLine("drag: expected x1 y1 x2 y2 frames");
                    break;
                case "pause":
                    Leave(true);
                    output.WriteLine("paused");
                    break;
                case "focus":
                    Leave(false);
                    output.WriteLine("focused");
                    break;
                case "frames":
                    // Typed frames run at the host's pace, 60 a second of real time, so that the
                    // servers' replies arrive while they run, as they would for a player.
                    var clock = System.Diagnostics.Stopwatch.StartNew();
                    int count = int.TryParse(rest, out int n) ? n : 1;
                    for (int i = 1; i <= count; i++)
                    {
                        Frame();
                        int wait = (int)(i * 1000L / 60 - clock.ElapsedMilliseconds);
                        if (wait > 0) System.Threading.Thread.Sleep(wait);
                    }
                    break;
                case "dump":
                    Dump?.Invoke(output);
                    break;
                case "quit":
                    Leave(true);
                    World.Broadcast("OnApplicationQuit");
                    Application.Quit();
                    return false;
                default:
                    output.WriteLine("unknown command: " + parts[0]);
                    break;
            }
            return !Application.quitRequested;
        }

        public static void Run(TextReader input, TextWriter output)
        {
            string line;
            while ((line = input.ReadLine()) != null)
                if (!Execute(line, output)) break;
        }

        public static void Reset()
        {
            World.Clear();
            Scheduler.Clear();
            UnityEngine.Input.Clear();
            Resources.Clear();
            SceneManager.Reset();
            Time.Reset();
            Application.ResetQuit();
            _left = false;
        }
    }
}
