/*
 * Catches exceptions reported through Unity's log and unhandled CLR exceptions, stores the latest
 * report in the persisted user-log record, and forwards a stored report to LogReporter. Once data
 * is loaded, it subscribes both handlers and then tries to send any report left over from an
 * earlier run. After sending, it clears the record so that report goes out once. Both calls to
 * Save pass send as false, so a crash captured in this session is reported only at the next data
 * load.
 */
using SolleTo.Infrastructure;
using System;
using System.Text;
using UnityEngine;
using SolleTo.Utils;
using System.Reflection;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

namespace Game.Utils
{
	public sealed class CrashHandler : PermanentSingleton
	{
		private PersistanceUserLogs _userLogs;

		public override void OnDataLoaded()
		{
			Application.logMessageReceived += HandleUnityLog;
			AppDomain.CurrentDomain.UnhandledException += HandleSystemLog;
			Debug.Log("CrashHandler::OnDataLoaded > Crash Handler Initialized");
			TrySendCrashReport();
		}

		private void HandleUnityLog(string logString, string stackTrace, LogType type)
		{
			if (type == LogType.Exception)
			{
				// Only exceptions are kept, and each one overwrites the previous crashLog, so just
				// the latest is stored.
				Save(string.Format("{0}\n\n{1}", logString, stackTrace), false);
				Debug.Log("CrashHandler::HandleUnityLog > Handle Unity Log");
			}
		}

		private void HandleSystemLog(object sender, UnhandledExceptionEventArgs args)
		{
			Debug.Log("CrashHandler::HandleSystemLog !!!");
			var log = new StringBuilder();
			Exception clr;
			// A null exception object, or a thrown object that is not an Exception, is dropped
			// without saving.
			if (args.ExceptionObject != null)
			{
				clr = args.ExceptionObject as Exception;
				if (clr != null)
				{
					log.AppendLine(clr.Message);
					log.AppendLine("=== Exception StackTrace ===");
					log.AppendLine(clr.StackTrace);
				}
				else
				{
					return;
				}
			}
			else
			{
				return;
			}

			log.AppendLine("=== System StackTrace ===");
			// These frames come from the handler's own call stack, not from the exception, so they
			// start at this method.
			var stackFrames = new StackTrace().GetFrames();
			var i = 0;
			foreach (var sf in stackFrames)
			{
				var fileName = sf.GetFileName();
				var lineNumber = sf.GetFileLineNumber();
				var methodName = sf.GetMethod().Name;
				log.AppendFormat("{0}: {1}[{2}]: {3}\n", i, fileName, lineNumber, methodName);
				i++;
			}

			string report = log.ToString();
			Save(report, false);
		}
		
		private void Save(string report, bool send)
		{
			_userLogs = PersistanceManager.Get<PersistanceUserLogs>();
			if (_userLogs == null)
			{
				Debug.Log("CrashHandler::Save > Failed save crash!");
				return;
			}
			
			// The current log file path is stored with the crash so a later report can carry it.
			_userLogs.fileLog = Log.FileTarget.FilePath;
			_userLogs.crashLog = report;
			PersistanceManager.Save(_userLogs);
			Debug.Log("CrashHandler::Save > Saved crash");
			
			if (send)
			{
				TrySendCrashReport();
			}
		}

		private void TrySendCrashReport()
		{
			_userLogs = PersistanceManager.Get<PersistanceUserLogs>();
			if (_userLogs == null)
			{
				Debug.Log("CrashHandler::TrySendCrashReport > Failed send crash!");
				return;
			}
			
			if (string.IsNullOrEmpty(_userLogs.crashLog))
			{
				Debug.Log("CrashHandler::TrySendCrashReport > Have no any crash to send!");
				return;
			}
			
			// The stored text becomes the message of a new Exception, sent together with the saved
			// log file path.
			LogReporter.Report(new Exception(_userLogs.crashLog), _userLogs.fileLog);

			// Clearing both fields and saving keeps the same crash from being reported again at
			// the next load.
			_userLogs.fileLog = string.Empty;
			_userLogs.crashLog = string.Empty;
			PersistanceManager.Save(_userLogs);
		}
	}
}
