using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Overlay of examination-area icons, drawn only while toggled on and not hidden.
/// </summary>
public class ExaminationScreen : IMinigameScreen {

	// sprite of an anamnesis area which is clickable but the function was not executed yet
	[SerializeField] Sprite iconUndef;
	// sprite of an anamnesis area which was executed and contains a symptom
	[SerializeField] Sprite iconFound;
	// sprite of an anamnesis area which was executed but contains no symptom
	[SerializeField] Sprite iconIrrelevant;

	[SerializeField] Vector2 sizeMin, sizeMax;

	[SerializeField] GameObject iconPrefab;

	/// <summary>
	/// The slots are indexed by AnimalObjectPosition, so each position's int value must stay
	/// below COUNT.
	/// </summary>
	protected Image[] icons = new Image[(int)AnimalObjectPosition.COUNT];

	public ToggleButton toggleButton;

	protected ExaminationAreas areas;

	protected bool visible;

	protected bool hidden;

	protected bool initialized;

	public System.Action<bool> onToggle = delegate {};

	protected void Awake(){
		toggleButton.onClick += OnToggle;   
	}

	public void Init() {
		// Guarded so that repeated SetAreas calls do not instantiate the icons twice.
		if (initialized) return;

		// The prefab is disabled before cloning so each copy starts inactive and only the copies
		// are shown.
		iconPrefab.gameObject.SetActive(false);
		for (int i = 0; i < icons.Length; i++) {
			GameObject obj = Instantiate(iconPrefab);
			icons[i] = obj.GetComponent<Image>();
			obj.transform.SetParent(iconPrefab.transform.parent, false);
			obj.transform.localScale = Vector3.one;
			obj.SetActive(false);
		}

		initialized = true;
	}

	void OnEnable() {

	}
	
	// Update is called once per frame
	void Update () {
		if (visible && !hidden) UpdateIcons();
	}
	
	public void UpdateIcons() {
		for (int i = 0; i < icons.Length; i++) {
			// The loop index chooses the area, but the icon is addressed by that area's position
			// value.
			AnimalObjectPosition position = areas.GetPosition(i);
			if (areas.IsVisible(position)) {
				icons[(int)position].gameObject.SetActive(true);
				// Icon size scales with the area's relative value between sizeMin and sizeMax.
				icons[(int)position].rectTransform.sizeDelta = Vector2.Lerp(sizeMin, sizeMax, areas.GetRelValue(position));
				if (!areas.WasFound(position)) {
					icons[(int)position].sprite = iconUndef;
				}
				else {
					if (areas.IsRelevant(position)){
						icons[(int)position].sprite = iconFound;
					} else {
						icons[(int)position].sprite = iconIrrelevant;
					}
				}
				// The icon follows the area's on-screen position every frame.
				icons[(int)position].rectTransform.anchoredPosition = UISystem.GetUIPosition(areas.GetDisplayPosition(position));
			}
			else {
				icons[(int)position].gameObject.SetActive(false);
			}
		}
	}

	public void OnToggle(bool _show) {

		// Listeners are notified before state changes, and the choice is stored globally so it
		// carries over to the next screen.
		onToggle(_show);
		visible = _show;
		toggleButton.SetChecked(visible);
		MinigameManager.showExaminationPoints = _show;

		if (visible) {
			UpdateIcons();
		}
		else {
			for (int i = 0; i < icons.Length; i++) {
				icons[i].gameObject.SetActive(false);
			}
		}
    }

	public void SetAreas(ExaminationAreas _areas) {
		Init();
		areas = _areas;
		areas.Check();

		for (int i = 0; i < icons.Length; i++) {
			icons[i].gameObject.SetActive(false);
		}

		for(int i = 0; i < icons.Length; i++) {
			if (areas.GetArea(i) != null) {
				icons[i].gameObject.SetActive(true);
			}
		}
		// Restores the saved toggle state, which may hide the icons that were just enabled.
		OnToggle(MinigameManager.showExaminationPoints);
		UpdateIcons();
	}

	/// <summary>
	/// Hiding overrides the toggle; unhiding applies the saved toggle state again.
	/// </summary>
	public void Hide(bool _hide) {
		hidden = _hide;
		toggleButton.gameObject.SetActive(!_hide);

		if (hidden) {
			for (int i = 0; i < icons.Length; i++) {
				icons[i].gameObject.SetActive(false);
			}
		}
		else {
			OnToggle(MinigameManager.showExaminationPoints);
		}
	}
}
