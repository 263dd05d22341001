/*
 * Tags a clipboard step with its therapy for Clipboard.OnStep.
 */
using UnityEngine;

public class ClipboardTherapyStep : MonoBehaviour 
{
	[HideInInspector] public TherapyID therapy;
}
