namespace Host
{
	/// <summary>
	/// The hospital's data: two animal types (the labrador free, the cat bought in the store), the
	/// therapies the diseases use with the rooms they take, and four diseases: an outpatient one
	/// found after its first therapy (its examination looks at the back through the magnifier), a
	/// preventive one, an inpatient one (a medication, then a wait in the box) and one referred
	/// until the laboratory its blood sample needs is built.
	/// </summary>
	public static partial class Data
	{
		public const string catItem = newsItem;

		/// <summary>The disease of the first patient (firstAnimals[0]).</summary>
		public const DiseaseID firstDisease = DiseaseID.D_tick_back;

		/// <summary>Seconds an inpatient waits in its box (wait_standard).</summary>
		public const float waitSeconds = 20f;

		/// <summary>
		/// The wait and the discharge are no minigames that follow another one directly.
		/// </summary>
		public static Therapy[] Therapies()
		{
			return new Therapy[]{
				Therapy(TherapyID.examination, TherapyType.examination, RoomType.examination),
				Therapy(TherapyID.pickTick_back, TherapyType.medication, RoomType.examination),
				Therapy(TherapyID.vaccination, TherapyType.medication, RoomType.examination),
				Therapy(TherapyID.xray, TherapyType.examination, RoomType.xray),
				Therapy(TherapyID.lab_bloodSample, TherapyType.sample, RoomType.laboratory),
				Therapy(TherapyID.medication_Anthelmintic, TherapyType.medication, RoomType.box),
				Therapy(TherapyID.wait_standard, TherapyType.wait, RoomType.box).Set("__duration", waitSeconds).Set("__directSwitchCapable", false),
				Therapy(TherapyID.report, TherapyType.discharge, RoomType.undef),
				Therapy(TherapyID.discharge, TherapyType.discharge, RoomType.undef).Set("__directSwitchCapable", false),
				Therapy(TherapyID.giveFood, TherapyType.care, RoomType.box),
				Therapy(TherapyID.giveWater, TherapyType.care, RoomType.box),
				Therapy(TherapyID.cleanBox, TherapyType.care, RoomType.box),
				Therapy(TherapyID.giveTreat, TherapyType.care, RoomType.box),
				Therapy(TherapyID.stroke, TherapyType.care, RoomType.box),
			};
		}

		static Therapy Therapy(TherapyID _id, TherapyType _type, RoomType _room)
		{
			return Serialized.New<Therapy>("__editorID", _id.ToString(), "__id", _id, "__type", _type, "__lexiconID", "", "rooms", new RoomType[]{ _room },
				"__symbol", Assets.Sprite("therapy_" + _id), "__buttonNormal", Assets.Sprite("button_" + _id), "__buttonHighlight", Assets.Sprite("button_" + _id + "_hl"));
		}

		public static DiseaseInfo[] Diseases()
		{
			return new DiseaseInfo[]{
				Disease(DiseaseID.D_tick_back, DiagnosisType.diagnosisAfterFirstTherapy, TherapyID.examination, TherapyID.pickTick_back, TherapyID.report)
					.Set("__positions", new ExaminationPosition[]{ Serialized.New<ExaminationPosition>("__position", AnimalObjectPosition.back, "__item", ItemType.magnifier) }),
				Disease(DiseaseID.P_vaccination, DiagnosisType.preventive, TherapyID.examination, TherapyID.vaccination, TherapyID.report),
				Disease(DiseaseID.G_intestinalparasite, DiagnosisType.diagnosisAfterFirstTherapy, TherapyID.medication_Anthelmintic, TherapyID.wait_standard, TherapyID.report),
				Disease(DiseaseID.D_borreliosis, DiagnosisType.diagnosisAfterFirstTherapy, TherapyID.lab_bloodSample, TherapyID.report),
			};
		}

		static DiseaseInfo Disease(DiseaseID _id, DiagnosisType _diagnosis, params TherapyID[] _therapies)
		{
			return Serialized.New<DiseaseInfo>("__editorID", _id.ToString(), "__id", _id, "__locaID", "DISEASE_" + _id, "__lexiconID", _id.ToString(), "__male", true, "__female", true,
				"__positions", new ExaminationPosition[]{ Serialized.New<ExaminationPosition>("__position", AnimalObjectPosition.back, "__item", ItemType.none) },
				"__therapies", _therapies, "__diagnosisType", _diagnosis, "__symptoms", new SymptomInfo[0]);
		}

		/// <summary>
		/// An animal type with its needs, its diseases and one variation of the given prefab.
		/// </summary>
		public static AnimalTypeInfo AnimalType(AnimalType _type, AnimalClass _family, string _storeID, bool _free, bool _female, UnityEngine.GameObject _prefab)
		{
			AnimalNeedsFactors needs = new AnimalNeedsFactors(new AnimalNeedsTimes());
			AnimalVariationInfo variation = Serialized.New<AnimalVariationInfo>("female", _female, "prefab", _prefab, "texture", Assets.Blank(typeof(UnityEngine.Texture2D), _type + "_tex"), "locaID", "");
			return Serialized.New<AnimalTypeInfo>("locaID", "ANIMAL_" + _type.ToString().ToUpper(), "storeID", _storeID, "icon", Assets.Sprite("icon_" + _type), "free", _free, "type", _type, "family", _family,
				"ageMin", 2, "ageMax", 60, "pulse", Serialized.New<PulseInfo>("low", 60, "high", 120, "heartFailure", 160), "factorsFood", needs, "factorsWater", new AnimalNeedsFactors(new AnimalNeedsTimes()), "factorsClean", new AnimalNeedsFactors(new AnimalNeedsTimes()),
				"diseases", new DiseaseID[]{ DiseaseID.D_tick_back, DiseaseID.P_vaccination, DiseaseID.G_intestinalparasite },
				"variations", new AnimalVariationInfo[]{ variation },
				"diseaseMaterials", new DiseaseMaterial[]{ Serialized.New<DiseaseMaterial>("symptom", Symptom.none, "matLQ", new UnityEngine.Material(), "matHQ", new UnityEngine.Material()) });
		}

		/// <summary>
		/// Needs times (seconds) of the Balancing: a full bowl lasts a minute.
		/// </summary>
		public static AnimalNeedsTimes NeedsTimes()
		{
			return Serialized.New<AnimalNeedsTimes>("__consumeTime", 60f, "__statusIncreaseTime", 30f, "__statusDecreaseTime", 60f);
		}
	}
}
