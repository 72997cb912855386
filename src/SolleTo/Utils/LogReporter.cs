using System;

namespace SolleTo.Utils
{
    /// <summary>
    /// Hands a crash, with the path of the log file of that run, to the error log.
    /// </summary>
    public static class LogReporter
    {
        public static void Report(Exception exception, string logFile)
        {
            Log.Error("[LogReporter::Report] crash of an earlier run (log {0}):\n{1}", logFile, exception.Message);
        }
    }
}
