/*
 * Groups scene objects tied to one animal type and class so that, among several groups, the best
 * fit for an animal is picked and shown alone. GetBestIndex chooses the group, ActivateBest
 * switches it on and the others off, and the instance helpers look up objects or components within
 * one group.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CompabilityObjects 
{
	[SerializeField] protected string __editorID;
	[SerializeField] protected AnimalType type;
	[SerializeField] protected AnimalClass __AnimalClass;
	[SerializeField] protected GameObject[] __objects;
	//------------------------------------------------------------------------------------
	public string editorID{get{return __editorID;}}
	//------------------------------------------------------------------------------------
	public int numObjects{get{return __objects.Length;}}
	//------------------------------------------------------------------------------------
	public static int GetBestIndex(AnimalType _type, AnimalClass _class, CompabilityObjects[] _compabilityObjects)
	{
		int index = -1;

		// Null or empty input yields -1; the error is skipped for none and undef types.
		if(_compabilityObjects == null || _compabilityObjects.Length < 1)
		{
			if(_type != AnimalType.none && _type != AnimalType.undef)
			{
				Debug.LogError("CompabilityObjects.GetBest - compabilitySets empty: " + _type.ToString() + " " + _class.ToString());
			}
			return index;
		}
		
		// An undef type skips the search and falls through to the index-0 fallback.
		if(_type != AnimalType.undef)
		{
			// A class match is kept but scanning goes on, so a later class match replaces it and a
			// type match ends the search; an all/all wildcard counts only while nothing matched
			// yet. Groups [all/all, same class, same type] give 0, then 1, then 2 and stop.
			for(int i=0; i<_compabilityObjects.Length; i++)
			{
				// A match on class alone is enough, even when the type differs; a match on the type
				// is the best one.
				if(_compabilityObjects[i].type == _type || _compabilityObjects[i].__AnimalClass == _class)
				{
					index = i;
					if(_compabilityObjects[i].type == _type)
						break;
				}
				else if(index < 0 && _compabilityObjects[i].type == AnimalType.all && _compabilityObjects[i].__AnimalClass == AnimalClass.all)
				{
					index = i;
				}
			}
		}
		//----------
		if(index < 0) 
		{
			if(_class != AnimalClass.none)
			{
				Debug.LogWarning("CompabilityObjects.GetBest - CompabilityObjects not found for family: " + _class.ToString());
			}
			// A non-empty array therefore never yields -1.
			index = 0;
		}
		//----------
		return index;
	}
	//------------------------------------------------------------------------------------
	public GameObject GetObject(int _index)
	{
		return __objects[_index];
	}
	//------------------------------------------------------------------------------------
	public T FindComponentInObjects<T>()
	{
		// Checks root objects only, not children, returning the first component found or default.
		for(int i=0; i<__objects.Length; i++)
		{
			T component = __objects[i].GetComponent<T>();
			if(!EqualityComparer<T>.Default.Equals(component, default(T)))
			{
				return component;
			}
		}

		return default(T);
	}
	//------------------------------------------------------------------------------------
	public List<T> FindComponentsInObjects<T>()
	{
		List<T> list = new List<T>();

		for(int i=0; i<__objects.Length; i++)
		{
			// Passing true includes components on inactive children.
			T[] components = __objects[i].GetComponentsInChildren<T>(true);

			for(int j=0; j<components.Length; j++)
			{
				list.Add(components[j]);
			}
		}
		
		return list;
	}
	//------------------------------------------------------------------------------------
	public GameObject FindObject(string _name)
	{
		// Exact, case-sensitive match on root object names; null or empty names return null.
		if(string.IsNullOrEmpty(_name))return null;

		for(int i=0; i<__objects.Length; i++)
		{
			if(_name.Equals(__objects[i].name))
			{
				return __objects[i];
			}
		}

		return null;
	}
	//------------------------------------------------------------------------------------
	public virtual void SetActive(bool _active)
	{
		for(int i=0; i<__objects.Length; i++)
		{
			__objects[i].SetActive(_active);
		}
	}
	//------------------------------------------------------------------------------------
	public static int ActivateBest(AnimalType _type, AnimalClass _class, CompabilityObjects[] _compabilityObjects)
	{
		int index = GetBestIndex(_type, _class, _compabilityObjects);

		// -1 comes from GetBestIndex only for a null or empty array, so nothing is toggled then.
		if(index >= 0)
		{
			for(int i=0; i<_compabilityObjects.Length; i++)
			{
				_compabilityObjects[i].SetActive(i == index);
			}
		}
		else if(_type != AnimalType.none && _type != AnimalType.undef)
		{
			Debug.LogError("CompabilityObjects.ActivateBest - compabilitySets empty: " + _type.ToString() + " " + _class.ToString());
		}

		return index;
	}
}
