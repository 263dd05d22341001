/*
 * Shows the patient sheet for the selected animal: name, age, gender, weight, species, diagnosis,
 * a row of therapy steps and a status report. Show takes the animal from Game.currentAnimal and
 * fills everything through UpdateValues, which Update repeats about once per second while the box
 * helper is active. Each therapy step is a clone of one of two prefabs carrying a
 * ClipboardTherapyStep; OnStep, given a step, notifies any active minigame and teleports to a room
 * for that therapy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Clipboard : UIGroup 
{
	public static Clipboard instance {get; protected set;}
	[SerializeField] protected Image icon;
	[SerializeField] protected Text txtType;
	[SerializeField] protected Text txtName;
	[SerializeField] protected Text txtAge;
	[SerializeField] protected Text txtGender;
	[SerializeField] protected Text txtWeightHigh;
	[SerializeField] protected Text txtWeightOk;
	[SerializeField] protected Text txtWeightLow;
	[SerializeField] protected Text txtDiagnosis;
	[SerializeField] protected GameObject therapyStepPrefab;
	[SerializeField] protected GameObject therapyStepUnavailable;
	[SerializeField] protected AnimalStatusList statusList;
	[SerializeField] protected DisplayCosts costsHelper;
	[SerializeField] protected GameObject objHelperActive;
	[SerializeField] protected GameObject objHint;

	/// <summary>
	/// Step objects from the last UpdateValues; they are destroyed and replaced on every refresh.
	/// </summary>
	private List<ClipboardTherapyStep> steps = new List<ClipboardTherapyStep>();
	private AnimalData currentAnimal;
	private float updateCounter = 0.0f;
	//------------------------------------------------------------------------------------
	private void Awake()
	{
		instance = this;
	}
	//------------------------------------------------------------------------------------
	private void Start()
	{
		// The prefabs stay in the layout as hidden templates; AddStep switches each clone on.
		if(therapyStepPrefab != null)	therapyStepPrefab.SetActive(false);
		if(therapyStepUnavailable != null)	therapyStepUnavailable.SetActive(false);
	}
	//------------------------------------------------------------------------------------
	protected void Update()
	{
		if(uiActive && currentAnimal != null)
		{
			bool helperActive = Helpers.IsHelperActive(HelperType.box);
			// The helper cost shows only while no helper runs and the animal has a box; the active
			// marker shows only for the animal the helper works on.
			costsHelper.gameObject.SetActive(!helperActive && currentAnimal.box != null);
			objHelperActive.SetActive(helperActive && currentAnimal.id == Helpers.helperAnimalID);

			costsHelper.SetCosts(Balancing.diamondsHelperAnimal, FlyingObjectType.diamond);

			if(helperActive)
			{
				updateCounter += Time.deltaTime;
				// Once more than a second has accumulated the values refresh and the counter
				// restarts at 0, dropping any excess.
				if(updateCounter > 1.0f)
				{
					UpdateValues();
					updateCounter = 0.0f;
				}
			}
		}

		base.Update();
	}
	//------------------------------------------------------------------------------------
	public override void Reset()
	{
		base.Reset();
	}
	//------------------------------------------------------------------------------------
	public override void Show(bool _show, UIStateID _newState, UIStateID _lastState, bool _instant)
	{
		if(_show)
		{
			currentAnimal = Game.currentAnimal;
			// With no animal the panel still opens, but its fields keep what the previous animal
			// left.
			if(currentAnimal == null)
			{
				Debug.LogError("Show clipboard: no animal selected!");
				base.Show(_show, _newState, _lastState, _instant);
				return;
			}
			
			UpdateValues();
			objHint.SetActive(false);
		}

		base.Show(_show, _newState, _lastState, _instant);
	}
	//------------------------------------------------------------------------------------
	private void UpdateValues()
	{
		if(currentAnimal == null)
		{
			return;
		}
		
		icon.sprite = currentAnimal.icon;
		
		txtName.text = LocaManager.GetString("CLIPBOARD_TITLE").Replace("%NAME%", currentAnimal.animalName);

		// Age is stored in months: 1 gets the singular text, other values under 24 the plural, and
		// from 24 on whole years are shown, e.g. 40 months as 3 years.
		if(currentAnimal.age == 1)
		{
			txtAge.text = LocaManager.GetString("AGE_MONTH").Replace("%VALUE%", currentAnimal.age.ToString());
		}
		else if(currentAnimal.age < 24)
		{
			txtAge.text = LocaManager.GetString("AGE_MONTHS").Replace("%VALUE%", currentAnimal.age.ToString());
		}
		else
		{
			txtAge.text = LocaManager.GetString("AGE_YEARS").Replace("%VALUE%", Mathf.RoundToInt((float)currentAnimal.age / 12.0f).ToString());
		}

		txtGender.text = LocaManager.GetString(currentAnimal.female ? "FEMALE" : "MALE");

		bool isOverweight = currentAnimal.curSymptoms.Contains(Symptom.overweight);
		bool isUnderweight = currentAnimal.curSymptoms.Contains(Symptom.underweight);
		txtWeightLow.gameObject.SetActive(isUnderweight);
		txtWeightOk.gameObject.SetActive(!isOverweight && !isUnderweight);
		txtWeightHigh.gameObject.SetActive(isOverweight);

		txtType.text = LocaManager.GetString(AnimalFactory.animalInfos[(int)currentAnimal.type].locaID);
		txtDiagnosis.text = Diseases.GetDiagnosisString(currentAnimal.disease, currentAnimal.diseasePhase);

		// Old steps are destroyed back to front before the list is replaced, so the row is rebuilt
		// from scratch.
		for(int i=steps.Count-1; i >= 0; i--)
		{
			Destroy(steps[i].gameObject);
		}
		steps = new List<ClipboardTherapyStep>();
		DiseaseInfo diseaseInfo = Diseases.diseases[(int)currentAnimal.disease];

		// Index i counts every therapy of the disease, skipped ones included, and a step is
		// checked when the phase has passed its position: phase 2 checks positions 0 and 1.
		for(int i=0; i<Diseases.diseases[(int)currentAnimal.disease].therapies.Length; i++)
		{
			TherapyID therapyID = Diseases.diseases[(int)currentAnimal.disease].therapies[i];
			Therapy therapy = Diseases.therapies[(int)therapyID];
			
			// A missing therapy is expected only for discharge; any other gap is logged, and
			// either way no step is added.
			if(therapy == null)
			{
				if(therapyID != TherapyID.discharge)
				{
					Debug.LogWarning("ClipBoard.UpdateValues: disease has empty step: " + diseaseInfo.id.ToString());
				}
				continue;
			}
			
			// Undefined, examination and wait therapies get no icon; of the discharge kind only
			// the report step is shown, and any other type is listed.
			switch(therapy.type)
			{
				case TherapyType.undef:					break;
				case TherapyType.examination:			break;
				case TherapyType.wait:					break;
				case TherapyType.discharge:	
					if(therapyID == TherapyID.report)
					{
						AddStep(
							therapy.symbol,
							therapyID,
							currentAnimal.diseasePhase > i,
							Facility.IsTherapyPossibile(therapyID, currentAnimal.family)
							);
					}
					break;
				default:						
					AddStep(
						therapy.symbol,
						therapyID, 
						currentAnimal.diseasePhase > i,
						Facility.IsTherapyPossibile(therapyID, currentAnimal.family)
					);
					break;
			}
		}

		ReportData data = currentAnimal.GetReportData();
		statusList.SetData(data);
		statusList.gameObject.SetActive(currentAnimal.box != null);
	}
	//------------------------------------------------------------------------------------
	public void OnClose(bool _instant)
	{
		// With a minigame running, it may refuse to close, leaving the state unchanged; the page
		// sound plays either way.
		if(MinigameManager.activeGame == null)
		{
			UISystem.SetState(UIStateID.room, _instant ? UIStateStyle.instant : UIStateStyle.standard);
		}
		else if(MinigameManager.activeGame.OnUIWantsToClose(false))
		{
			UISystem.SetState(UIStateID.minigame, UIStateStyle.standard);
		}
		Game.PlaySound(SoundType.page);
    }
    //------------------------------------------------------------------------------------
    public void OnRetry(PopupRetval _retval)
    {
		if(_retval == PopupRetval.yes)
		{
			animator.SetBool("quiz", true);
		}
    }
	//------------------------------------------------------------------------------------
	public static bool OnBack()
	{
		if(instance.uiActive)
		{
			instance.OnClose(false);
			return true;
		}
		return false;
	}
	//------------------------------------------------------------------------------------
	private void AddStep(Sprite _image, TherapyID _therapy, bool _done, bool _available)
	{
		// Both prefabs' clones go under the available prefab's parent so they share one row; names
		// are 1-based positions, and each prefab needs an Image and a ClipboardTherapyStep.
		GameObject newStep = Instantiate<GameObject>(_available ? therapyStepPrefab : therapyStepUnavailable);
		newStep.transform.SetParent(therapyStepPrefab.transform.parent, false);
		newStep.name = (steps.Count + 1).ToString();
		newStep.transform.localScale = Vector3.one;
		newStep.SetActive(true);
		newStep.GetComponent<Image>().sprite = _image;
		ClipboardTherapyStep step = newStep.GetComponent<ClipboardTherapyStep>();

		Transform check = newStep.transform.Find("check");
		if(check != null)
		{
			check.gameObject.SetActive(_done);
		}

		step.therapy = _therapy;
		steps.Add(step);
	}
	//------------------------------------------------------------------------------------
	public override void OnButton(string _id)
	{
		// Helper and store act only when the selected room holds an animal in a box; the base
		// class still handles every id afterwards.
		if(_id.Equals("helper") && Room.selected != null && Room.selected.animal != null && Room.selected.animal.box != null)
		{
			Helpers.OnHelperButton(HelperType.box, Room.selected.animal.box.id);
		}
		else if(_id.Equals("store") && Room.selected != null && Room.selected.animal != null && Room.selected.animal.box != null)
		{
			Store.IngameStoreUI.OnCurrencyLow(Store.CurrencyType.coins);
		}

		base.OnButton(_id);
	}
	//------------------------------------------------------------------------------------
	public void OnStep(ClipboardTherapyStep _step)
	{
		// Here the minigame is asked with true, unlike OnClose; if it agrees or none runs, the
		// target is the first room of the therapy's type for this animal's family.
		if(MinigameManager.activeGame == null || MinigameManager.activeGame.OnUIWantsToClose(true))
		{
			RoomType roomType = Diseases.therapies[(int)_step.therapy].GetRoom(Room.selected);
			Room destination = Facility.FindFirstRoomOfType(roomType, currentAnimal.family, RoomSearchParameter.unfurnished, true);
			Report.lastAnimal = currentAnimal.id;

			if(MinigameManager.IsMinigameActive(false))
			{
				currentAnimal.OnMinigame(MinigameManager.activeGame.therapy, true, true, -1);
			}

			if(MinigameManager.activeGame != null)
			{
				MinigameManager.activeGame.DontContinueAfter();
			}
			Inventory.Cleanup();
			Facility.TeleportTo(destination, null);
		}
	}
	//------------------------------------------------------------------------------------
	public void ShowHint()
	{
		objHint.SetActive(true);
		Game.PlayClickSound();
	}
	//------------------------------------------------------------------------------------
	public void CloseHint()
	{
		objHint.SetActive(false);
		Game.PlayClickSound();
	}
}
