/*
 * Exposes the SpecialObjectType chosen in the inspector through a read-only property.
 */
using UnityEngine;

public class SpecialObject : MonoBehaviour
{
	[SerializeField]
	protected SpecialObjectType __type;



	public SpecialObjectType type { get { return __type; } }
}
