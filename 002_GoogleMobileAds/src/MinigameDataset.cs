/*
 * A configuration record linking an animal family and a symptom to an animator state and a docking
 * position, with read-only properties over the serialized fields.
 */
using System;
using UnityEngine;

//----------------------------------------------------------------------------
[Serializable]
public class MinigameDataset
{
	[SerializeField]
	protected string _editorID;
	[SerializeField]
	protected AnimalClass __animalFamily;
	public AnimalClass animalFamily { get { return __animalFamily; } }
	[SerializeField]
	protected Symptom __symptom;
	public Symptom symptom { get { return __symptom; } }

	[SerializeField]
	protected int __animatorState = 0;
	public int animatorState { get { return __animatorState; } }
	[SerializeField]
	protected AnimalObjectPosition __dockingPosition = AnimalObjectPosition.undef;
	public AnimalObjectPosition dockingPosition { get { return __dockingPosition; } }

	//----------------------------------------------------------------------------
	public static MinigameDataset FindDataset(MinigameDataset[] _dataSets, AnimalData _animal)
	{
		// Symptoms are checked in the animal's own order, so the first symptom that has a match
		// wins. For that symptom, the first dataset in array order whose family matches or is
		// AnimalClass.all is returned, and null is returned if nothing matches.
		for (int i = 0; i < _animal.curSymptoms.Count; ++i)
		{
			for (int j = 0; j < _dataSets.Length; ++j)
			{
				if (_dataSets[j].symptom != _animal.curSymptoms[i]) continue;
				if (_dataSets[j].animalFamily != _animal.family && _dataSets[j].animalFamily != AnimalClass.all)
					continue;
				// we found one
				return _dataSets[j];
			}
		}
		return null;
	}

}
