using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The minigames: the minigame UI's screens, and one prefab per therapy, loaded by the
	/// therapy's name, built from its minigame class with the objects it looks up (colliders on the
	/// minigame and animal layers, docking points on the animals, clips, animators with their event
	/// states, particles, datasets, 3-D buttons) and blank placeholders for art; the therapies and
	/// diseases that play them.
	/// </summary>
	public static partial class MainScene
	{
		/// <summary>Layer of the minigames' own colliders (mask 1024).</summary>
		public const int layerMinigame = 10;
		/// <summary>Layer of the animals' colliders (Game.layerMaskAnimal).</summary>
		public const int layerAnimal = 9;

		public static MinigameUI minigameUI;

		static partial void BuildMinigames()
		{
			LayerMask.SetLayerName(layerMinigame, "Minigame");
			Diseases diseases = globals.GetComponentInChildren<Diseases>(true);
			diseases.Set("__therapies", Join((Therapy[])diseases.Get("__therapies"), Data.MinigameTherapies()));
			diseases.Set("__diseases", Join((DiseaseInfo[])diseases.Get("__diseases"), Data.MinigameDiseases()));
			GameObject found = FxPrefab("FxFound");
			foreach(DiseaseInfo disease in (DiseaseInfo[])diseases.Get("__diseases"))
			{
				foreach(ExaminationPosition position in disease.positions)
				{
					position.Set("__examinationSuccessPrefab", found);
				}
			}
			foreach(GameObject animal in new GameObject[]{ animalPrefab, catPrefab })
			{
				foreach(AnimalObject part in animal.GetComponentsInChildren<AnimalObject>(true))
				{
					part.gameObject.layer = layerAnimal;
				}
			}
			MinigameScreens();

			foreach(TherapyID care in new TherapyID[]{ TherapyID.giveFood, TherapyID.giveWater, TherapyID.giveTreat, TherapyID.cleanBox })
			{
				Minigame<MinigameSimpleItemDrop>(care, MinigameScreenID.none, 5, "__itemType", CareItem(care), "__startNextTherapy", false);
			}
			Medication(TherapyID.medication_Antibiotic, ItemType.antibiotic);
			Medication(TherapyID.medication_Antacid, ItemType.antacid);
			Medication(TherapyID.medication_Painkiller, ItemType.painkiller);
			Medication(TherapyID.medication_Anthelmintic, ItemType.anthelmintic);
			Medication(TherapyID.vaccination, ItemType.vaccine);
			// The blood sample: the syringe dropped on the front leg.
			Minigame<MinigameSimpleItemDrop>(TherapyID.lab_bloodSample, MinigameScreenID.none, 10, "__itemType", ItemType.syringe, "__itemTargets", new AnimalObjectPosition[]{ AnimalObjectPosition.leg_fore });

			Spirometry();
			Weigh();
			Cardio();
			Rub();
			Disinfection();
			Pick();
			Examination();
			Bandage();
			Suturation();
			Wash();
			Ultrasonic();
			XRay();

			Minigame<MinigameStroke>(TherapyID.stroke, MinigameScreenID.none, 5, "__startNextTherapy", false);

			Minigame<MinigameReport>(TherapyID.report, MinigameScreenID.report, 0, "__animalTarget", AnimalTargetType.undef);

			Minigame<MinigameDischarge>(TherapyID.discharge, MinigameScreenID.none, 0, "fxPrefabHealed", FxPrefab("FxHealed"), "fxPrefabReferred", FxPrefab("FxReferred"));
		}

		/// <summary>
		/// Spirometry: the device docks in front of the animal's spirometry camera target; its plane
		/// (on the minigame layer) sets the slider by the height of the finger.
		/// </summary>
		static void Spirometry()
		{
			MinigameSpirometry game = Minigame<MinigameSpirometry>(TherapyID.spirometry, MinigameScreenID.spirometry, 10, "targetValueGood", 0.7f,
				"clipGood", Assets.Animation("ball_good", 1f));
			Transform dock = Device(game, AnimalObjectType.spirometryPosition);
			Animation ball = Make.Child<Animation>(dock, "Ball");
			ball.AddClip(Assets.Animation("ball_good", 1f), "ball_good");
			ParticleSystem particles = Make.Child<ParticleSystem>(dock, "Success").Set("playOnAwake", false).Set("loop", false).Set("duration", 0.5f).Set("startLifetime", 0.5f);
			game.Set("animationSlider", Clip(dock, "slider")).Set("animationBall", ball).Set("particlesSuccess", particles);
		}

		/// <summary>
		/// Weigh: the scale docks at the animal's weigh camera target; its plane sets the slider by
		/// the finger's sideways place; two green and two red lights.
		/// </summary>
		static void Weigh()
		{
			MinigameWeigh game = Minigame<MinigameWeigh>(TherapyID.weigh, MinigameScreenID.weigh, 10);
			Transform dock = Device(game, AnimalObjectType.weighPosition);
			game.Set("animationScale", Clip(dock, "scale")).Set("animationSlider", Clip(dock, "slider")).Set("animationSlider02", Clip(dock, "slider02"))
				.Set("lightGreen", new GameObject[]{ Make.Object("Green0", dock), Make.Object("Green1", dock) })
				.Set("lightRed", new GameObject[]{ Make.Object("Red0", dock), Make.Object("Red1", dock) });
		}

		/// <summary>
		/// Cardio: the treadmill in the examination room; the start, speed and stop buttons, four
		/// level bars (a bad heart turns the monitor yellow at the third and red at the fourth) and
		/// the monitor dock at the room's camera target, in front of the camera.
		/// </summary>
		static void Cardio()
		{
			Animation treadmill = Clip(Room(RoomType.examination).transform, "Treadmill");
			treadmill.gameObject.AddComponent<SpecialObject>().Set("__type", SpecialObjectType.cardioTreadmill);
			MinigameCardio game = Minigame<MinigameCardio>(TherapyID.cardiogram, MinigameScreenID.cardiogram, 10, "timeForLevel", 1f,
				"soundsTreadmill", new AudioClip[]{ Assets.Clip("treadmill_start", 1f), Assets.Clip("treadmill_loop", 1f), Assets.Clip("treadmill_stop", 1f) });
			Transform dock = Make.Object("DockingPoint", game.transform).transform;
			game.Set("dockingPoint", dock).Set("levelBars", new GameObject[]{ Make.Object("Bar1", dock), Make.Object("Bar2", dock), Make.Object("Bar3", dock), Make.Object("Bar4", dock) })
				.Set("imgMonitor", new GameObject[]{ Monitor(dock, "Monitor0"), Monitor(dock, "Monitor1") })
				.Set("btnStart", Button3D(dock, Button3DType.cardio_start, -0.6f)).Set("btnSpeed", Button3D(dock, Button3DType.cardio_speed, 0f)).Set("btnStop", Button3D(dock, Button3DType.cardio_stop, 0.6f))
				.Set("particlesSuccess", Make.Child<ParticleSystem>(dock, "Success").Set("playOnAwake", false).Set("loop", false).Set("duration", 0.5f).Set("startLifetime", 0.5f));
		}

		static GameObject Monitor(Transform _parent, string _name)
		{
			Renderer renderer = Make.Child<Renderer>(_parent, _name);
			renderer.material = new Material();
			return renderer.gameObject;
		}

		/// <summary>
		/// A 3-D button on the minigame layer, two units in front of the docking point, beside its
		/// middle by _x.
		/// </summary>
		static Button3D Button3D(Transform _dock, Button3DType _type, float _x)
		{
			Button3D button = Make.Child<Button3D>(_dock, _type.ToString());
			button.gameObject.layer = layerMinigame;
			button.transform.localPosition = new Vector3(_x, -0.3f, 2f);
			button.transform.localScale = new Vector3(0.4f, 0.3f, 0.05f);
			button.gameObject.AddComponent<BoxCollider>();
			return button.Set("__type", _type);
		}

		/// <summary>
		/// The minigame's docking point with its plane, and the animals' camera target of the type
		/// (in front of the animal) where it docks.
		/// </summary>
		static Transform Device(IMinigame _game, AnimalObjectType _target)
		{
			DockTarget(_target, AnimalObjectPosition.animal);
			Transform dock = Make.Object("DockingPoint", _game.transform).transform;
			_game.Set("dockingPoint", dock).Set("objPlane", Plane(dock));
			return dock;
		}

		/// <summary>
		/// The animals' camera target of the type at the position: where a tool docks and the
		/// camera looks from, in front of the animal.
		/// </summary>
		static void DockTarget(AnimalObjectType _type, AnimalObjectPosition _pos)
		{
			foreach(GameObject animal in new GameObject[]{ animalPrefab, catPrefab })
			{
				Transform target = AnimalPart(animal, _type, _pos).transform;
				target.gameObject.AddComponent<CameraTarget>();
				target.localPosition = new Vector3(0f, 0.5f, -3f);
			}
		}

		/// <summary>
		/// Rub (ointment on the back): the ointment dropped on the animal, the tool's plane with its
		/// placement, rub and removal clips docks at the back.
		/// </summary>
		static void Rub()
		{
			string[] clips = new string[]{ "place", "rub", "remove" };
			MinigameRub game = Minigame<MinigameRub>(TherapyID.ointment_back, MinigameScreenID.rub, 10, "__itemType", ItemType.ointment,
				"__itemTargets", new AnimalObjectPosition[]{ AnimalObjectPosition.back }, "dockingPositionType", AnimalObjectType.rubPosition,
				"dockingPosition", AnimalObjectPosition.back, "clips", clips);
			DockTarget(AnimalObjectType.rubPosition, AnimalObjectPosition.back);
			Transform dock = Make.Object("DockingPoint", game.transform).transform;
			GameObject plane = Plane(dock);
			plane.name = "plane";
			Animation animation = plane.AddComponent<Animation>();
			foreach(string clip in clips)
			{
				animation.AddClip(Assets.Animation(clip, 1f), clip);
			}
			game.Set("dockingPoint", dock).Set("compabilityObjects", new CompabilityObjects[]{ Compatible(plane) });
		}

		/// <summary>
		/// Disinfection of the back: the germicide dropped on the animal; three spots (on the
		/// minigame layer) before the tool's plane (on the animal layer) dock at the back; the tool's
		/// animator dabs, and its finish state sends Remove as it ends.
		/// </summary>
		static void Disinfection()
		{
			MinigameDisinfection game = Minigame<MinigameDisinfection>(TherapyID.disinfection_back, MinigameScreenID.disinfection, 10, "__itemType", ItemType.germicide,
				"__itemTargets", new AnimalObjectPosition[]{ AnimalObjectPosition.back }, "dockingPositionType", AnimalObjectType.disinfectionPosition,
				"dockingPosition", AnimalObjectPosition.back);
			DockTarget(AnimalObjectType.disinfectionPosition, AnimalObjectPosition.back);
			Transform dock = Make.Object("DockingPoint", game.transform).transform;
			DisinfectionSet set = Make.Child<DisinfectionSet>(dock, "Set");
			set.plane = Plane(set.transform);
			set.plane.layer = layerAnimal;
			set.plane.transform.localPosition = new Vector3(0f, 0f, 2.2f);
			set.points = new DisinfectionPoint[3];
			for(int i=0; i<3; ++i)
			{
				set.points[i] = Make.Child<DisinfectionPoint>(set.transform, "Point" + i);
				set.points[i].gameObject.layer = layerMinigame;
				set.points[i].transform.localPosition = new Vector3(0.3f * (i - 1), 0f, 2f);
				set.points[i].transform.localScale = new Vector3(0.15f, 0.15f, 0.05f);
				set.points[i].gameObject.AddComponent<BoxCollider>();
				set.points[i].Set("spot", Make.Object("Spot", set.points[i].transform, false));
				Make.Fill(set.points[i]);
			}
			GameObject tool = Make.Object("Tool", dock);
			AnimatorController controller = new AnimatorController();
			AnimatorState idle = controller.AddState("idle", 1f, true);
			AnimatorState dab = controller.AddState("dab", 0.3f, true);
			AnimatorState finish = controller.AddState("finish", 0.5f, false, AnimatorEvent(MinigameAnimatorEventType.Remove));
			AnimatorState gone = controller.AddState("gone", 1f, true);
			controller.AddTransition(idle, finish, -1f, new AnimatorCondition(AnimatorConditionMode.If, "finish"));
			controller.AddTransition(dab, finish, -1f, new AnimatorCondition(AnimatorConditionMode.If, "finish"));
			controller.AddTransition(idle, dab, -1f, new AnimatorCondition(AnimatorConditionMode.If, "dab"));
			controller.AddTransition(dab, idle, -1f, new AnimatorCondition(AnimatorConditionMode.IfNot, "dab"));
			controller.AddTransition(finish, gone, 1f);
			Animator animator = tool.AddComponent<Animator>();
			animator.runtimeAnimatorController = controller;
			game.Set("dockingPoint", dock).Set("toolAnimator", animator).Set("compabilityObjects", new CompabilityObjects[]{ Compatible(set.gameObject) });
		}

		/// <summary>
		/// Picking the tick off the back: the tweezers dropped on the animal; the start, the line and
		/// the target (on the minigame layer) and the tool with its clips dock at the back.
		/// </summary>
		static void Pick()
		{
			string[] clips = new string[]{ "place", "pick", "remove" };
			MinigamePick game = Minigame<MinigamePick>(TherapyID.pickTick_back, MinigameScreenID.pick, 10, "__itemType", ItemType.tweezers,
				"__itemTargets", new AnimalObjectPosition[]{ AnimalObjectPosition.back }, "dockingPositionType", AnimalObjectType.tickPosition,
				"dockingPosition", AnimalObjectPosition.back, "clips", clips);
			DockTarget(AnimalObjectType.tickPosition, AnimalObjectPosition.back);
			Transform dock = Make.Object("DockingPoint", game.transform).transform;
			game.dockingPoint = dock;
			game.colStart = Box(dock, "Start", new Vector3(-0.4f, 0f, 2f), new Vector3(0.15f, 0.15f, 0.05f));
			game.colLine = Box(dock, "Line", new Vector3(0f, 0f, 2f), new Vector3(0.8f, 0.1f, 0.05f));
			game.colTarget = Box(dock, "Target", new Vector3(0.4f, 0f, 1.95f), new Vector3(0.15f, 0.15f, 0.05f));
			game.transReward = game.colTarget.transform;
			game.animation = Make.Child<Animation>(dock, "Tool");
			foreach(string clip in clips)
			{
				game.animation.AddClip(Assets.Animation(clip, 1f), clip);
			}
		}

		/// <summary>
		/// Examination: the animals' examination areas (the back, seen from every side) on their
		/// objects, the examination screen with its icons and toggle (its checked and unchecked buttons
		/// toggle it), and the effect of a found area.
		/// </summary>
		static void Examination()
		{
			foreach(GameObject animal in new GameObject[]{ animalPrefab, catPrefab })
			{
				Transform objects = animal.GetComponentInChildren<AnimalObjects>(true).transform;
				CameraTarget cam = Make.Child<CameraTarget>(objects, "ExaminationCam_back");
				cam.transform.localPosition = new Vector3(0f, 0.8f, -2.5f);
				// The back faces its camera, so it is also seen (its collider on) from there.
				Transform orientation = Make.Object("Orientation_back", objects).transform;
				orientation.localRotation = Quaternion.Euler(0f, 180f, 0f);
				ExaminationTestPoint point = Serialized.New<ExaminationTestPoint>("orientationIndicator", orientation,
					"camPosition", cam, "fxPosition", Make.Object("Fx_back", objects).transform, "maxAngleToCam", 179.9f);
				objects.gameObject.AddComponent<ExaminationAreas>().Set("__areas", new ExaminationArea[]{ Serialized.New<ExaminationArea>("editorID", "back",
					"position", AnimalObjectPosition.back, "testPoints", new ExaminationTestPoint[]{ point }, "displayPoint", point.fxPosition) });
			}
			Minigame<MinigameExamination>(TherapyID.examination, MinigameScreenID.examination, 10, "prefabFxRight", FxPrefab("FxRight"), "prefabFxWrong", FxPrefab("FxWrong"));
			ExaminationScreen screen = Make.Child<RectTransform>(minigameUI.transform.Find("Screens"), "Screen_examination").gameObject.AddComponent<ExaminationScreen>();
			screen.Set("__id", MinigameScreenID.examination).Set("iconPrefab", Make.Child<RectTransform>(screen.transform, "Icon").gameObject.AddComponent<Image>().gameObject);
			screen.toggleButton = Make.Child<ToggleButton>(screen.transform, "toggle_examination_areas");
			screen.toggleButton.btnChecked = Make.Button(screen.toggleButton.transform, "checked", screen.toggleButton, "Toggle");
			screen.toggleButton.btnUnchecked = Make.Button(screen.toggleButton.transform, "unchecked", screen.toggleButton, "Toggle");
			Make.Fill(screen);
		}

		/// <summary>
		/// Bandage of the fore leg: the bandage dropped on the animal; the tool with its placement,
		/// wrapping and removal clips and the sphere to circle (on the minigame layer) dock at the leg;
		/// the animals' bandage shows once it is done.
		/// </summary>
		static void Bandage()
		{
			string[] clips = new string[]{ "place", "wrap", "remove" };
			MinigameBandage game = Minigame<MinigameBandage>(TherapyID.bandage_fore, MinigameScreenID.bandage, 10, "__itemType", ItemType.bandage,
				"__itemTargets", new AnimalObjectPosition[]{ AnimalObjectPosition.leg_fore }, "dockingPositionType", AnimalObjectType.bandagePosition,
				"dockingPosition", AnimalObjectPosition.leg_fore, "clips", clips, "targetSymptom", Symptom.mesh_bandage_fore);
			DockTarget(AnimalObjectType.bandagePosition, AnimalObjectPosition.leg_fore);
			Extension(Symptom.mesh_bandage_fore);
			Transform dock = Make.Object("DockingPoint", game.transform).transform;
			SphereCollider sphere = Make.Child<SphereCollider>(dock, "sphere");
			sphere.gameObject.layer = layerMinigame;
			sphere.transform.localPosition = new Vector3(0f, 0f, 2f);
			sphere.transform.localScale = Vector3.one * 0.6f;
			Animation animation = Make.Child<Animation>(dock, "Tool");
			foreach(string clip in clips)
			{
				animation.AddClip(Assets.Animation(clip, 1f), clip);
			}
			game.Set("compabilityObjects", new CompabilityObjects[]{ Compatible(dock.gameObject, sphere.gameObject) });
		}

		/// <summary>
		/// Suturation of the fore leg: the thread dropped on the animal; the wound's two sides (on the
		/// minigame layer) and the needle's animator dock at the leg; its states follow "stitch" and
		/// send stitch1-3 as they end, the last one then done.
		/// </summary>
		static void Suturation()
		{
			MinigameSuturation game = Minigame<MinigameSuturation>(TherapyID.suturation_fore, MinigameScreenID.suturation, 10, "__itemType", ItemType.thread,
				"__itemTargets", new AnimalObjectPosition[]{ AnimalObjectPosition.leg_fore }, "dockingPositionType", AnimalObjectType.suturationPosition,
				"dockingPosition", AnimalObjectPosition.leg_fore, "stitchMaterials", new Symptom[]{ Symptom.none, Symptom.none, Symptom.none, Symptom.none });
			DockTarget(AnimalObjectType.suturationPosition, AnimalObjectPosition.leg_fore);
			Transform dock = Make.Object("DockingPoint", game.transform).transform;
			AnimatorController controller = new AnimatorController();
			AnimatorState previous = controller.AddState("idle", 1f, true);
			AnimatorState idle = previous;
			foreach(MinigameAnimatorEventType stitch in new MinigameAnimatorEventType[]{ MinigameAnimatorEventType.stitch1, MinigameAnimatorEventType.stitch2, MinigameAnimatorEventType.stitch3 })
			{
				AnimatorState state = controller.AddState(stitch.ToString(), 0.3f, false, AnimatorEvent(stitch));
				controller.AddTransition(previous, state, -1f, new AnimatorCondition(AnimatorConditionMode.Equals, "stitch", (int)stitch));
				controller.AddTransition(state, idle, -1f, new AnimatorCondition(AnimatorConditionMode.Equals, "stitch", 0));
				previous = state;
			}
			AnimatorState done = controller.AddState("done", 0.3f, false, AnimatorEvent(MinigameAnimatorEventType.done));
			controller.AddTransition(previous, done, 1f);
			controller.AddTransition(done, controller.AddState("sewn", 1f, true), 1f);
			Animator animator = Make.Object("Needle", dock).AddComponent<Animator>();
			animator.runtimeAnimatorController = controller;
			game.Set("dockingPoint", dock).Set("animator", animator)
				.Set("colLeft", Box(dock, "Left", new Vector3(-0.3f, 0f, 2f), new Vector3(0.3f, 0.3f, 0.05f)))
				.Set("colRight", Box(dock, "Right", new Vector3(0.3f, 0f, 2f), new Vector3(0.3f, 0.3f, 0.05f)));
		}

		/// <summary>
		/// Wash: the shampoo dropped on the animal; the plane to rub and three soap bubbles dock at
		/// the back; the effect plays its placement and finish clips; the animals' dirt (the scurf)
		/// goes when the wash is finished.
		/// </summary>
		static void Wash()
		{
			AnimationClip placement = Assets.Animation("placement", 1f), finish = Assets.Animation("finish", 1f);
			MinigameWash game = Minigame<MinigameWash>(TherapyID.wash, MinigameScreenID.rub, 10, "__itemType", ItemType.shampoo,
				"__itemTargets", new AnimalObjectPosition[]{ AnimalObjectPosition.back }, "dockingPositionType", AnimalObjectType.rubPosition,
				"dockingPosition", AnimalObjectPosition.back, "clipPlacement", placement, "clipFinish", finish, "hideSymptomsOnFinish", new Symptom[]{ Symptom.texture_scurf });
			Extension(Symptom.texture_scurf);
			Transform dock = Make.Object("DockingPoint", game.transform).transform;
			GameObject plane = Plane(dock);
			plane.name = "plane";
			Animation fx = Make.Child<Animation>(dock, "Fx");
			fx.AddClip(placement, placement.name);
			fx.AddClip(finish, finish.name);
			List<GameObject> objects = new List<GameObject>{ plane };
			for(int i=0; i<3; ++i)
			{
				BubblePosition bubble = Make.Child<BubblePosition>(dock, "Bubble" + i);
				Make.Child<Renderer>(bubble.transform, "Mesh");
				Animation animation = bubble.gameObject.AddComponent<Animation>();
				foreach(string clip in new string[]{ "aniShow", "aniStay", "aniRemove" })
				{
					AnimationClip blank = Assets.Animation(clip, clip == "aniStay" ? 2f : 0.5f);
					animation.AddClip(blank, clip);
					bubble.Set(clip, blank);
				}
				bubble.Set("materials", new Material[]{ new Material() });
				objects.Add(bubble.gameObject);
			}
			game.Set("dockingPoint", dock).Set("fxAnimation", fx).Set("compabilityObjects", new CompabilityObjects[]{ Compatible(objects.ToArray()) });
		}

		/// <summary>
		/// Ultrasonic at the back: the probe's plane, monitor, noise and the target's flip-book dock
		/// at the back; the probe's animator sends start when placed (and when finished), down when
		/// lowered and up when raised.
		/// </summary>
		static void Ultrasonic()
		{
			MinigameUltrasonic game = Minigame<MinigameUltrasonic>(TherapyID.ultrasonic, MinigameScreenID.ultrasonic, 10, "dockingPositionType", AnimalObjectType.ultrasonicPosition);
			DockTarget(AnimalObjectType.ultrasonicPosition, AnimalObjectPosition.back);
			Transform dock = Make.Object("DockingPoint", game.transform).transform;
			MinigameUltrasonicTarget target = Make.Child<RectTransform>(dock, "Target").gameObject.AddComponent<Image>().gameObject.AddComponent<MinigameUltrasonicTarget>();
			target.Set("fps", 10f).Set("frameSprites", new Sprite[]{ Assets.Sprite("ultrasonic_0"), Assets.Sprite("ultrasonic_1") });
			UltrasonicDataset dataset = Serialized.New<UltrasonicDataset>("_editorID", "gastritis_bad", "__animalFamily", AnimalClass.all, "__symptom", Symptom.ultrasonic_gastritis_bad,
				"__dockingPosition", AnimalObjectPosition.back, "__targetObject", target.gameObject, "__direction", 0.4f);
			AnimatorController controller = new AnimatorController();
			AnimatorState idle = controller.AddState("idle", 1f, true);
			AnimatorState placing = controller.AddState("placing", 0.3f, false, AnimatorEvent(MinigameAnimatorEventType.start));
			AnimatorState ready = controller.AddState("ready", 1f, true);
			AnimatorState lowering = controller.AddState("lowering", 0.3f, false, AnimatorEvent(MinigameAnimatorEventType.down));
			AnimatorState down = controller.AddState("down", 1f, true);
			AnimatorState raising = controller.AddState("raising", 0.3f, false, AnimatorEvent(MinigameAnimatorEventType.up));
			AnimatorState finishing = controller.AddState("finishing", 0.3f, false, AnimatorEvent(MinigameAnimatorEventType.start));
			controller.AddTransition(idle, placing, -1f, new AnimatorCondition(AnimatorConditionMode.If, "start"));
			controller.AddTransition(placing, ready, 1f);
			controller.AddTransition(ready, finishing, -1f, new AnimatorCondition(AnimatorConditionMode.If, "finished"));
			controller.AddTransition(ready, lowering, -1f, new AnimatorCondition(AnimatorConditionMode.If, "down"));
			controller.AddTransition(lowering, down, 1f);
			controller.AddTransition(down, raising, -1f, new AnimatorCondition(AnimatorConditionMode.IfNot, "down"));
			controller.AddTransition(raising, ready, 1f);
			controller.AddTransition(finishing, controller.AddState("end", 1f, true), 1f);
			Animator animator = Make.Object("Probe", dock).AddComponent<Animator>();
			animator.runtimeAnimatorController = controller;
			game.Set("dockingPoint", dock).Set("objPlane", Plane(dock)).Set("noise", Make.Object("Noise", dock)).Set("animator", animator)
				.Set("monitorImage", Make.Child<RectTransform>(dock, "Monitor").gameObject.AddComponent<Image>()).Set("animationProbeRotation", Clip(dock, "probe_rotation"))
				.Set("datasets", new UltrasonicDataset[]{ dataset });
		}

		/// <summary>
		/// X-ray: the x-ray room's device (its width clip moves the carriage sideways, its depth clip
		/// the sensor with the projector forwards, its height clip lowers it), the arrow and scan
		/// buttons docked in front of the camera, the picture and console clips; the target is the
		/// animals' x-ray position at the back, where the swallowed object is seen; the projector's
		/// light is red far from it, yellow near and green over it.
		/// </summary>
		static void XRay()
		{
			foreach(GameObject animal in new GameObject[]{ animalPrefab, catPrefab })
			{
				AnimalPart(animal, AnimalObjectType.xRayPosition, AnimalObjectPosition.back);
			}
			Transform room = Room(RoomType.xray).transform;
			Animation width = Special(room, SpecialObjectType.xRayObjWidth, Assets.Animation("width", 1f).Move(new Vector3(-1f, 2f, 0f), new Vector3(1f, 2f, 0f)));
			Animation depth = Special(width.transform, SpecialObjectType.xRayObjDepth, Assets.Animation("depth", 1f).Move(new Vector3(0f, 0f, -1f), new Vector3(0f, 0f, 1f)));
			Special(depth.transform, SpecialObjectType.xRayObjHeight, Assets.Animation("height", 1f));
			Projector projector = Make.Child<Projector>(depth.transform, "Projector");
			projector.gameObject.AddComponent<SpecialObject>().Set("__type", SpecialObjectType.xRayProjector);
			projector.material = new Material();

			AnimationClip fade = Assets.Animation("fade_out_console", 0.5f), show = Assets.Animation("show_picture", 1f);
			MinigameXRay game = Minigame<MinigameXRay>(TherapyID.xray, MinigameScreenID.xray, 10, "speed", new Vector2(0.5f, 0.5f), "distTargetMax", 0.2f, "distYellowMax", 0.6f,
				"colorRed", Color.red, "colorYellow", Color.yellow, "colorGreen", Color.green,
				"clip_fade_out_console", fade, "clip_show_picture", show,
				"datasets", new XRayDataset[]{ Serialized.New<XRayDataset>("_editorID", "foreignobject_swallowed", "__animalFamily", AnimalClass.all, "__symptom", Symptom.xray_foreignobject_swallowed_1, "__photo", Assets.Sprite("xray_photo"), "__targetPosition", AnimalObjectPosition.back) });
			Transform dock = Make.Object("DockingPoint", game.transform).transform;
			Animation console = Make.Child<Animation>(dock, "Console");
			console.AddClip(fade, fade.name);
			console.AddClip(show, show.name);
			game.Set("dockingPoint", dock).Set("animation", console).Set("picture", Make.Child<RectTransform>(dock, "Picture").gameObject.AddComponent<Image>());
			Button3D(dock, Button3DType.xray_left, -0.8f);
			Button3D(dock, Button3DType.xray_right, -0.4f);
			Button3D(dock, Button3DType.xray_forward, 0f);
			Button3D(dock, Button3DType.xray_backward, 0.4f);
			Button3D(dock, Button3DType.xray_scan, 0.8f);
		}

		/// <summary>
		/// A room's special object of the type: an Animation playing the clip.
		/// </summary>
		static Animation Special(Transform _parent, SpecialObjectType _type, AnimationClip _clip)
		{
			Animation animation = Make.Child<Animation>(_parent, _type.ToString());
			animation.clip = _clip;
			animation.playAutomatically = false;
			animation.gameObject.AddComponent<SpecialObject>().Set("__type", _type);
			return animation;
		}

		/// <summary>
		/// A part of the animals shown while they have the symptom.
		/// </summary>
		static void Extension(Symptom _symptom)
		{
			foreach(GameObject animal in new GameObject[]{ animalPrefab, catPrefab })
			{
				Make.Child<AnimalExtension>(animal.transform, _symptom.ToString()).Set("__type", _symptom);
			}
		}

		static MinigameAnimatorEvents AnimatorEvent(MinigameAnimatorEventType _type)
		{
			MinigameAnimatorEvents behaviour = ScriptableObject.CreateInstance<MinigameAnimatorEvents>();
			behaviour.type = _type;
			return behaviour;
		}

		/// <summary>
		/// A box collider on the minigame layer.
		/// </summary>
		static BoxCollider Box(Transform _parent, string _name, Vector3 _position, Vector3 _size)
		{
			BoxCollider box = Make.Child<BoxCollider>(_parent, _name);
			box.gameObject.layer = layerMinigame;
			box.transform.localPosition = _position;
			box.transform.localScale = _size;
			return box;
		}

		/// <summary>
		/// The objects a tool minigame uses for every animal.
		/// </summary>
		static CompabilityObjects Compatible(params GameObject[] _objects)
		{
			return Serialized.New<CompabilityObjects>("__editorID", "all", "type", AnimalType.all, "__AnimalClass", AnimalClass.all, "__objects", _objects);
		}

		/// <summary>
		/// An Animation with one clip of the name.
		/// </summary>
		static Animation Clip(Transform _parent, string _name)
		{
			Animation animation = Make.Child<Animation>(_parent, _name);
			animation.clip = Assets.Animation(_name, 1f);
			return animation;
		}

		/// <summary>
		/// A plane the finger moves on: a thin box on the minigame layer, two units in front of the
		/// docking point (where the camera stands), one unit wide and high.
		/// </summary>
		static GameObject Plane(Transform _dock)
		{
			GameObject plane = Make.Object("Plane", _dock);
			plane.layer = layerMinigame;
			plane.transform.localPosition = new Vector3(0f, 0f, 2f);
			plane.transform.localScale = new Vector3(1f, 1f, 0.01f);
			plane.AddComponent<BoxCollider>();
			return plane;
		}

		static T[] Join<T>(T[] _first, T[] _second)
		{
			T[] all = new T[_first.Length + _second.Length];
			_first.CopyTo(all, 0);
			_second.CopyTo(all, _first.Length);
			return all;
		}

		/// <summary>
		/// A medication: its item dropped on the animal's head.
		/// </summary>
		static void Medication(TherapyID _therapy, ItemType _item)
		{
			Minigame<MinigameSimpleItemDrop>(_therapy, MinigameScreenID.none, 10, "__itemType", _item, "__itemTargets", new AnimalObjectPosition[]{ AnimalObjectPosition.head });
		}

		static ItemType CareItem(TherapyID _care)
		{
			switch(_care)
			{
				case TherapyID.giveFood: return ItemType.food;
				case TherapyID.giveWater: return ItemType.water;
				case TherapyID.giveTreat: return ItemType.treat;
			}
			return ItemType.clean;
		}

		/// <summary>
		/// The minigame UI's screens: a help screen (pointing hand and its alternate) for each
		/// minigame that shows one.
		/// </summary>
		static void MinigameScreens()
		{
			minigameUI = canvas.GetComponentInChildren<MinigameUI>(true);
			GameObject screens = Make.Object("Screens", minigameUI.transform);
			minigameUI.Set("screensParent", screens);
			ReportScreen(screens.transform);
			for(MinigameScreenID id = MinigameScreenID.rub; id < MinigameScreenID.COUNT; ++id)
			{
				SimpleHelpScreen screen = Make.Child<SimpleHelpScreen>(screens.transform, "Screen_" + id);
				screen.Set("__id", id);
				screen.helpObject = Make.Child<RectTransform>(screen.transform, "Help").gameObject;
				screen.helpObjectAlternate = Make.Child<RectTransform>(screen.transform, "HelpAlternate").gameObject;
			}
		}

		/// <summary>
		/// The prefab of a therapy's minigame, registered under the therapy's name: the minigame
		/// with its settings (name and value pairs), an AudioSource, and blanks for what is left.
		/// </summary>
		public static T Minigame<T>(TherapyID _therapy, MinigameScreenID _screen, int _xp, params object[] _settings) where T : IMinigame
		{
			GameObject prefab = EngineHost.NewPrefab(_therapy.ToString());
			prefab.AddComponent<AudioSource>();
			T game = prefab.AddComponent<T>();
			game.Set("__therapy", _therapy).Set("screenID", _screen).Set("rewardXP", _xp).Set("locaHint", "HINT_" + _therapy.ToString().ToUpper());
			for(int i=0; i<_settings.Length; i+=2)
			{
				game.Set((string)_settings[i], _settings[i+1]);
			}
			Make.Fill(game);
			Resources.Register(_therapy.ToString(), prefab);
			return game;
		}

		/// <summary>
		/// An effect that ends with its particles.
		/// </summary>
		static GameObject FxPrefab(string _name)
		{
			GameObject prefab = EngineHost.NewPrefab(_name);
			Fx fx = prefab.AddComponent<Fx>();
			fx.destroyOn = FxDestructionType.particlesDone;
			fx.particles = prefab.AddComponent<ParticleSystem>().Set("duration", 1f).Set("loop", false).Set("startLifetime", 0.5f);
			return prefab;
		}
	}
}

