/*
 * Manages paid helpers. The food, water and clean helpers each keep a count of remaining actions,
 * and the box helper is bound to one animal id until that animal is discharged. A static instance
 * set in Awake backs every static call, so those calls need it to exist. A purchase runs from
 * OnHelperButton, which builds a localized confirmation, to OnConfirmed, which spends diamonds and
 * sets the counters. GetHelperAction then spends one action per use. State lives in
 * HelpersSaveData, stored as XML, and OnStatusChange reports helpers switching on or off. While
 * the panel is active, Update refreshes the entries each frame and scales the animal list in or
 * out.
 */
using Store;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

//-----------------------------------------------------------------------------
[Serializable]
public class HelpersSaveData
{
	/// <summary>
	/// Id of the animal the box helper serves; -1 means none.
	/// </summary>
	public int helperAnimal;
	/// <summary>
	/// Remaining actions indexed by (int)HelperType. After loading it has at least HelperType.COUNT
	/// entries.
	/// </summary>
	public int[] leftActions;
}

//-----------------------------------------------------------------------------
public class Helpers : Switchable
{
	/// <summary>
	/// Starts as an empty delegate so it can be invoked with no subscribers. Subscribers receive
	/// the helper type and its new active state.
	/// </summary>
	public static System.Action<HelperType, bool> OnStatusChange = delegate (HelperType a, bool b) { };

	//-----------------------------------------------------------------------------
	[SerializeField]
	protected GameObject prefabAnimalSelection;
	[SerializeField]
	protected GameObject selectAnimalObject;
	[SerializeField]
	protected Button btnSelectAnimal;
	[SerializeField]
	protected GameObject noAnimalsObject;
	[SerializeField]
	protected GameObject selectedAnimalObject;
	[SerializeField]
	protected Text selectedAnimalLabel;
	[SerializeField]
	protected Image selectedAnimalIcon;
	[SerializeField]
	protected Sprite noAnimalIcon;
	[SerializeField]
	protected GameObject animalList;

	protected static Helpers instance = null;
	public ReadOnlyCollection<HelperEntry> entries;
	protected bool initialized = false;
	protected HelpersSaveData savedata = new HelpersSaveData();
	protected AnimalData selectedAnimal = null;
	protected List<HelperBoxEntry> helperBoxEntries = new List<HelperBoxEntry>();
	/// <summary>
	/// Together with animalToConfirm, remembered from OnHelperButton until the popup answer reaches
	/// OnConfirmed.
	/// </summary>
	protected HelperType typeToConfirm;
	protected AnimalData animalToConfirm;
	protected bool showList = false;
	/// <summary>
	/// Scale of the animal list from 0 to 1. With showListSpeed 3, a full open or close takes about
	/// a third of a second.
	/// </summary>
	protected float showListCounter = 0f;
	[SerializeField]
	protected float showListSpeed = 3f;

	//-----------------------------------------------------------------------------
	public static int helperAnimalID { get { return instance.savedata.helperAnimal; } }

	//-----------------------------------------------------------------------------
	private void Awake()
	{
		instance = this;
	}

	//-----------------------------------------------------------------------------
	public void Update()
	{
		if (uiActive)
		{
			// Refreshed every frame so that states and prices follow the current diamond count.
			UpdateAllEntries();

			// Grows the list while showList is set and shrinks it otherwise. The list object is
			// deactivated once its scale reaches 0.
			if (showList && showListCounter < 1f)
			{
				showListCounter = Mathf.Clamp01(showListCounter + Time.deltaTime * showListSpeed);
				animalList.transform.localScale = new Vector3(showListCounter, showListCounter, showListCounter);
				animalList.SetActive(true);
			}
			else if (showList == false && showListCounter > 0f)
			{
				showListCounter = Mathf.Clamp01(showListCounter - Time.deltaTime * showListSpeed);
				animalList.transform.localScale = new Vector3(showListCounter, showListCounter, showListCounter);
				animalList.SetActive(showListCounter > 0f);
			}
		}

		base.Update();
	}

