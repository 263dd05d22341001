// Stands in for UnityEngine.ScriptableObject: a script data object that lives outside scenes.
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T o = (T)System.Activator.CreateInstance(typeof(T), true);
			Cloner.FillSerialized(o);
			return o;
		}
	}
}
