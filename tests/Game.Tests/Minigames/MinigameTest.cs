using System.Collections.Generic;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Base of the minigame tests: the player's finger on the screen (taps, swipes, items dragged
/// from the inventory bar), each step one frame through the event system.
/// </summary>
public abstract class MinigameTest : HostTest
{
	/// <summary>
	/// Starts playing with a first patient of the disease, closes the news, enters the patient's
	/// room through the new-animal button and runs frames until the room takes input.
	/// </summary>
	protected AnimalData Patient(DiseaseID _disease)
	{
		Boot(() => MainScene.animalFactory.Set("firstAnimals", new AnimalSpawnSet[]{ Serialized.New<AnimalSpawnSet>("type", AnimalType.labrador, "disease", _disease, "variation", 0) }));
		StartPlaying();
		Assert.True(Session.Until(() => View.Popup() != "none", 2f));
		Player.Press("close");
		Assert.True(Session.Until(() => Player.Sees("event_newAnimal"), 10f), "no patient arrived");
		UntilUnlocked(MainScene.plant);
		Player.Press("event_newAnimal");
		AnimalData animal = Facility.GetAllAnimals(false)[0];
		Assert.True(Session.Until(() => Room.selected == animal.currentRoom && UISystem.currentState == UIStateID.room && !UISystem.IsTransitionActive(), 5f), "the room was not entered");
		return animal;
	}

	/// <summary>
	/// A screen point over the collider of the object (on its layer) where no UI but the scene
	/// input lies on top.
	/// </summary>
	protected static Vector2 Over(GameObject _obj)
	{
		return Over(_obj.GetComponent<Collider>().bounds.center, 1 << _obj.layer, hit => hit == _obj, _obj.name);
	}

	/// <summary>
	/// A screen point over one of the animal's colliders where no UI but the scene input lies on
	/// top.
	/// </summary>
	protected static Vector2 Over(AnimalData _animal)
	{
		return Over(_animal.transform.position, Game.layerMaskAnimal, hit => hit.GetComponentInParent<AnimalData>() == _animal, _animal.animalName);
	}

	/// <summary>
	/// Searches the screen from the world point outwards for a point whose ray on the layers hits
	/// what _match takes, with no UI but the scene input on top.
	/// </summary>
	static Vector2 Over(Vector3 _world, int _layers, System.Func<GameObject, bool> _match, string _name)
	{
		Vector3 centre = Camera.main.WorldToScreenPoint(_world);
		for(int r=0; r<=400; r+=6)
		{
			for(int a=0; a<(r == 0 ? 1 : 24); ++a)
			{
				Vector2 point = new Vector2(centre.x, centre.y) + new Vector2(Mathf.Cos(a * Mathf.PI / 12f), Mathf.Sin(a * Mathf.PI / 12f)) * r;
				GameObject hit = SceneInput.Raycast(point, _layers);
				if(hit != null && _match(hit) && SceneOnly(point)){
					return point;
				}
			}
		}
		throw new Xunit.Sdk.XunitException(_name + " is nowhere to be touched on screen");
	}

	/// <summary>
	/// No UI over the point but the scene input.
	/// </summary>
	protected static bool SceneOnly(Vector2 _point)
	{
		PointerEventData data = new PointerEventData(EventSystem.current);
		data.position = _point;
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(data, results);
		return results.Count == 1 && results[0].gameObject == SceneInput.instanceGameObject;
	}

	protected static void Tap(Vector2 _point)
	{
		Finger(_point, true);
		Finger(_point, false);
	}

	/// <summary>
	/// Presses at the first point, moves through the others (in _steps frames each) and lifts
	/// the finger at the last, if _lift.
	/// </summary>
	protected static void Swipe(Vector2[] _path, int _steps = 4, bool _lift = true)
	{
		Finger(_path[0], true);
		for(int i=1; i<_path.Length; ++i)
		{
			for(int s=1; s<=_steps; ++s)
			{
				Finger(Vector2.Lerp(_path[i-1], _path[i], (float)s / _steps), true);
			}
		}
		if(_lift){
			Finger(_path[_path.Length - 1], false);
		}
	}

	/// <summary>
	/// Presses at the point and rubs to and fro across it (_reach pixels each way) for the
	/// seconds given, then lifts the finger.
	/// </summary>
	protected static void Rub(Vector2 _point, float _seconds, float _reach = 30f)
	{
		Finger(_point, true);
		for(int i=0; i*Session.frameTime<_seconds; ++i)
		{
			Finger(_point + new Vector2(i % 2 == 0 ? _reach : -_reach, 0f), true);
		}
		Finger(_point, false);
	}

	protected static void Finger(Vector2 _point, bool _down)
	{
		Input.SetMouse(_point, _down);
		Session.Frames(1);
	}

	/// <summary>
	/// The slot of the item in the inventory bar on screen.
	/// </summary>
	protected static Slot SlotOf(ItemVariation _item)
	{
		foreach(Slot slot in MainScene.inventory.GetComponentsInChildren<Slot>())
		{
			if(slot.item != null && slot.item.variation == _item){
				return slot;
			}
		}
		throw new Xunit.Sdk.XunitException("no slot of " + _item + " in the inventory bar");
	}

	/// <summary>
	/// Drags the item from its slot in the inventory bar and drops it at the point.
	/// </summary>
	protected static void DragItem(ItemVariation _item, Vector2 _to)
	{
		Vector2 from = SlotOf(_item).transform.position;
		Swipe(new Vector2[]{ from, from + new Vector2(0f, 15f), _to });
	}

	/// <summary>
	/// The 3-D button of the type in the scene.
	/// </summary>
	protected static Button3D Button(Button3DType _type)
	{
		foreach(Button3D button in Object.FindObjectsOfType<Button3D>())
		{
			if(button.type == _type){
				return button;
			}
		}
		throw new Xunit.Sdk.XunitException("no button " + _type);
	}

	/// <summary>
	/// Runs frames until the minigame's screen shows its help: the game waits for the player.
	/// </summary>
	protected static void WaitForHelp(MinigameScreenID _screen)
	{
		Assert.True(Session.Until(() => MinigameUI.currentScreen == _screen && ((SimpleHelpScreen)MinigameUI.screens[(int)_screen]).helpObject.activeSelf, 3f), "no help on the screen " + _screen);
	}

	/// <summary>
	/// Runs frames until the minigame of the therapy is the active one.
	/// </summary>
	protected static void WaitForMinigame(TherapyID _therapy)
	{
		Assert.True(Session.Until(() => MinigameManager.activeGame != null && MinigameManager.activeGame.therapy == _therapy && !UISystem.IsTransitionActive()), "the minigame " + _therapy + " did not start");
	}
}