	//-----------------------------------------------------------------------------
	public override void Show(bool _show, UIStateID _newState, UIStateID _lastState, bool _instant = false)
	{
		if (_show)
		{
			// Reselects the saved helper animal, rebuilds the picker rows and collapses the list.
			// The open state is reset only when the panel was not already active.
			SetSelectedAnimal(Facility.GetAnimal(savedata.helperAnimal));
			animalList.transform.localScale = Vector3.zero;
			UpdateAllEntries();
			InitBoxList();

			if (uiActive == false)
			{
				showListCounter = 0f;
				showList = false;
			}
		}

		base.Show(_show, _newState, _lastState, _instant);
	}

	//-----------------------------------------------------------------------------
	public override void OnAnimEvent(UIAnimEventType _type)
	{
		base.OnAnimEvent(_type);
	}

	//-----------------------------------------------------------------------------
	public override void SetSaveData(string _data, int _version)
	{
		// Empty data or any failure while reading starts a fresh state. Older data with fewer
		// leftActions entries is padded with zeros: two stored values become four entries with the
		// last two zero when COUNT is 4.
		if (string.IsNullOrEmpty(_data))
		{
			InitSaveGame();
			return;
		}

		try
		{
			XmlSerializer xs = new XmlSerializer(typeof(HelpersSaveData));
			StringReader stringReader = new StringReader(_data);

			using (XmlReader xmlReader = XmlReader.Create(stringReader))
			{
				savedata = (HelpersSaveData)xs.Deserialize(xmlReader);

				if (savedata.leftActions.Length < (int)HelperType.COUNT)
				{
					int[] padded = new int[(int)HelperType.COUNT];
					for (int i = 0; i < savedata.leftActions.Length; i++)
					{
						padded[i] = savedata.leftActions[i];
					}
					savedata.leftActions = padded;
				}
			}
		}
		catch (Exception ex)
		{
			Debug.LogWarning("Helpers.SetSaveData(): exception: " + ex);
			InitSaveGame();
		}
	}

	//-----------------------------------------------------------------------------
	public override void InitSaveGame()
	{
		// All counters are zero and no animal is bound; the UI entries are then refreshed.
		savedata = new HelpersSaveData();
		savedata.leftActions = new int[(int)HelperType.COUNT];
		savedata.helperAnimal = -1;

		SetSelectedAnimal(null);
		UpdateAllEntries();

		base.InitSaveGame();
	}

	//-----------------------------------------------------------------------------
	public override string GetSaveData()
	{

		try
		{
			XmlSerializer xs = new XmlSerializer(typeof(HelpersSaveData));
			using (StringWriter textWriter = new StringWriter())
			{
				xs.Serialize(textWriter, savedata);
				return textWriter.ToString();
			}
		}
		catch (Exception ex)
		{
			Debug.LogError("Helpers.GetSaveData(): exception: " + ex);
		}

		// Returned when serialization fails; SetSaveData turns an empty string into a fresh state.
		return string.Empty;
	}

	//-----------------------------------------------------------------------------
	public override void Init()
	{
		// Indexes the child HelperEntry rows by type and keeps the first of any duplicates, then
		// sets the diamond prices. The food, water, clean and box entries must all exist, because
		// SetValue is called on each of them.
		HelperEntry[] found = GetComponentsInChildren<HelperEntry>(true);
		HelperEntry[] byType = new HelperEntry[(int)HelperType.COUNT];
		if (found != null)
		{
			for (int i = 0; i < found.Length; i++)
			{
				if (byType[(int)found[i].type] == null)
				{
					byType[(int)found[i].type] = found[i];
				}
				else
				{
					Debug.LogError("Helpers.Awake - Helper already set: " + found[i].type.ToString());
				}
			}
		}
		entries = new ReadOnlyCollection<HelperEntry>(byType);

		entries[(int)HelperType.food].SetValue(Balancing.diamondsHelperFood, CurrencyType.diamonds);
		entries[(int)HelperType.water].SetValue(Balancing.diamondsHelperWater, CurrencyType.diamonds);
		entries[(int)HelperType.clean].SetValue(Balancing.diamondsHelperClean, CurrencyType.diamonds);
		entries[(int)HelperType.box].SetValue(Balancing.diamondsHelperAnimal, CurrencyType.diamonds);

		initialized = true;
		
		base.Init();
	}

