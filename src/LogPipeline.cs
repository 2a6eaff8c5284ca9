/*
 * Static log sink: after Startup, each Log call is written to a file, kept as LogItems for an
 * on-screen console, or both, as the LogTarget flags say. Startup must come before Log, and
 * Terminate closes the file, drops the list and clears the flags. If the file cannot be opened,
 * the File flag is removed, so Log does not use a writer that was never created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class LogPipeline
{
	[Flags]
	public enum LogTarget
	{
		None = 0,
		Console = 1 << 0,
		File = 1 << 1,
		All = Console | File
	}

	public static bool IsFileMode { get { return (_target & LogTarget.File) > 0; } }

	public static bool IsConsoleMode { get { return (_target & LogTarget.Console) > 0; } }

	public class LogItem
	{
		public string logTitle;
		public string logString;
		public string stackTrace;
		public LogType type;
		
		public bool isExpand;

		public LogItem(string logString, string stackTrace, LogType type)
		{
			// Titles are cut to the first 100 characters; a 250-character message keeps its full
			// text in logString and gets a 100-character title.
			if (logString.Length > 100)
			{
				logTitle = logString.Substring(0, 100);
			}
			else
			{
				logTitle = logString;
			}
			this.logString = logString;
			this.stackTrace = stackTrace;
			this.type = type;
			this.isExpand = false;
		}
	}

	public const string FileFolder = "/log_pipeline";

	public static List<LogItem> logs;

	static StreamWriter fileWrite;
	static StringBuilder consoleWrite;

	private static LogTarget _target;

	public static void Startup(LogTarget target)
	{
		_target = target;
		
		if (IsConsoleMode)
		{
			logs = new List<LogItem>();
		} 
		
		if (IsFileMode)
		{
			string path = GenerateFilePath();
			try
			{
				fileWrite = new StreamWriter(path);
			}
			catch
			{
				_target &= (~LogTarget.File);
			}
		}
	}

	public static void Terminate()
	{
		if (IsFileMode)
		{
			if (fileWrite != null)
			{
				fileWrite.Close();
				fileWrite = null;
			}
		}

		if (IsConsoleMode)
		{
			logs = null;
		}

		_target = LogTarget.None;
	}

	/// <summary>
	/// Before Startup the target is None, so the call does nothing; each file line is flushed at
	/// once.
	/// </summary>
	public static void Log(string logString, string stackTrace, LogType type)
	{
		if (IsFileMode)
		{
			fileWrite.WriteLine(LogFormat(logString, stackTrace, type));
			fileWrite.Flush();
		}

		if (IsConsoleMode)
		{
			logs.Add(new LogItem(logString, stackTrace, type));
		}
	}

	public static string LogFormat(string logString, string stackTrace, LogType type)
	{
		if (type == LogType.Exception)
		{
			return string.Format("[{0}]{1}\n{2}", type, logString, stackTrace);
		}
		return string.Format("[{0}]{1}", type, logString);
	}

	public static string GenerateFileName()
	{
		DateTime now = DateTime.Now;
		// Month and day have no leading zeros and the time goes down to seconds, so two Startups
		// within one second get the same path and the second StreamWriter overwrites the first
		// file.
		return string.Format("dw_{0}.log", now.ToString("yyyy_M_d_HHmmss"));
	}

	public static string GenerateFilePath()
	{
		string folder = GenerateFolder();
		string fileName = GenerateFileName();
		return string.Format("{0}/{1}", folder, fileName);
	}

	public static string GenerateFolder()
	{
		string folder = Application.persistentDataPath + FileFolder;
		try
		{
			if (!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			return folder;
		}catch{
			D.error("[Log Pipeline]Create log folder error.");
		}
		return Application.persistentDataPath;
	}
}
