/*
 * Keeps the player's XP, total play time, last rewarded level and last video animal, and
 * serializes them as one XML record. Level and progress are not saved. RecalculateLevel derives
 * them from XP after a load and after each AddXP and reports them through onXPUpdated. Play time
 * grows on each Timer update. When a loaded save shows levels past the last rewarded one, a popup
 * pays coins and diamonds for each missed level.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class PlayerSaveData
{
    public int xp;
	public double totalGameTime;
	public int lastRewardedLevelUp;
	public int lastVideoAnimal = -1;

	public PlayerSaveData() { }
}


public class PlayerData : IGlobal
{
	private static PlayerData instance;

	[SerializeField] protected Sprite iconMissedLevelUpReward;
	[SerializeField] protected bool forceMissedLevelUpRewardPopupInEditor = false;

	private PlayerSaveData savedata = new PlayerSaveData();

	public static int playerXP { get { return (instance.savedata.xp); } }
	public static int playerLevel { get; protected set; }
	public static float playerProgress { get; protected set; }
	public static int lastVideoAnimal { get { return (instance.savedata.lastVideoAnimal); } }
	public static double totalGameTime { get { return (instance.savedata.totalGameTime); } }


	//////////////////////////////////////////////////////////////////////////
	// mandatory calls
	void Awake()
	{
		instance = this;
		Timer.onUpdate += OnUpdate;
	}

	public override void Init()
	{

	}
	

	//////////////////////////////////////////////////////////////////////////
	// save game functions
	public override void SetSaveData(string _data, int _version)
	{
		// A parse failure logs a warning and starts a fresh record. A missed-reward popup is
		// queued when the loaded level is above lastRewardedLevelUp, or always in the editor with
		// the force flag set.
		if (string.IsNullOrEmpty(_data))
		{
			InitSaveGame();
			return;
		}

		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(PlayerSaveData));
			using (TextReader reader = new StringReader(_data))
			{
				using (XmlReader xmlReader = XmlReader.Create(reader))
				{
					savedata = (PlayerSaveData)serializer.Deserialize(xmlReader);
					RecalculateLevel();
					if (savedata.lastRewardedLevelUp < playerLevel || Game.editorMode && forceMissedLevelUpRewardPopupInEditor)
						StartCoroutine(StartMissedLevelUpRewardPopup());
				}
			}
		}
		catch (Exception ex)
		{
			Debug.LogWarning("PlayerData.SetSaveData(): exception: " + ex);
			InitSaveGame();
		}
	}

	public override void InitSaveGame()
	{
		savedata = new PlayerSaveData();
		base.InitSaveGame();
	}

	public override string GetSaveData()
	{
		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(PlayerSaveData));
			using (StringWriter writer = new StringWriter())
			{
				serializer.Serialize(writer, savedata);
				return (writer.ToString());
			}
		}
		catch (Exception ex)
		{
			Debug.LogError("PlayerData.GetSaveData(): exception: " + ex);
		}
		return (string.Empty);
	}


	//////////////////////////////////////////////////////////////////////////
	// global 
	public static System.Action<int, int, float> onXPUpdated = delegate { };
	public static System.Action<int> onLevelUp = delegate { };

	/// <summary>
	/// Several levels gained in one call fire onLevelUp once, with the final level. level_reached
	/// gets the one-based level, playerLevel + 1.
	/// </summary>
	public static void AddXP(int _value)
	{
		instance.savedata.xp += _value;

		int oldLevel = playerLevel;
		RecalculateLevel();
        if (playerLevel > oldLevel)
        {
			onLevelUp(playerLevel);
			QuestSystem.OnAction(ActionType.level_up);
			QuestSystem.OnAction(ActionType.level_reached, playerLevel + 1);
		}
	}

	/// <summary>
	/// Progress is the share of the current level's XP range. At 300 XP the level is 2 and its
	/// range runs from 250 to 450, so progress is 50 / 200 = 0.25. The range width is 100 + 50 *
	/// level, which is never zero.
	/// </summary>
	private static void RecalculateLevel()
    {
		// determine level
		playerLevel = GetLevelFromXP(instance.savedata.xp);

		// calculate ingoing level progress
		float levelMin = GetXPForLevel(playerLevel);
		float levelMax = GetXPForLevel(playerLevel + 1);
		playerProgress = (instance.savedata.xp - levelMin) / (levelMax - levelMin);
		onXPUpdated(playerLevel, instance.savedata.xp, playerProgress);
	}

	// 100 + 50 * level
	public static int GetLevelFromXP(int _xp)
    {
		// Level i needs 100 + 50 * i more XP, and the result is the first level whose running
		// total reaches _xp. So 0 to 100 XP is level 0 and 101 to 250 is level 1. The search stops
		// after 9999 levels and then returns 0.
		int sum = 0;
		for (int i = 0; i < 9999; ++i)
        {
			sum += 100 + (i * 50);
			if (sum >= _xp)
				return (i);
		}
		return (0);
    }

	/// <summary>
	/// Total XP at which _level begins, for example 100 + 150 = 250 for level 2.
	/// </summary>
	public static int GetXPForLevel(int _level)
	{
		int sum = 0;
		for (int i = 0; i < _level; ++i)
		{
			sum += 100 + (i * 50);
		}
		return (sum);
	}

	public static void SetVideoAnimal(int _id)
    {
		instance.savedata.lastVideoAnimal = _id;
    }

	public void OnUpdate(float _dTime)
	{
		savedata.totalGameTime += _dTime;
	}

	// missed level up reward popup handler
	IEnumerator StartMissedLevelUpRewardPopup()
    {
		// Checks once per frame until the in-game store is initialized, and only then builds the
		// popup.
		while (!Store.IngameStore.initialized)
			yield return new WaitForEndOfFrame();

		// Level 5 with level 3 last rewarded gives two levels' worth of diamonds and coins.
		// %LEVEL% shows the one-based level.
		int missed = playerLevel - instance.savedata.lastRewardedLevelUp;

		string text = LocaManager.GetString("HINT_MISSED_LEVELUP_REWARDS");
		text = text.Replace("%LEVEL%", (playerLevel + 1).ToString());
		text = text.Replace("%DIAMONDS%", (missed * RewardData.GetDiamonds(RewardOrigin.levelUp)).ToString());
		text = text.Replace("%COINS%", (missed * RewardData.GetCoins(RewardOrigin.levelUp)).ToString());

		UISystem.ShowPopup(PopupType.iconText, text, iconMissedLevelUpReward, OnMissedLevelUpReward);
	}

	/// <summary>
	/// Recomputes the count when the popup closes, then marks the current level as rewarded so the
	/// same levels are not paid again.
	/// </summary>
	public ClosePopupRetval OnMissedLevelUpReward(PopupRetval _retval)
	{
		int missed = playerLevel - instance.savedata.lastRewardedLevelUp;
		instance.savedata.lastRewardedLevelUp = playerLevel;
		UIRewards.Add(FlyingObjectType.diamond, missed * RewardData.GetDiamonds(RewardOrigin.levelUp));
		UIRewards.Add(FlyingObjectType.coin, missed * RewardData.GetCoins(RewardOrigin.levelUp));
		return (ClosePopupRetval.std);
	}

	/// <summary>
	/// Marks the current level as rewarded so a later load does not count it as missed.
	/// </summary>
	public static void OnLevelUpRewarded()
    {
		instance.savedata.lastRewardedLevelUp = playerLevel;
	}


}
