// Stands in for UnityEngine.Coroutine: a running IEnumerator resumed by the frame loop by what it yields.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object wait;
		int waitFrame;
		float waitStart;
		internal bool done;

		internal Coroutine(MonoBehaviour _owner, IEnumerator _routine)
		{
			owner = _owner;
			root = _routine;
			stack.Push(_routine);
		}

		internal void Stop()
		{
			done = true;
			EngineHost.routines.Remove(this);
		}

		/// Whether what it waits for has come; _endOfFrame: the frame's end, where WaitForEndOfFrame resumes.
		internal bool Ready(bool _endOfFrame)
		{
			if (wait is WaitForEndOfFrame)
				return _endOfFrame;
			if (_endOfFrame || Time.frameCount <= waitFrame)
				return false;
			if (wait is WaitForSeconds)
				return Time.time - waitStart >= ((WaitForSeconds)wait).seconds;
			if (wait is Coroutine)
				return ((Coroutine)wait).done;
			if (wait is AsyncOperation)
				return ((AsyncOperation)wait).isDone;
			return true;
		}

		/// Runs the routine up to its next yield.
		internal void Advance()
		{
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					EngineHost.Report(e);
					more = false;
					stack.Clear();
				}
				if (!more)
				{
					if (stack.Count > 0)
						stack.Pop();
					if (stack.Count == 0)
					{
						Stop();
						// who waits for this one goes on at once
						foreach (Coroutine c in EngineHost.routines.ToArray())
							if (c.wait == this)
								c.Advance();
					}
					continue;
				}
				if (top.Current is IEnumerator)
				{
					stack.Push((IEnumerator)top.Current);
					continue;
				}
				wait = top.Current;
				waitFrame = Time.frameCount;
				waitStart = Time.time;
				if (wait is Coroutine && ((Coroutine)wait).done)
					continue;
				return;
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float _seconds) { seconds = _seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
