/*
 * Shows at most one status icon above an object, chosen by a fixed priority among the states that
 * are set, plus a separate icon for the current therapy. Awake turns the serialized list into
 * arrays indexed by enum value and hides every icon. Callers record states with SetValue and
 * refresh the display by passing true as its last argument; SetTherapy always refreshes.
 */
using UnityEngine;

[System.Serializable]
public class IndicatorInfo{
	public IndicatorType	type;
	public GameObject		indicator;
}

public class Indicator : MonoBehaviour 
{
	[SerializeField]
	protected IndicatorInfo[]	__indicators;
	/// <summary>
	/// Indexed by (int)IndicatorType; slots without a configured entry stay null.
	/// </summary>
	protected IndicatorInfo[]	indicators;

	protected bool[] 	indicatorStates;
	protected GameObject[] therapyIndicators;

	protected IndicatorType		mostImportant 	= IndicatorType.none;
	protected TherapyType 		activeTherapy  	= TherapyType.none;

	void Awake(){
		indicators = new IndicatorInfo[(int)IndicatorType.COUNT];

		for (int i = 0; i < __indicators.Length; i++) {
			// On duplicate types the first entry wins and the later one is only logged.
			if (indicators [(int)__indicators[i].type] == null) {
				indicators [(int)__indicators [i].type] = __indicators [i];
			} else {
				Debug.LogError ("Indicator.Awake - Indicator already set: " + __indicators [i].type.ToString ());
			}
			if (indicators [(int)__indicators [i].type].indicator != null) {
				indicators [(int)__indicators [i].type].indicator.SetActive (false);
			}
		}
		indicatorStates 			= new bool[(int)IndicatorType.COUNT];

		// Therapy icons are found among children, inactive ones included, and indexed by their
		// therapy type.
		TherapyIndicator[] _indicators = GetComponentsInChildren<TherapyIndicator> (true);
		therapyIndicators = new GameObject[(int)TherapyType.COUNT];

		for(int i=0; i<_indicators.Length; i++){
			if (therapyIndicators [(int)_indicators [i].therapy] == null) {
				therapyIndicators [(int)_indicators [i].therapy] = _indicators [i].gameObject;
			} else {
				Debug.LogError ("Indicator.Awake - TherapyIndicator already set: " + _indicators [i].therapy.ToString ());
			}
			if (therapyIndicators [(int)_indicators[i].therapy] != null) {
				therapyIndicators [(int)_indicators [i].therapy].SetActive (false);
			}
		}

		SetTherapy (TherapyType.none);
	}

	public void SetTherapy(TherapyType _type){
		if (activeTherapy == _type) {
			return;
		}
		if (therapyIndicators [(int)activeTherapy] != null) {
			therapyIndicators [(int)activeTherapy].SetActive (false);
		}

		activeTherapy = _type;

		// A therapy without an icon is recorded as undef, and the undef icon is shown instead.
		activeTherapy = therapyIndicators [(int)_type] != null ? _type : TherapyType.undef;
		therapyIndicators [(int)activeTherapy].SetActive (true);

		// None, wait and undef do not count as an active therapy need.
		SetValue (IndicatorType.therapy, _type != TherapyType.none && _type != TherapyType.wait && _type != TherapyType.undef, true);
	}

	/// <summary>
	/// Without _updateAll only the stored state changes; shown icons stay as they are until a later
	/// refreshing call.
	/// </summary>
	public void SetValue(IndicatorType _type, bool _active, bool _updateAll = false){
		indicatorStates [(int)_type] = _active;

		if (_updateAll == true) {
			mostImportant = GetMostImportant ();

			for (int i = 0; i < indicators.Length; i++) {
				if (indicators [i] == null || indicators [i].indicator == null) {
					continue;
				}

				indicators [i].indicator.SetActive (indicators [i].type == mostImportant);
			}
		}
	}

	/// <summary>
	/// Priority order: therapy, privateHelper, thirst, hunger, dirty; with none set the result is
	/// none.
	/// </summary>
	public IndicatorType GetMostImportant(){
		if (indicatorStates [(int)IndicatorType.therapy] == true) {
			return IndicatorType.therapy;
		} else if (indicatorStates [(int)IndicatorType.privateHelper] == true) {
			return IndicatorType.privateHelper;
		} else if (indicatorStates [(int)IndicatorType.thirst] == true) {
			return IndicatorType.thirst;
		} else if (indicatorStates [(int)IndicatorType.hunger] == true) {
			return IndicatorType.hunger;
		} else if (indicatorStates [(int)IndicatorType.dirty] == true) {
			return IndicatorType.dirty;
		}

		return IndicatorType.none;
	}

	/// <summary>
	/// Only types with a configured object get their state cleared.
	/// </summary>
	public void Clear(){
		for (int i = 0; i < indicators.Length; i++) {
			if (indicators [i] == null || indicators [i].indicator == null) {
				continue;
			}

			indicatorStates [i] = false;
			indicators [i].indicator.SetActive (false);
		}

		mostImportant 				= IndicatorType.none;
	}
}
