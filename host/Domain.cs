using System;
using System.Reflection;

namespace Host
{
	/// <summary>
	/// What the engine does when it loads the scripts anew (a fresh start of the app): every static
	/// field of the game's scripts back to its initial value.
	/// </summary>
	public static class Domain
	{
		public static void Reload()
		{
			foreach(Type type in typeof(Game).Assembly.GetTypes())
			{
				if(type.IsGenericTypeDefinition || type.IsEnum || type.IsInterface){
					continue;
				}
				foreach(FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(!field.IsLiteral && !field.IsInitOnly){
						field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
					}
				}
				if(type.TypeInitializer != null){
					type.TypeInitializer.Invoke(null, null);
				}
			}
		}
	}
}
