// Stands in for UnityEngine.Renderer (and the skinned mesh renderer), Projector: what would draw, holding its materials.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
		}
		[NonSerialized] bool ownMaterial;

		/// The renderer's own copy of its first material (made on first use, as the engine does).
		public Material material
		{
			get
			{
				if (!ownMaterial && sharedMaterial != null)
					sharedMaterial = new Material(sharedMaterial);
				ownMaterial = true;
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				ownMaterial = true;
			}
		}
		public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class SkinnedMeshRenderer : Renderer { }

	public sealed class Projector : Behaviour
	{
		public Material material;
	}
}
