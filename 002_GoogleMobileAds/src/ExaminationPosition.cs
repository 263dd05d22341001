/*
 * Inspector record linking an animal object position to a success prefab and an item type, exposed
 * through read-only properties.
 */
using System;
using UnityEngine;

[Serializable]
public class ExaminationPosition
{
	[SerializeField]
	protected AnimalObjectPosition __position;
	[SerializeField]
	protected GameObject __examinationSuccessPrefab;
	[SerializeField]
	protected ItemType __item;

	public AnimalObjectPosition position { get { return __position; } }
	public GameObject examinationSuccessPrefab { get { return __examinationSuccessPrefab; } }
	public ItemType item { get { return __item; } }
}
