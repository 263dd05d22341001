using UnityEngine;

namespace Host
{
	/// <summary>
	/// The hospital's global systems and the facility: a house holding a reception, boxes and
	/// treatment rooms, each with its furniture under its deco anchor.
	/// </summary>
	public static partial class MainScene
	{
		public static Facility facility;
		public static House house;

		static void BuildFacility()
		{
			Global<AnimalFactory>(GlobalID.animalFactory);
			Global<Diseases>(GlobalID.diseases);
			Global<MinigameManager>(GlobalID.minigames).gameObject.AddComponent<AudioSource>();
			Global<LootSpawner>(GlobalID.loot).Set("maxSimultaneousBoxes", new SeasonDependentMaximum[]{
				Serialized.New<SeasonDependentMaximum>("season", Season.none, "maximum", 0),
				Serialized.New<SeasonDependentMaximum>("season", Season.easter, "maximum", 0),
				Serialized.New<SeasonDependentMaximum>("season", Season.xmas, "maximum", 0),
			});
			Global<DecoManager>(GlobalID.decoSystem);
			Global<BoxTimer>(GlobalID.timerBox).Set("animatorBox", Animators.Plain(Make.Object("TimerBox", globals)));

			facility = Global<Facility>(GlobalID.facility);
			house = Make.Child<House>(facility.transform, "House").Set("__id", 1);
			AddRoom(DecoType.furnitureEntrance, 1);
			AddRoom(DecoType.furnitureBox, 2);
			AddRoom(DecoType.furnitureBox, 3);
			AddRoom(DecoType.furnitureExaminationroom, 4);
			AddRoom(DecoType.furnitureXrayroom, 5);
			AddRoom(DecoType.furnitureLaboratory, 6, 0);
			facility.Set("houses", new House[]{ house });
		}

		/// <summary>
		/// A room of the house with its furniture (variation 0, level 1) under its deco anchor; a room
		/// at level 0 is unfurnished, its furniture the level-1 model (an asset under its resource
		/// name) that building it places.
		/// </summary>
		public static Room AddRoom(DecoType _type, int _id, int _level = 1)
		{
			GameObject obj = Make.Object(_type + "_" + _id, house.transform);
			Room room = _type == DecoType.furnitureBox ? obj.AddComponent<AnimalBox>() : obj.AddComponent<Room>();
			Transform anchor = Make.Object("DecoAnchor", obj.transform).transform;
			room.Set("__id", _id).Set("__decoType", _type).Set("__decoAnchor", anchor).Set("__animalFamilies", new AnimalClass[]{ AnimalClass.all });
			room.Set("__decoCamTarget", Make.Child<CameraTarget>(obj.transform, "CamTarget"));
			Furniture furniture = _level > 0 ? Make.Child<Furniture>(anchor, "Furniture") : EngineHost.NewPrefab(DecoManager.GetName(_type, 0, 1)).AddComponent<Furniture>();
			furniture.Set("__id", _type).Set("__level", 1).Set("__variation", 0).Set("__standard", true);
			if(_level == 0){
				Resources.Register(furniture.name, furniture.gameObject);
			}
			return room;
		}
	}
}
