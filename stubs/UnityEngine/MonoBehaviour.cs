// Stands in for UnityEngine.MonoBehaviour: script messages found by name, coroutines and Invoke.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		/// Sends the message _name (private ones included) if the script declares it.
		internal void Send(string _name, params object[] _args) { EngineHost.Send(this, _name, _args); }

		internal override void Activate()
		{
			if (!awoken)
			{
				awoken = true;
				Send("Awake");
				if (destroyed || go == null || !go.activeInHierarchy)
					return;
			}
			base.Activate();
		}
		internal override void Enable()
		{
			base.Enable();
			Send("OnEnable");
		}
		internal override void Disable()
		{
			base.Disable();
			Send("OnDisable");
		}
		internal override void Deactivate()
		{
			base.Deactivate();
			StopAllCoroutines();
		}
		internal override void Destroyed()
		{
			StopAllCoroutines();
			CancelInvoke();
			if (awoken)
				Send("OnDestroy");
		}

		#region Coroutines
		public Coroutine StartCoroutine(IEnumerator _routine)
		{
			if (go == null || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, _routine);
			EngineHost.routines.Add(c);
			c.Advance();
			return c;
		}
		public void StopCoroutine(Coroutine _routine)
		{
			if (_routine != null)
				_routine.Stop();
		}
		public void StopCoroutine(IEnumerator _routine)
		{
			foreach (Coroutine c in EngineHost.routines.ToArray())
				if (c.owner == this && c.root == _routine)
					c.Stop();
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in EngineHost.routines.ToArray())
				if (c.owner == this)
					c.Stop();
		}
		#endregion

		#region Invoke
		public void Invoke(string _methodName, float _time)
		{
			EngineHost.invokes.Add(new EngineHost.Invocation(this, _methodName, Time.time + _time));
		}
		public void CancelInvoke() { EngineHost.invokes.RemoveAll(i => i.owner == this); }
		#endregion
	}
}
