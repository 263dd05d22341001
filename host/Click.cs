using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The click a scene wires to a button (the engine's persistent listener): the method of a
	/// component called by name, with its argument if it takes one (an empty argument: none, as the
	/// engine keeps strings). A copy made by Instantiate calls
	/// the copy of its target.
	/// </summary>
	public class Click : MonoBehaviour
	{
		public Component target;
		public string method;
		public string argument;

		public void Invoke()
		{
			foreach(MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				ParameterInfo[] parameters = m.GetParameters();
				bool none = string.IsNullOrEmpty(argument);
				if(m.Name != method || parameters.Length != (none ? 0 : 1)){
					continue;
				}
				m.Invoke(target, none ? null : new object[]{ Convert.ChangeType(argument, parameters[0].ParameterType) });
				return;
			}
			throw new MissingMethodException(target.GetType().Name, method);
		}
	}
}
