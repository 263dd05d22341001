/*
 * A pool of disease materials shared by reference count, keyed by the DiseaseMaterial entry
 * together with its main and bump textures. A new copy starts from the high or low quality base
 * material, chosen by Game.quality at that moment. GetMaterial relies on the static list created
 * in the first manager's Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class DiseaseMaterial
{
	public Symptom symptom;
	public Material matLQ;
	public Material matHQ;
}


[Serializable]
public class DiseaseMaterialInstance
{
	public int count;
	public Material material;
	public DiseaseMaterial diseaseMaterial;
	public Texture texMain;
	public Texture bumpMain;

	public DiseaseMaterialInstance(DiseaseMaterial _mat, Texture _texMain, Texture _bumpMain, bool _hq)
	{
		diseaseMaterial = _mat;
		texMain = _texMain;
		bumpMain = _bumpMain;
		// Quality is read only when a copy is built; a cached copy is returned as it was built.
		material = new Material(_hq ? _mat.matHQ : _mat.matLQ);

		material.SetTexture("_MainTex", _texMain);
		material.SetTexture("_BumpMap", _bumpMain);


		count = 1;
	}


	public bool Release()
	{
		return (--count) > 0;
	}
}


public class DiseaseMaterialManager : MonoBehaviour
{

	private static List<DiseaseMaterialInstance> materialInstances;
	private static DiseaseMaterialManager instance;

	public void Awake()
	{
		if (instance == null)
		{
			instance = this;
			materialInstances = new List<DiseaseMaterialInstance>();
		}
	}


	public static Material GetMaterial(DiseaseMaterial _mat, Texture _texMain, Texture _bumpMain)
	{
		for (int i = 0; i < materialInstances.Count; i++)
		{
			// All three must match by reference; otherwise a new copy with count 1 is added to the
			// list.
			if (materialInstances[i].diseaseMaterial == _mat && materialInstances[i].texMain == _texMain && materialInstances[i].bumpMain == _bumpMain)
			{
				materialInstances[i].count++;
				return materialInstances[i].material;
			}
		}

		DiseaseMaterialInstance newInstance = new DiseaseMaterialInstance(_mat, _texMain, _bumpMain, Game.quality == QualityLevel.high);
		materialInstances.Add(newInstance);
		return newInstance.material;
	}



	public static void Release(Material _mat)
	{
		for (int i = 0; i < materialInstances.Count; i++)
		{
			if (materialInstances[i].material == _mat)
			{
				// Lowers the count of the matching copy by one; a material that is not in the list
				// is ignored.
				materialInstances[i].Release();
				Resources.UnloadUnusedAssets();
				return;
			}
		}
	}

}
