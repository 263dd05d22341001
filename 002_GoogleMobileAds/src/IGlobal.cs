/*
 * Base for components that Game registers by their serialized id and saves and loads as string
 * data; the default save hooks do nothing.
 */
using UnityEngine;

public abstract class IGlobal : MonoBehaviour
{
	[SerializeField] protected GlobalID __id = GlobalID.undef;

	public GlobalID id
	{
		get { return __id; }
	}
	public abstract void Init();

	public virtual void SetSaveData(string _data, int _version)
	{
	
	}
	public virtual string GetSaveData()
	{
		return string.Empty;
	}
	public virtual void InitSaveGame()
	{
	
	}
}
