/*
 * Tags a child object with the symptom AnimalData toggles it for.
 */
using UnityEngine;

public class AnimalExtension : MonoBehaviour
{
	[SerializeField]
	protected Symptom __type;

	public Symptom type { get { return __type; } }
}
