/*
 * Marks an object with the TherapyType chosen in the inspector; it has no behaviour of its own.
 */
using UnityEngine;

public class TherapyIndicator : MonoBehaviour
{
	public TherapyType therapy;
}
