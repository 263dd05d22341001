/*
 * A reference-counted pool of material copies, one for each pair of style and main texture, built
 * from the standard materials set on the single manager. Every GetMaterial call must be matched by
 * one Release of the returned material. The last Release destroys the copy and removes its entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;




[Serializable]
public class StandardDecoMaterial
{
	public DecoMaterialStyle style;
	public Material material;

}


[Serializable]
public class DecoMaterialInstance
{
	public int count;
	public StandardDecoMaterial standardMaterial;
	public Material material;
	public Texture texMain;

	public DecoMaterialInstance(StandardDecoMaterial _mat, Texture _texMain)
	{
		standardMaterial = _mat;
		texMain = _texMain;

		// Copies the standard material, so setting the texture leaves the shared asset unchanged.
		material = new Material(_mat.material);
		material.SetTexture("_MainTex", _texMain);

		// The caller that creates the instance counts as its first user.
		count = 1;
	}


	public bool Release()
	{
		// Returns false once no user holds it.
		return (--count) > 0;
	}
}


public class DecoMaterialManager : MonoBehaviour
{
	public StandardDecoMaterial[] standardMaterials;

	private static List<DecoMaterialInstance> materialInstances;
	private static DecoMaterialManager instance;

	public void Awake()
	{
		// The first manager to wake owns the static list, and later ones leave it alone;
		// GetMaterial and Release need this to have run.
		if (instance == null)
		{
			instance = this;
			materialInstances = new List<DecoMaterialInstance>();
		}
	}


	public static Material GetMaterial(DecoMaterialStyle _style, Texture _texMain)
	{
		for (int i = 0; i < materialInstances.Count; i++)
		{
			// For example, two containers asking for the same style and texture get one material
			// with count 2, and it is destroyed after both release it.
			if (materialInstances[i].standardMaterial.style == _style && materialInstances[i].texMain == _texMain)
			{
				materialInstances[i].count++;
				return materialInstances[i].material;
			}
		}

		// When no shared copy exists yet, the first standard material with that style is cloned.
		for (int i = 0; i < instance.standardMaterials.Length; i++)
		{
			if (instance.standardMaterials[i].style == _style)
			{
				DecoMaterialInstance inst = new DecoMaterialInstance(instance.standardMaterials[i], _texMain);
				materialInstances.Add(inst);
				return inst.material;
			}
		}

		Debug.LogError("DecoMaterialManager.GetMaterial - standard material not found for " + _style.ToString());
		return null;
	}



	public static void Release(Material _mat)
	{
		for (int i = 0; i < materialInstances.Count; i++)
		{
			if (materialInstances[i].material == _mat)
			{
				// The last user gone, the created material is destroyed and its entry dropped.
				if (!materialInstances[i].Release())
				{
					Destroy(materialInstances[i].material);
					materialInstances.RemoveAt(i);
				}
				// Asks Unity to unload unreferenced assets after every release, even when the
				// count stays above zero.
				Resources.UnloadUnusedAssets();
				return;
			}
		}
	}

}
