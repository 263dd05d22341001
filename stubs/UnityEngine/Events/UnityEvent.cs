// Stands in for UnityEngine.Events.UnityEvent: persistent listeners (target and method name, as the inspector
// wires them; the host adds them with AddPersistentListener; Instantiate remaps their targets and object arguments).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] List<Object> targets = new List<Object>();
		[SerializeField] List<string> methods = new List<string>();
		[SerializeField] List<string> arguments = new List<string>();
		[SerializeField] List<Object> objectArguments = new List<Object>();

		/// Host call: calls _method on _target (with a string argument, if given) when the event is invoked.
		public void AddPersistentListener(Object _target, string _method, string _argument = null)
		{
			targets.Add(_target);
			methods.Add(_method);
			arguments.Add(_argument);
			objectArguments.Add(null);
		}
		/// Host call: calls _method on _target with an object argument (e.g. the button's own object) when invoked.
		public void AddPersistentListener(Object _target, string _method, Object _argument)
		{
			AddPersistentListener(_target, _method);
			objectArguments[objectArguments.Count - 1] = _argument;
		}

		protected void InvokePersistent(object[] _args)
		{
			for (int i = 0; i < targets.Count; i++)
			{
				if (targets[i] == null)
					continue;
				object[] args = objectArguments[i] != null ? new object[] { objectArguments[i] } : !string.IsNullOrEmpty(arguments[i]) ? new object[] { arguments[i] } : _args;
				System.Reflection.MethodInfo m = null;
				foreach (System.Reflection.MethodInfo mi in targets[i].GetType().GetMethods())
					if (mi.Name == methods[i] && mi.GetParameters().Length == args.Length)
						m = mi;
				if (m != null)
				{
					if (args.Length == 1 && m.GetParameters()[0].ParameterType.IsEnum && args[0] is string)
						args = new object[] { Enum.Parse(m.GetParameters()[0].ParameterType, (string)args[0]) };
					m.Invoke(targets[i], args.Length > 0 ? args : null);
				}
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void Invoke()
		{
			InvokePersistent(new object[0]);
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void Invoke(T0 _arg0)
		{
			InvokePersistent(new object[] { _arg0 });
		}
	}
}
