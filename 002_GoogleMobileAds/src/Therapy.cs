/*
 * Inspector record for one therapy: its ID, type, lexicon entry, duration, display sprites, and
 * the room types where it can be used, which CheckRoom tests and GetRoom resolves.
 */
using System;
using UnityEngine;

[Serializable]
public class Therapy
{
	[SerializeField]
	protected string __editorID;

	[SerializeField]
	protected TherapyID __id;
	[SerializeField]
	protected TherapyType __type;
	[SerializeField]
	protected string __lexiconID;

	[SerializeField]
	protected bool __isSpecial;
	[SerializeField]
	protected float __duration;

	[SerializeField]
	protected Sprite __symbol;
	[SerializeField]
	protected Sprite __buttonNormal;
	[SerializeField]
	protected Sprite __buttonHighlight;

	[SerializeField]
	protected RoomType[] rooms;
	/// <summary>
	/// Defaults to true unless changed in the inspector.
	/// </summary>
	[SerializeField]
	protected bool __directSwitchCapable = true;

	public TherapyID id { get { return __id; } }
	public TherapyType type { get { return __type; } }
	public string lexiconID { get { return __lexiconID; } }
	public bool isSpecial { get { return __isSpecial; } }
	public bool directSwitchCapable { get { return __directSwitchCapable; } }

	public float duration { get { return __duration; } }

	public Sprite symbol { get { return __symbol; } }
	public Sprite buttonNormal { get { return __buttonNormal; } }
	public Sprite buttonHighlight { get { return __buttonHighlight; } }



	public bool CheckRoom(Room _room)
	{
		// An empty list is treated as an error and allows no room.
		if (rooms.Length < 1)
		{
			Debug.LogError("MinigameInfo.CheckCurrentRoom: no rooms defined!");
			return false;
		}

		// Any matching entry allows the room. Undef allows every room, none allows having no room,
		// and any other entry must equal the room's type; for example, with rooms [none], a null
		// room passes and any actual room fails.
		for (int i = 0; i < rooms.Length; i++)
		{
			//all rooms
			if (rooms[i] == RoomType.undef)
			{
				return true;
			}
			//or no room
			if (rooms[i] == RoomType.none && _room == null)
			{
				return true;
			}
			//or the designated room
			if (_room != null && rooms[i] == _room.roomType)
			{
				return true;
			}
		}

		return false;
	}

	public RoomType GetRoom(Room _current)
	{
		if (rooms == null || rooms.Length <= 0)
		{
			// Without a list, the result is undef.
			return RoomType.undef;
		}

		// A leading undef resolves to the passed room's type while a room is selected; otherwise
		// the first entry is returned as it is.
		if (rooms[0] == RoomType.undef && Room.selected != null)
		{
			return _current.roomType;
		}
		return rooms[0];
	}
}
