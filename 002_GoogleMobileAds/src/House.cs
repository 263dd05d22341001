/*
 * Collects a house's decoration containers and rooms from its children once, then serves
 * save/restore of the decorations and room queries for animal placement. Decoration save entries
 * carry ids made from the house id times 10000 plus the container's own id, which is how restore
 * matches them. Init is idempotent and is called from Awake, SetSavedata and GetDecos, so those
 * work even before Awake has run.
 */
using UnityEngine;
using System.Collections.ObjectModel;

[System.Serializable]
public class HouseSavedata{
	public int 						houseID;
	public DecoContainerSavedata[] 	decos;

	/// <summary>
	/// Parameterless form gives an invalid house id and an empty array, so a save built this way
	/// restores no decorations.
	/// </summary>
	public HouseSavedata(){
		houseID 	= -1;
		decos 		= new DecoContainerSavedata[0];
	}

	/// <summary>
	/// The slots start null; GetSavedata fills each one.
	/// </summary>
	public HouseSavedata(int _houseID, int _numDecos){
		houseID 	= _houseID;
		decos 		= new DecoContainerSavedata[_numDecos];
	}
}

public class House : MonoBehaviour
{
	[SerializeField]
	protected string 			editorID;
	[SerializeField]
	protected int				__id;
	public int					id	{ get { return __id;} }

	protected DecoContainer[] 	decos;
	public ReadOnlyCollection<Room> rooms	{ get; protected set;}

	protected bool initialized;

	public void Awake(){
		Init ();
	}

	public int numDecos {
		get { return decos.Length;}
	}

	public void SetSavedata(HouseSavedata _data){
		Init ();

		// With no usable data every container still receives a call, with a null entry and the
		// plain house id.
		if (_data == null || _data.decos == null) {
			for(int i=0; i<decos.Length; i++){
				decos[i].SetSavedata (id, null);
			}

			return;
		}

		for (int i = 0; i < decos.Length; i++) {
			// Example: house 3 with a container whose id is 12 looks for a saved entry with id
			// 30012; containers without a match are left unchanged.
			int thisID = decos [i].id + __id * 10000;

			for (int j = 0; j < _data.decos.Length; j++) {
				if (thisID == _data.decos[j].id) {
					decos [i].SetSavedata (thisID, _data.decos [j]);

					break;
				}
			}
		}
	}
	public HouseSavedata GetSavedata(){
		HouseSavedata save = new HouseSavedata (id, decos.Length);

		for(int i=0; i<decos.Length; i++){
			// Each container receives the same house offset used when restoring, so ids written
			// here match those looked up in SetSavedata.
			save.decos [i] = decos [i].GetSavedata (__id * 10000);
		}

		return save;
	}

	public DecoContainer GetDeco(int _index){
		return decos [_index];
	}

	/// <summary>
	/// Returns the first child room, in hierarchy order, of the given type. AnimalClass.undef skips
	/// the allowed-class check; the parameter chooses any room, only occupied, only empty and
	/// furnished, or only unfurnished.
	/// </summary>
	public Room FindFirstRoomOfType(RoomType _roomType, AnimalClass _animalClass, RoomSearchParameter _param){
		for (int i = 0; i < rooms.Count; i++) {
			if (rooms [i].roomType != _roomType) {
				continue;
			}

			if (_animalClass != AnimalClass.undef && rooms[i].IsAllowed(_animalClass) == false) {
				continue;
			}

			// if looking for box, don't search for non equipped boxes or occupied boxes
			if ((rooms [i].animal != null || rooms [i].level < 1) && _param == RoomSearchParameter.onlyEmpty) {
				continue;
			}
			// An empty box can still be claimed by an animal whose box reference points at it;
			// such boxes are skipped. The cast assumes every room of type box is an AnimalBox.
			if(_param == RoomSearchParameter.onlyEmpty && _roomType == RoomType.box && FindAnimalInBox((AnimalBox)rooms[i]) != null){
				continue;
			}

			// undef accepts any room that got this far; onlyFull needs an animal, onlyEmpty needs
			// none and unfurnished needs level below 1.
			if (_param == RoomSearchParameter.undef || (rooms [i].animal != null && _param == RoomSearchParameter.onlyFull) ||
				(rooms [i].animal == null && _param == RoomSearchParameter.onlyEmpty) ||
				(rooms [i].level < 1 && _param == RoomSearchParameter.unfurnished)) {
				
				return rooms [i];
			} 
		}

		return null;
	}
	/// <summary>
	/// Uses the same rules as an onlyEmpty box search: allowed class, no animal, level at least 1,
	/// and not referenced as another animal's box.
	/// </summary>
	public int CountFreeBoxesForAnimal(AnimalClass _animalClass){
		int count = 0;

		for (int i = 0; i < rooms.Count; i++) {
			if (rooms [i].roomType != RoomType.box || rooms [i].IsAllowed(_animalClass) == false || rooms [i].animal != null || 
				rooms [i].level < 1 || FindAnimalInBox((AnimalBox)rooms [i]) != null)
			{
				continue;
			}

			count++;
		}

		return count;
	}
	public int CountRooms(RoomType _type, int _minLevel){
		int count = 0;

		for (int i = 0; i < rooms.Count; i++) {
			if (rooms [i].roomType == _type && rooms [i].level >= _minLevel) {
				count++;
			}
		}

		return count;
	}

	/// <summary>
	/// True when any room holds an animal that has no box assigned.
	/// </summary>
	public bool HasAnimalWithoutBox(){
		for (int i = 0; i < rooms.Count; i++) {
			if (rooms [i].animal == null) {
				continue;
			}
			if (rooms [i].animal.box == null) {
				return true;
			}
		}

		return false;
	}
	/// <summary>
	/// Searches the animals currently in rooms for one whose box is the given box; returns null if
	/// none.
	/// </summary>
	public AnimalData FindAnimalInBox(AnimalBox _box){
		for (int i = 0; i < rooms.Count; i++) {
			if (rooms [i].animal == null) {
				continue;
			}
			if (rooms [i].animal.box == _box) {
				return rooms [i].animal;
			}
		}

		return null;
	}

	public void Hide(bool _hide){
	}

	/// <summary>
	/// The true argument includes inactive children, so disabled rooms and containers are still
	/// registered.
	/// </summary>
	public void Init(){
		if (initialized) {
			return;
		}

		decos = GetComponentsInChildren<DecoContainer> (true);
		rooms = new ReadOnlyCollection<Room>(GetComponentsInChildren<Room>(true));

		initialized = true;
	}

	public DecoContainer[] GetDecos(){
		Init ();

		return decos;
	}

	public void ActivateRooms(bool _activate){
		for (int i = 0; i < rooms.Count; i++) {
			rooms [i].Activate (_activate);
		}
	}
}
