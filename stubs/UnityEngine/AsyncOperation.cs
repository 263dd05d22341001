// Stands in for UnityEngine.AsyncOperation: a load that completes over frames.
using System;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation = true;

		internal static AsyncOperation Done()
		{
			AsyncOperation op = new AsyncOperation();
			op.Finish();
			return op;
		}

		internal void Finish()
		{
			progress = 1f;
			isDone = true;
		}
	}
}
