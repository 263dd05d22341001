/*
 * Shows the progress sliders for stroking and care actions on the selected animal. Awake stores
 * the single instance used by the static StartStroke, SetProgress, EndStroke and drag methods. The
 * item field chooses the mode: null means plain stroking and drives sliderStroke, while an item
 * means a care action that drives sliderCare and shows a drag image.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimalAction : UIGroup
{
  //components
  public Slider sliderAnimalOverall;
  public Slider sliderStroke;
  public Slider sliderCare;
  public Text txtEmptyBox;

	static AnimalAction instance = null;

  public System.Action<float> onStroke = (x) => { };

  AnimalData currentAnimal = null;
  Item item;

	// Use this for initialization
	void Awake () 
	{
		instance = this;
	}

  public override void Init()
  {
    Reset();
    base.Init();
  }

  public override void Reset()
  {
    sliderStroke.gameObject.SetActive(false);
    sliderCare.gameObject.SetActive(false);
    txtEmptyBox.text = string.Empty;

    base.Reset();
  }

	public override void Show(bool _show, UIStateID _newState, UIStateID _lastState, bool _instant)
	{
    // The slider choice is made only when the group first becomes visible, using whatever item the
    // last StartStroke left.
    if(_show && !uiActive)
    {
      sliderStroke.gameObject.SetActive(item == null);
      sliderCare.gameObject.SetActive(item != null);
    }
    // Cleared on hide or when nothing is selected, so the overall slider appears only for a
    // selected animal.
    currentAnimal = (_show && Room.selected != null) ? Room.selected.animal : null;

    sliderAnimalOverall.gameObject.SetActive(_show && currentAnimal != null);

		base.Show(_show, _newState, _lastState, _instant);
	}
  void Update()
  {
    base.Update();
  }

  public static void StartStroke(Item _item, Sprite _brush)
  {
    instance.item = _item;

    instance.sliderStroke.gameObject.SetActive(_item == null);
    instance.sliderStroke.value = 0f;
    instance.sliderCare.gameObject.SetActive(_item != null);
    instance.sliderCare.value = 0f;
    // The showProgress animator flag is raised here and lowered in EndStroke.
    instance.animator.SetBool("showProgress", true);

    if (instance.item != null)
    {
      UISystem.SetDragItemData(_brush);
    }
  }
  public static void EndStroke()
  {
    instance.animator.SetBool("showProgress", false);
    UISystem.ShowDragItem(false, Vector3.zero);
    // With item cleared, OnDrag, OnDragEnd and SetProgress act on the stroke mode until the next
    // StartStroke.
    instance.item = null;
  }
  public static void SetProgress(float _progress)
  {
    if (instance.item != null)
    {
      instance.sliderCare.value = _progress;
    }
    else
    {
      instance.sliderStroke.value = _progress;
    }
  }
  public static void OnDrag(Vector2 _vec)
  {
    if(instance.item != null)
    {
      UISystem.ShowDragItem(true, _vec);
    }
  }
  public static void OnDragEnd()
  {
    if (instance.item != null)
    {
      UISystem.ShowDragItem(false, Vector3.zero);
    }
  }
}//class
