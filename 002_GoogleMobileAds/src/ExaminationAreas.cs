using UnityEngine;

/// <summary>
/// Maps each examination area onto a fixed slot indexed by its AnimalObjectPosition, and switches
/// the matching animal colliders on or off depending on which areas face the camera.
/// </summary>
public class ExaminationAreas : MonoBehaviour
{
	[SerializeField] protected ExaminationArea[] __areas;

	private ExaminationArea[] areas;
	private bool active = false;
	private AnimalObjects objects;

	public int numAreas { get { return __areas.Length; } }


	// Use this for initialization
	void Start ()
	{
		// Lookup table indexed by position value; one slot per AnimalObjectPosition, so every
		// position used by __areas must be below COUNT or the index throws.
		areas = new ExaminationArea[(int)AnimalObjectPosition.COUNT];
		for (int a = 0; a < __areas.Length; a++)
		{
			// The first area wins a duplicate position; later ones stay in __areas (and in the
			// loops over it) but are never reachable through GetArea.
			if (areas[(int) __areas[a].position] == null)
				areas[(int) __areas[a].position] = __areas[a];
			else
				Debug.LogError("ExaminationAreas.Start - area already set: " + __areas[a].position.ToString());
		}

		objects = GetComponent<AnimalObjects>();
		// Without AnimalObjects, Check would throw on its first call, so SetActive(true) must not
		// be used in that case.
		if (objects == null)
			Debug.LogError("ExaminationAreas.Start - AnimalObjects not found in " + gameObject.name);
		else
			objects.EnableAllColliders(false);

		// Runs after the lookup table is built so every area starts as not relevant.
		Reset();
	}
	
	/// <summary>
	/// Clears the relevant flag of every area, including duplicates that are missing from the
	/// lookup table.
	/// </summary>
	public void Reset()
	{
		// reset area visitation pattern
		for (int a = 0; a < __areas.Length; a++)
			__areas[a].Init(false);
	}

	void Update()
	{
		// Collider toggling only happens while SetActive(true) is in effect; otherwise colliders
		// keep their last state.
		if (!active)
			return;

		Check();
	}

	public void Check()
	{
		// check which side of the table is closer to cam
		Vector3 pos = -10 * CamControl.GetCamera().transform.forward;

		for (int a = 0; a < __areas.Length; a++)
			objects.EnableCollider(__areas[a].position, __areas[a].Check(pos));
	}

	public void SetActive(bool _active)
	{
		active = _active;
	}

	/// <summary>
	/// Returns null for positions that no area was assigned to; callers must handle that.
	/// </summary>
	public ExaminationArea GetArea(AnimalObjectPosition _position)
	{
		return areas[(int) _position];
	}

	public ExaminationArea GetArea(int _position)
	{
		return areas[_position];
	}

	// return the position of a log array entry
	public AnimalObjectPosition GetPosition(int _index)
	{
		// Indexes follow the serialized __areas order, not the position lookup, so a stored index
		// stays valid only while that array order stays unchanged.
		if (_index < 0 || _index >= __areas.Length)
			return AnimalObjectPosition.undef;
		else
			return __areas[_index].position;
	}

	// flag an animal area as relevant
	public void SetRelevant(AnimalObjectPosition _position, bool _relevant)
	{
		// Positions without an area are ignored silently.
		if (areas[(int) _position] != null)
			areas[(int) _position].Init(_relevant);
	}

	// check if an animal area is relevant
	public bool IsRelevant(AnimalObjectPosition _position)
	{
		return (areas[(int) _position] != null && areas[(int) _position].relevant);
	}

	// are there any relevant animal regions left that have not been found already?
	public bool LeftRelevants()
	{
		for (int a = 0; a < __areas.Length; a++)
			if (__areas[a].relevant && !__areas[a].found)
				return true;
		return false;
	}

	// flag an animal area as found
	public void SetFound(AnimalObjectPosition _position, bool _found)
	{
		// Progress is refreshed even when the position has no area, so the display always matches
		// the current flags.
		if (areas[(int) _position] != null)
			areas[(int) _position].SetFound(_found);
		UpdateHintProgress();
	}

	public void UpdateHintProgress()
	{
		int max = 0;
		int cur = 0;
		for (int x = 0; x < __areas.Length; x++)
		{
			// Counts only relevant areas; a found but irrelevant area adds nothing, e.g. 3
			// relevant with 2 of them found shows 2/3 and 0.667.
			if (__areas[x].relevant) max++;
			if (__areas[x].found && __areas[x].relevant) cur++;
		}
		float progress = ((float) cur) / ((float) Mathf.Max(max, 1));
		MinigameUI.ShowHintProgress(progress, cur.ToString() + "/" + max.ToString());
	}

	// check if an animal area has been found already
	public bool WasFound(AnimalObjectPosition _position)
	{
		return (areas[(int) _position] != null && areas[(int) _position].found);
	}

	// check if an animal area is visible
	public bool IsVisible(AnimalObjectPosition _position)
	{
		return (areas[(int) _position] != null && areas[(int) _position].visible);
	}

	// return last bestRelVal value
	public float GetRelValue(AnimalObjectPosition _position)
	{
		// 0 is returned for positions without an area.
		return (areas[(int) _position] != null ? areas[(int) _position].lastBestRelVal : 0f);
	}

	// return position at display point
	public Vector3 GetDisplayPosition(AnimalObjectPosition _position)
	{
		return (areas[(int) _position] != null ? areas[(int) _position].displayPoint.position : Vector3.zero);
	}

	// return camera target position
	public CameraTarget GetCamPosition(AnimalObjectPosition _position)
	{
		return (areas[(int) _position] != null ? areas[(int) _position].bestCamPos : null);
	}

	// transform of objects representing the animal region (for effects)
	public Transform GetFxPosition(AnimalObjectPosition _position)
	{
		// Falls back to this component's transform so effects still get a valid anchor.
		return (areas[(int) _position] != null ? areas[(int) _position].bestFxPosition : transform);
	}
}