	//-----------------------------------------------------------------------------
	public static void OnAnimalDischarged(int _id)
	{
		// Unbinds the box helper when its animal leaves; other ids change nothing.
		if (instance.savedata.helperAnimal == _id)
		{
			instance.savedata.helperAnimal = -1;
			if (instance.uiShow)
			{
				instance.UpdateEntry(HelperType.box);
			}

			OnStatusChange(HelperType.box, false);
		}
	}

	//-----------------------------------------------------------------------------
	public static bool IsHelperActive(HelperType _type)
	{
		switch (_type)
		{
			case HelperType.food:
			case HelperType.water:
			case HelperType.clean:
				// Counter helpers are active while they have actions left; the box helper is
				// active while it is bound to an animal.
				return instance.savedata.leftActions[(int)_type] > 0;

			case HelperType.box:
				return instance.savedata.helperAnimal >= 0;
		}

		return false;
	}

	//-----------------------------------------------------------------------------
	public static bool IsHelperActiveOnAnimalAction(HelperType _type, int _animal)
	{
		// The box helper covers every helper type for its own animal. For other animals, the typed
		// counter decides.
		if ((_animal == instance.savedata.helperAnimal) && (instance.savedata.helperAnimal >= 0))
		{
			return true;
		}
		else
		{
			return instance.savedata.leftActions[(int)_type] > 0;
		}
	}

	//-----------------------------------------------------------------------------
	public static bool GetHelperAction(HelperType _type, int _animal)
	{
		// Actions for the bound animal cost nothing. Otherwise the counter drops by one, and a
		// counter already at 0 is restored to 0 with false returned. With 1 left, the call returns
		// true, leaves 0 and fires OnStatusChange(type, false); the next call returns false. The
		// box type for any other animal gives false.
		if ((_animal == instance.savedata.helperAnimal) && (instance.savedata.helperAnimal >= 0))
		{
			return true;
		}

		switch (_type)
		{
			case HelperType.food:
			case HelperType.water:
			case HelperType.clean:
				{
					--instance.savedata.leftActions[(int)_type];
					if (instance.savedata.leftActions[(int)_type] < 0)
					{
						instance.savedata.leftActions[(int)_type] = 0;
						return false;
					}						

					if (instance.uiShow)
					{
						instance.UpdateEntry(_type);
					}
					if (instance.savedata.leftActions[(int)_type] <= 0)
					{
						OnStatusChange(_type, false);
					}
					return true;
				}
		}

		return false;
	}

	//-----------------------------------------------------------------------------
	public static void OnHelperButton(HelperType _type, int _box)
	{
		string s = string.Empty;

		switch (_type)
		{
			case HelperType.food:
				s = LocaManager.GetString("CONFIRM_HELPER_FOOD").Replace("%VALUE%", Balancing.diamondsHelperFood.ToString());
				break;

			case HelperType.water:
				s = LocaManager.GetString("CONFIRM_HELPER_WATER").Replace("%VALUE%", Balancing.diamondsHelperWater.ToString());
				break;

			case HelperType.clean:
				s = LocaManager.GetString("CONFIRM_HELPER_CLEAN").Replace("%VALUE%", Balancing.diamondsHelperClean.ToString());
				break;

			case HelperType.box:
				{
					int reference;
					if (instance.uiActive)
					{
						// The box helper targets the animal picked in the open panel, or otherwise
						// the animal in the selected room. If that animal cannot be found, no
						// popup is shown.
						reference = instance.selectedAnimal.id;
					}
					else
					{
						reference = Room.selected.animal.id;
					}
					instance.animalToConfirm = Facility.GetAnimal(reference);
					if (instance.animalToConfirm == null)
					{
						Debug.LogError("Helper.UpdateEntry: animal not found: " + reference);
						return;
					}

					s = LocaManager.GetString("CONFIRM_HELPER_PRIVATE").Replace("%VALUE%", Balancing.diamondsHelperAnimal.ToString());
					s = s.Replace("%ANIMAL%", instance.animalToConfirm.animalName);
				}
				break;

		}

		// Stored before the popup opens so that OnConfirmed knows what was offered.
		instance.typeToConfirm = _type;

		UISystem.ShowPopup(PopupType.simpleRequest, s, new OnPopupButtonDelegate(instance.OnConfirmed));
	}

