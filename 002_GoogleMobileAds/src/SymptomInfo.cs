/*
 * Inspector record of a symptom and the range of phases it shows in.
 */
using System;
using UnityEngine;

[Serializable]
public class SymptomInfo
{
	[SerializeField]
	protected string __editorID;
	[SerializeField]
	protected Symptom __symptom;
	[SerializeField]
	protected int __phaseFirst = -1;
	[SerializeField]
	protected int __phaseLast = -1;

	public Symptom symptom { get { return __symptom; } }

	public bool IsActive(int _phase)
	{
		// A negative bound is open: with first 2 and last -1, phase 1 is inactive and phase 5 is
		// active.
		return ((__phaseFirst < 0 || __phaseFirst <= _phase) && (__phaseLast < 0 || __phaseLast >= _phase));
	}
}
