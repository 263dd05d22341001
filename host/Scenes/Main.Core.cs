/*
 * Builds the main scene's core objects and wires them to one another with Set: the Game object
 * carries News, RateMyApp and an AudioSource, a Globals object gathers the timer, date, balancing,
 * reward data and the managers, and the camera, event system, music, seasons and photo studio
 * stand at the scene's root. The globals object is made before anything is put under it, since
 * Global<T> and every Make.Child on globals parent to it. The game is wired last, to the globals
 * object, its sounds and the cross promo.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
	/// <summary>
	/// The main scene's core: Game with News, RateMyApp and its AudioSource, the globals object,
	/// the camera with CamControl and CamOrbit, SceneInput, the EventSystem, music, seasons, the
	/// photo studio and the clock.
	/// </summary>
	public static partial class MainScene
	{
		public static Camera camera;
		public static EventSystem eventSystem;
		public static MusicPlayer music;
		public static SeasonManager seasons;
		public static News news;
		public static RateMyApp rateMyApp;
		public static PhotoStudio studio;

		static void BuildCore()
		{
			game = Make.Child<Game>(null, "Game");
			game.gameObject.AddComponent<AudioSource>();
			news = game.gameObject.AddComponent<News>();
			rateMyApp = game.gameObject.AddComponent<RateMyApp>().Set("showRateMyAppPopup", true).Set("showAfterNStarts", 3);
			// The news leads to the store item newsItem, the same id as Data.catItem, so the popup
			// opens the cat's store entry.
			Make.Fill(news.Set("mode", NewsMode.on).Set("targetType", NewsTarget.store).Set("storeTargetItem", Data.newsItem));

			// Must come before the first Make.Child on globals and before any Global<T> call,
			// which parent their objects to this transform.
			globals = Make.Object("Globals", null).transform;
			Make.Child<Timer>(globals, "Timer");
			Make.Child<Date>(globals, "Date");
			// Each status gets four ascending thresholds, which matches the five reward levels (0
			// to 4) that Data.Rewards builds for condition through comfort.
			Make.Child<Balancing>(globals, "Balancing")
				.Set("statusByCareCount", new int[]{ 1, 3, 6, 10 })
				.Set("statusByComfortLevel", new int[]{ 1, 2, 3, 4 })
				.Set("statusByFoodQuality", new float[]{ 0.25f, 0.5f, 0.75f, 1f })
				.Set("statusByCondition", new float[]{ 0.25f, 0.5f, 0.75f, 1f });
			Make.Child<RewardData>(globals, "RewardData").Set("data", Data.Rewards());
			Make.Child<DecoMaterialManager>(globals, "DecoMaterials");
			Make.Child<DiseaseMaterialManager>(globals, "DiseaseMaterials");
			Make.Child<FontManager>(globals, "Fonts");
			Make.Child<FxManager>(globals, "Fx");
			Make.Child<StoreStudio>(globals, "StoreStudio");
			// PlayerData goes through Global, so it gets its own child of globals named
			// "PlayerData" and the id playerData.
			Make.Fill(Global<PlayerData>(GlobalID.playerData).Set("iconMissedLevelUpReward", Assets.Sprite("icon_levelup")));

			camera = Make.Child<Camera>(null, "Main Camera");
			// The tag lets Camera.main find this camera, which Player.Tap uses to turn a transform
			// into a screen point.
			camera.gameObject.tag = "MainCamera";
			Make.Fill(camera.gameObject.AddComponent<CamControl>());
			// The examination scales a drag by 360 a screen width: a drag across turns the animal once round.
			Make.Fill(Make.Child<CamOrbit>(globals, "CamOrbit").Set("rotationSpeedH", 1f));

			eventSystem = Make.Child<EventSystem>(null, "EventSystem");

			music = Make.Child<MusicPlayer>(null, "Music");
			music.gameObject.AddComponent<AudioSource>();
			// The ingame and room entries share one clip and differ only in volume (0.8 against
			// 0.6).
			music.sounds = new MusicInfo[]{
				Serialized.New<MusicInfo>("type", MusicType.mainTheme, "sound", Assets.Clip("music_main", 60f), "volume", 1f),
				Serialized.New<MusicInfo>("type", MusicType.ingame, "sound", Assets.Clip("music_ingame", 60f), "volume", 0.8f),
				Serialized.New<MusicInfo>("type", MusicType.room, "sound", Assets.Clip("music_ingame", 60f), "volume", 0.6f),
			};

			seasons = Make.Child<SeasonManager>(null, "Seasons");
			seasons.Set("seasons", Data.Seasons()).Set("seasonDependentIds", Data.SeasonDependentIds());

			studio = Make.Child<PhotoStudio>(null, "PhotoStudio");
			Camera photoCam = Make.Child<Camera>(studio.transform, "PhotoCamera");
			Make.Fill(studio.Set("photoCam", photoCam));

			game.Set("globalObject", globals.gameObject)
				.Set("sounds", new SoundInfo[]{
					Serialized.New<SoundInfo>("type", SoundType.button, "clip", Assets.Clip("click", 0.2f)),
					Serialized.New<SoundInfo>("type", SoundType.bad, "clip", Assets.Clip("bad", 0.3f)),
					Serialized.New<SoundInfo>("type", SoundType.buy, "clip", Assets.Clip("buy", 0.5f)),
					Serialized.New<SoundInfo>("type", SoundType.page, "clip", Assets.Clip("page", 0.2f)),
					Serialized.New<SoundInfo>("type", SoundType.unlock, "clip", Assets.Clip("unlock", 0.5f)),
					Serialized.New<SoundInfo>("type", SoundType.healed, "clip", Assets.Clip("healed", 1f)),
				});
			CrossPromo.CrossPromo promo = Make.Child<CrossPromo.CrossPromo>(null, "CrossPromo");
			game.Set("crossPromoObject", promo).Set("crossPromoWrapper", Make.Fill(promo.gameObject.AddComponent<CrossPromoWrapper>()));
			Make.Fill(game, "qualityIndicator", "camPreview", "ingameStoreObject");
		}

		/// <summary>
		/// An IGlobal on its own object under the globals object, under its id.
		/// </summary>
		public static T Global<T>(GlobalID _id) where T : IGlobal
		{
			// The child is named after the type, so two calls with the same T give two children of
			// the same name under globals.
			T global = Make.Child<T>(globals, typeof(T).Name);
			global.Set("__id", _id);
			return global;
		}
	}
}