namespace Host
{
	public static partial class Data
	{
		/// <summary>
		/// The therapies of the minigames that the hospital's diseases do not use, with the rooms
		/// they take.
		/// </summary>
		public static Therapy[] MinigameTherapies()
		{
			return new Therapy[]{
				Therapy(TherapyID.medication_Antibiotic, TherapyType.medication, RoomType.box),
				Therapy(TherapyID.medication_Antacid, TherapyType.medication, RoomType.box),
				Therapy(TherapyID.medication_Painkiller, TherapyType.medication, RoomType.box),
				Therapy(TherapyID.spirometry, TherapyType.examination, RoomType.examination),
				Therapy(TherapyID.weigh, TherapyType.examination, RoomType.examination),
				Therapy(TherapyID.cardiogram, TherapyType.examination, RoomType.examination),
				Therapy(TherapyID.ointment_back, TherapyType.medication, RoomType.examination),
				Therapy(TherapyID.disinfection_back, TherapyType.medication, RoomType.examination),
				Therapy(TherapyID.bandage_fore, TherapyType.medication, RoomType.examination),
				Therapy(TherapyID.suturation_fore, TherapyType.medication, RoomType.examination),
				Therapy(TherapyID.wash, TherapyType.medication, RoomType.examination),
				Therapy(TherapyID.ultrasonic, TherapyType.examination, RoomType.examination),
			};
		}

