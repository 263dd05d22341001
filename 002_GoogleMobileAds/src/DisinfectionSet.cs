/*
 * Groups a plane object with the disinfection points that belong to it.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
public class DisinfectionSet : MonoBehaviour
{
	public GameObject plane;
	public DisinfectionPoint[] points;
}
