using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Host
{
	/// <summary>
	/// What the engine does when it loads the scripts anew (a fresh start of the app): every static
	/// field of the game's scripts back to its initial value, its static initialisers run again.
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
					// Reflection runs a type initialiser only once; a call from emitted code runs it again.
					DynamicMethod rerun = new DynamicMethod("Reload", null, Type.EmptyTypes, type.Module, true);
					ILGenerator il = rerun.GetILGenerator();
					il.Emit(OpCodes.Call, type.TypeInitializer);
					il.Emit(OpCodes.Ret);
					((Action)rerun.CreateDelegate(typeof(Action)))();
				}
			}
		}
	}
}