	//-----------------------------------------------------------------------------
	public ClosePopupRetval OnConfirmed(PopupRetval _retval)
	{
		// Any answer other than yes closes the popup with no change. Otherwise the price is spent
		// through AddDiamonds with a negative amount. On success the counter is set to the full
		// balancing amount rather than added to, the hire is reported to quests, and for the box
		// helper the chosen animal is consumed.
		if (_retval != PopupRetval.yes)
		{
			return ClosePopupRetval.std;
		}

		switch (typeToConfirm)
		{
			case HelperType.food:
				if (IngameStore.AddDiamonds(-Balancing.diamondsHelperFood, true))
				{
					instance.savedata.leftActions[(int)HelperType.food] = Balancing.numHelperFoodActions;
					QuestSystem.OnAction(ActionType.hire_helper, HelperType.food);
				}
				break;

			case HelperType.water:
				if (IngameStore.AddDiamonds(-Balancing.diamondsHelperWater, true))
				{
					instance.savedata.leftActions[(int)HelperType.water] = Balancing.numHelperWaterActions;
					QuestSystem.OnAction(ActionType.hire_helper, HelperType.water);
				}
				break;

			case HelperType.clean:
				if (IngameStore.AddDiamonds(-Balancing.diamondsHelperClean, true))
				{
					instance.savedata.leftActions[(int)HelperType.clean] = Balancing.numHelperCleanActions;
					QuestSystem.OnAction(ActionType.hire_helper, HelperType.clean);
				}
				break;

			case HelperType.box:
				if (IngameStore.AddDiamonds(-Balancing.diamondsHelperAnimal, true))
				{
					instance.savedata.helperAnimal = animalToConfirm.id;
					QuestSystem.OnAction(ActionType.hire_helper, HelperType.box);
					animalToConfirm.Consume();
				}
				break;
		}

		// The entry is refreshed even when the purchase failed.
		instance.UpdateEntry(typeToConfirm);

		// Reported only when the purchase made the helper active.
		if (IsHelperActive(typeToConfirm))
			OnStatusChange(typeToConfirm, true);

		return ClosePopupRetval.std;
	}

	//-----------------------------------------------------------------------------
	public void ShowAnimals()
	{
		OnButton(string.Empty);
		// Update grows the animal list once this flag is set.
		showList = true;
	}

	//-----------------------------------------------------------------------------
	protected void UpdateAllEntries()
	{
		for (int i = 0; i < entries.Count; ++i)
		{
			if (entries[i] != null)
			{
				UpdateEntry(entries[i].type);
			}
		}
	}

