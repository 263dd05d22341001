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
		public static void LogFormat(string _format, params object[] _args) { Write("Log", string.Format(_format, _args)); }
		public static void LogWarning(object _message) { Write("Warning", _message); }
		public static void LogWarning(object _message, Object _context) { Write("Warning", _message); }
		public static void LogError(object _message) { Write("Error", _message); }
		public static void LogError(object _message, Object _context) { Write("Error", _message); }
		public static void LogErrorFormat(string _format, params object[] _args) { Write("Error", string.Format(_format, _args)); }
		public static void LogException(Exception _e) { Write("Exception", _e); }
		public static void Assert(bool _condition) { if (!_condition) Write("Assert", "Assertion failed"); }
		public static void Assert(bool _condition, object _message) { if (!_condition) Write("Assert", _message); }
		public static void DrawLine(Vector3 _from, Vector3 _to) { }
		public static void DrawLine(Vector3 _from, Vector3 _to, Color _color) { }
		public static void DrawLine(Vector3 _from, Vector3 _to, Color _color, float _duration) { }
		public static void DrawRay(Vector3 _from, Vector3 _dir) { }
		public static void DrawRay(Vector3 _from, Vector3 _dir, Color _color) { }
		public static void DrawRay(Vector3 _from, Vector3 _dir, Color _color, float _duration) { }
	}
}
