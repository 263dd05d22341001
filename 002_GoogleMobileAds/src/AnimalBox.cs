/*
 * An enclosure room that may contain a flap. Awake finds the flap, including one on an inactive
 * child, and links it back to the box. The box then forwards flap clicks to it, reads its open
 * state and serves its targets. It also consumes and reads equipment charge from the current
 * furniture.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimalBox : Room
{
	[SerializeField] protected OutdoorArea outdoorArea;

	protected BoxFlap flap = null;

	void Awake()
	{
		flap = this.GetComponentInChildren<BoxFlap>(true);
		if(flap != null)
		{
			flap.SetBox(this);
		}
		// The flap is linked before the Room base initialisation runs.
		base.Awake();
	}

	void Start ()
	{
	}

	public void OnFlap()
	{
		if (flap != null)
		{
			flap.OnClick();
		}
	}

	public bool IsFlapOpen()
	{
		return (flap != null) ? flap.open : false;
	}

	public bool Consume(RoomEquipmentType _type, float _value)
	{
		if (currentFurniture.equipments[(int)_type] == null)
		{
			Debug.LogError("AnimalBox.Consume: furniture " + decoType.ToString() + " in room " + id + " could't find " + _type.ToString());
			return false;
		}
		return currentFurniture.equipments[(int)_type].Consume(_value);
	}

	public float GetCharge(RoomEquipmentType _type)
	{
		return currentFurniture.equipments[(int)_type].charge;
	}

	public override AnimalTarget GetTarget(AnimalTargetType _type)
	{
		switch(_type)
		{
		// The three flap-related target kinds come only from the flap. A box without a flap
		// returns null for them rather than falling back to the base lookup.
		case AnimalTargetType.flap_inside:
		case AnimalTargetType.flap_outside:
		case AnimalTargetType.outside:
			return (flap != null) ? flap.GetTarget(_type) : null;

		default:
			break;
		}
		return base.GetTarget(_type);
	}

	public AnimalTarget GetOutsideTarget(Vector3 _posOld)
	{
		// This requires a flap. The flap's outside target is passed by reference, and the outdoor
		// area may replace it with a random target.
		AnimalTarget t = flap.GetTarget(AnimalTargetType.outside);
		outdoorArea.GetRandomTarget(ref t, _posOld);
		return t;
	}

	public override AnimalTarget GetRandomTarget(Vector3 _pos)
	{
		if(currentFurniture == null)
		{
			return null;
		}

		System.Collections.Generic.List<AnimalTarget> excludes = new System.Collections.Generic.List<AnimalTarget>();
		// The inside flap target is only excluded from the random choice when this box is not the
		// selected room, the flap is open and the animal's type may go outside.
		if (Room.selected != this && IsFlapOpen() && AnimalFactory.IsAllowedOutside(animal.type))
		{
			excludes.Add(flap.GetTarget(AnimalTargetType.flap_inside));
		}

		return currentFurniture.GetRandomAnimalTarget(_pos, excludes);
	}
}