	//-----------------------------------------------------------------------------
	protected void UpdateEntry(HelperType _type)
	{
		if (entries[(int)_type] == null)
		{
			return;
		}

		if (_type == HelperType.box)
		{
			// Shows the bound animal if there is one, otherwise the picked animal. A bound id that
			// no longer resolves to an animal is unbound and the row is left unchanged.
			if (instance.savedata.helperAnimal >= 0 || selectedAnimal != null)
			{
				AnimalData animal = (instance.savedata.helperAnimal >= 0) ? Facility.GetAnimal(instance.savedata.helperAnimal) : selectedAnimal;

				if (animal == null)
				{
					Debug.LogError("Helper.UpdateEntry: animal not found: " + instance.savedata.helperAnimal);
					instance.savedata.helperAnimal = -1;
					return;
				}

				string s = LocaManager.GetString("HELPER_BOX_INFO");
				s = s.Replace("%NAME%", animal.animalName);
				s = s.Replace("%TYPE%", LocaManager.GetString(AnimalFactory.animalInfos[(int)animal.type].locaID));
				s = s.Replace("%DISEASE%", LocaManager.GetString(Diseases.diseases[(int)animal.disease].locaID));

				// A bound helper shows as active with the pick button locked. Without a binding,
				// the diamond count decides between available and lowMoney against the box price.
				if (instance.savedata.helperAnimal >= 0)
				{
					entries[(int)_type].SetState(HelperState.active, LocaManager.GetString("HELPER_ACTIVE"));
				}
				else
				{
					entries[(int)_type].SetState(IngameStore.diamonds >= Balancing.diamondsHelperAnimal ? HelperState.available : HelperState.lowMoney);
				}

				selectedAnimalObject.SetActive(true);
				btnSelectAnimal.gameObject.SetActive(true);
				btnSelectAnimal.interactable = (instance.savedata.helperAnimal < 0);
				noAnimalsObject.SetActive(false);
			}
			else
			{
				// Nothing is bound or picked here, so the entry is disabled. The pick button shows
				// only when there are animals to choose from.
				List<AnimalData> animals = Facility.GetAllAnimals(true);
				btnSelectAnimal.interactable = animals.Count > 0;
				btnSelectAnimal.gameObject.SetActive(animals.Count > 0);
				selectedAnimalObject.SetActive(animals.Count > 0);
				noAnimalsObject.SetActive(animals.Count < 1);

				if (animals.Count <= 0 || selectedAnimal == null)
				{
					entries[(int)_type].SetState(HelperState.disabled);
				}
				else
				{
					entries[(int)_type].SetState(IngameStore.diamonds >= Balancing.diamondsHelperAnimal ? HelperState.available : HelperState.lowMoney);
				}
			}
		}
		else
		{
			// Counter helpers show their remaining actions while above zero. Otherwise the diamond
			// count is compared with the entry's stored price.
			if (savedata.leftActions[(int)_type] > 0)
			{
				string s = LocaManager.GetString("HELPER_LEFT_ACTIONS").Replace("%ACTIONS%", savedata.leftActions[(int)_type].ToString());
				entries[(int)_type].SetState(HelperState.active, s);
			}
			else
			{
				entries[(int)_type].SetState((IngameStore.diamonds >= entries[(int)_type].value) ? HelperState.available : HelperState.lowMoney);
			}
		}
	}

	//-----------------------------------------------------------------------------
	public void OnHelperBoxEntry(HelperBoxEntry _entry)
	{
		// Closes the list and makes the chosen row's animal the pick.
		showList = false;
		OnButton(string.Empty);
		SetSelectedAnimal(_entry.animal);
	}

	//-----------------------------------------------------------------------------
	public void SetSelectedAnimal(AnimalData _animal)
	{
		selectedAnimal = _animal;

		// A null animal shows noAnimalIcon and a placeholder text. Either way the box entry is
		// refreshed afterwards.
		if (_animal != null)
		{
			selectedAnimalIcon.sprite = _animal.icon;
			string s = LocaManager.GetString("HELPER_BOX_INFO");
			s = s.Replace("%NAME%", _animal.animalName);
			s = s.Replace("%TYPE%", LocaManager.GetString(AnimalFactory.animalInfos[(int)_animal.type].locaID));
			s = s.Replace("%DISEASE%", LocaManager.GetString(Diseases.diseases[(int)_animal.disease].locaID));
			selectedAnimalLabel.text = s;
		}
		else
		{
			selectedAnimalIcon.sprite = noAnimalIcon;
			selectedAnimalLabel.text = LocaManager.GetString("HELPER_PRIVATE_NO_ANIMAL");
		}
		UpdateEntry(HelperType.box);
	}

	//-----------------------------------------------------------------------------
	protected void InitBoxList()
	{
		// Hides the template row and destroys the old rows, then clones one row per animal from
		// Facility.GetAllAnimals(true), each named after its animal id.
		prefabAnimalSelection.SetActive(false);
		for (int i = 0; i < helperBoxEntries.Count; ++i)
		{
			Destroy(helperBoxEntries[i].gameObject);
		}

		helperBoxEntries = new List<HelperBoxEntry>();
		List<AnimalData> animals = Facility.GetAllAnimals(true);
		for (int i = 0; i < animals.Count; ++i)
		{
			HelperBoxEntry entry = Game.InstantiatePrefab<HelperBoxEntry>(prefabAnimalSelection, prefabAnimalSelection.transform.parent);
			entry.gameObject.name = animals[i].id.ToString();
			entry.SetAnimal(animals[i]);
			helperBoxEntries.Add(entry);
		}
	}
}
