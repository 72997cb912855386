/*
 * Each level method passes its message through Write, which formats it, appends a timestamped line
 * to the file target once Init has set it, and returns the text for the matching Unity console
 * call. Exception writes to the file first and then hands the exception to Debug.LogException.
 * Before Init, only the console receives messages. GetErrorLocation stands apart and renders the
 * caller's stack as one string.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// The game's log: each line goes to the Unity console and, after Init, to a file under
/// Application.persistentDataPath. A message with arguments is a format string.
/// </summary>
public static class Log
{
    public class LogFileTarget
    {
        private readonly object lock_ = new object();

        public string FilePath { get; private set; }

        public LogFileTarget(string filePath)
        {
            FilePath = filePath;
            // Creates or empties the file, so each Init starts a fresh log instead of appending to
            // the last run's.
            File.WriteAllText(filePath, string.Empty);
        }

        public void Write(string line)
        {
            // Serialises appends from several threads onto the one file.
            lock (lock_)
            {
                File.AppendAllText(FilePath, line + Environment.NewLine);
            }
        }
    }

    public static LogFileTarget FileTarget { get; private set; }

    public static void Init()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        // Replaces any earlier target. The directory is created first because the constructor
        // writes the file at once.
        FileTarget = new LogFileTarget(Path.Combine(Application.persistentDataPath, "log.txt"));
    }

    public static void Info(object message, params object[] args)
    {
        Debug.Log(Write("Info", message, args));
    }

    public static void Warning(object message, params object[] args)
    {
        Debug.LogWarning(Write("Warning", message, args));
    }

    public static void Error(object message, params object[] args)
    {
        Debug.LogError(Write("Error", message, args));
    }

    /// <summary>
    /// Traffic of the online services.
    /// </summary>
    public static void Online(object message, params object[] args)
    {
        Debug.Log(Write("Online", message, args));
    }

    /// <summary>
    /// Messages kept while a feature is being worked on.
    /// </summary>
    public static void Temp(object message, params object[] args)
    {
        Debug.Log(Write("Temp", message, args));
    }

    public static void Animation(object message, params object[] args)
    {
        Debug.Log(Write("Animation", message, args));
    }

    public static void Exception(Exception exception)
    {
        // With null args, the exception's ToString is written unformatted.
        Write("Exception", exception, null);
        Debug.LogException(exception);
    }

    /// <summary>
    /// The caller's call stack, one "method (file:line)" per frame; skip drops that many more
    /// frames of the callers.
    /// </summary>
    public static string GetErrorLocation(int skip = 0)
    {
        StringBuilder builder = new StringBuilder();
        // skip + 1 also drops this method's own frame. true asks for file names and line numbers,
        // which may still be absent, as checked below.
        foreach (StackFrame frame in new StackTrace(skip + 1, true).GetFrames())
        {
            var method = frame.GetMethod();
            if (builder.Length > 0)
            {
                builder.Append(" <- ");
            }
            builder.Append(method == null ? "?" : method.DeclaringType?.Name + "." + method.Name);
            if (frame.GetFileName() != null)
            {
                builder.AppendFormat(" ({0}:{1})", Path.GetFileName(frame.GetFileName()), frame.GetFileLineNumber());
            }
        }
        return builder.ToString();
    }

    private static string Write(string level, object message, object[] args)
    {
        string text = Convert.ToString(message);
        // Without args the text is kept as is, so braces in a plain message never throw.
        if (args != null && args.Length > 0)
        {
            try
            {
                text = string.Format(text, args);
            }
            catch (FormatException)
            {
                // A bad format string is kept and the args are appended: "a {x}" with args 1 and 2
                // gives "a {x} 1 2".
                text = text + " " + string.Join(" ", args);
            }
        }
        if (FileTarget != null)
        {
            // For example "14:03:07.250 [Info] text". The console line gets only the text, with no
            // time or level.
            FileTarget.Write(string.Format("{0:HH:mm:ss.fff} [{1}] {2}", DateTime.Now, level, text));
        }
        return text;
    }
}
