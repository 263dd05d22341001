// Stands in for UnityEngine.Debug: log lines written to the console and kept for the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		/// Every line logged since the last EngineHost.Reset ("Log: ", "Warning: ", "Error: " in front).
		public static readonly List<string> lines = new List<string>();
		/// Whether lines are written to the console too.
		public static bool echo = true;

		static Debug() { EngineHost.onReset += () => lines.Clear(); }

		static void Write(string _kind, object _message)
		{
			string line = _kind + ": " + (_message == null ? "Null" : _message.ToString());
			lines.Add(line);
			if (echo)
				Console.WriteLine(line);
		}

		public static void Log(object _message) { Write("Log", _message); }
		public static void Log(object _message, Object _context) { Write("Log", _message); }
		public static void LogWarning(object _message) { Write("Warning", _message); }
		public static void LogWarning(object _message, Object _context) { Write("Warning", _message); }
		public static void LogError(object _message) { Write("Error", _message); }
		public static void LogError(object _message, Object _context) { Write("Error", _message); }
		public static void LogException(Exception _e) { Write("Exception", _e); }
	}
}
