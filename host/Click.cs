using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The click a scene wires to a button (the engine's persistent listener): the method of a
	/// component called by name, with its argument if it takes one. A copy made by Instantiate calls
	/// the copy of its target (and of an object argument).
	/// </summary>
	public class Click : MonoBehaviour
	{
		public Component target;
		public string method;
		public string argument;
		public UnityEngine.Object objectArgument;

		public void Invoke()
		{
			foreach(MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				ParameterInfo[] parameters = m.GetParameters();
				bool hasArgument = !string.IsNullOrEmpty(argument) || objectArgument != null;
				if(m.Name != method || parameters.Length != (hasArgument ? 1 : 0)){
					continue;
				}
				m.Invoke(target, !hasArgument ? null : new object[]{ objectArgument != null ? objectArgument : Convert.ChangeType(argument, parameters[0].ParameterType) });
				return;
			}
			throw new MissingMethodException(target.GetType().Name, method);
		}
	}
}
