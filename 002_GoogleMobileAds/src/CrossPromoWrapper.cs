using UnityEngine;

/// <summary>
/// Sets the cross promotion up; in parental mode its button is labelled for parents.
/// </summary>
public class CrossPromoWrapper : MonoBehaviour
{
	[SerializeField] protected bool __parentalMode = false;

	public static bool parentalMode { get; protected set; }

	public void Init(CrossPromo.CrossPromo _crossPromo)
	{
		parentalMode = __parentalMode;
		_crossPromo.Init(parentalMode);
	}
}
