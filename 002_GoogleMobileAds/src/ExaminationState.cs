/*
 * Examination progress states, where undef 0 marks a state not yet set.
 */
using UnityEngine;

//--------------------------------------------------------------------------------

public enum ExaminationState {
	undef = 0,
	free,
	atTarget,
	zoomIn,
	zoomOut,
	done,
}