		/// <summary>
		/// Diseases whose therapies play the minigames: gastritis takes three medications in the box,
		/// heartburn the antacid and a wait in the box, a mosquito bite only the report; bronchitis spirometry, flatulence the weigh, a heart disease the cardiogram twice (a bad heart the first time, the check after), eczema the ointment, a skin rash the disinfection, fleas the pick, a bruise the bandage (worn after), a wound the suturation, dandruff the wash (scurf before), constipation the ultrasonic, a swallowed object the x-ray (each with the symptom its data set is chosen by).
		/// </summary>
		public static DiseaseInfo[] MinigameDiseases()
		{
			return new DiseaseInfo[]{
				Disease(DiseaseID.G_gastritis, DiagnosisType.diagnosisAfterFirstTherapy, TherapyID.medication_Antibiotic, TherapyID.medication_Antacid, TherapyID.medication_Painkiller, TherapyID.report),
				Disease(DiseaseID.G_heartburn, DiagnosisType.diagnosisAfterFirstTherapy, TherapyID.medication_Antacid, TherapyID.wait_standard, TherapyID.report),
				Disease(DiseaseID.H_mosquitobite, DiagnosisType.diagnosisAfterFirstTherapy, TherapyID.report),
				Disease(DiseaseID.I_bronchitis, DiagnosisType.diagnosisAfterFirstTherapy, TherapyID.spirometry, TherapyID.report),
				Disease(DiseaseID.G_flatulence, DiagnosisType.diagnosisAfterFirstTherapy, TherapyID.weigh, TherapyID.report),
				Disease(DiseaseID.C_heartdisease, DiagnosisType.diagnosisAfterFirstTherapy, TherapyID.cardiogram, TherapyID.cardiogram, TherapyID.report).Set("__symptoms", Symptoms(Symptom.cardiogram_bad, -1, 0)),
				Disease(DiseaseID.D_eczema, DiagnosisType.diagnosisAfterFirstTherapy, TherapyID.ointment_back, TherapyID.report),
				Disease(DiseaseID.D_skinrash, DiagnosisType.diagnosisAfterFirstTherapy, TherapyID.disinfection_back, TherapyID.report),
				Disease(DiseaseID.D_flea, DiagnosisType.diagnosisAfterFirstTherapy, TherapyID.pickTick_back, TherapyID.report),
				Disease(DiseaseID.H_bruise_fore, DiagnosisType.diagnosisAfterFirstTherapy, TherapyID.bandage_fore, TherapyID.report).Set("__symptoms", Symptoms(Symptom.mesh_bandage_fore, 1, -1)),
				Disease(DiseaseID.H_wound_fore, DiagnosisType.diagnosisAfterFirstTherapy, TherapyID.suturation_fore, TherapyID.report),
				Disease(DiseaseID.D_dandruff, DiagnosisType.diagnosisAfterFirstTherapy, TherapyID.wash, TherapyID.report).Set("__symptoms", Symptoms(Symptom.texture_scurf, -1, 0)),
				Disease(DiseaseID.G_constipation, DiagnosisType.diagnosisAfterFirstTherapy, TherapyID.ultrasonic, TherapyID.report).Set("__symptoms", Symptoms(Symptom.ultrasonic_gastritis_bad, -1, -1)),
				Disease(DiseaseID.G_foreignobject_swallowed, DiagnosisType.diagnosisAfterFirstTherapy, TherapyID.xray, TherapyID.report).Set("__symptoms", Symptoms(Symptom.xray_foreignobject_swallowed_1, -1, -1)),
			};
		}

		/// <summary>
		/// A disease's symptom from its first to its last phase (-1: open).
		/// </summary>
		static SymptomInfo[] Symptoms(Symptom _symptom, int _phaseFirst, int _phaseLast)
		{
			return new SymptomInfo[]{ Serialized.New<SymptomInfo>("__editorID", _symptom.ToString(), "__symptom", _symptom, "__phaseFirst", _phaseFirst, "__phaseLast", _phaseLast) };
		}
	}
}
