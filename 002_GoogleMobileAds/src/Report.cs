using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class Report : IMinigameScreen
{
	public Image icon;
	public Text txtType, txtName, txtAge, txtGender;
	[SerializeField]
	protected Text txtWeightHigh, txtWeightOk, txtWeightLow;
	public RectTransform coinsOrigin, diamondsOrigin;
	public Text txtDiagnosis;
	public Image stamp;
	public AnimatedValue rewardValue;
	public AnimalStatusList statusList;
	public Button btnVideo;
	public GameObject objVideoReward, objVideoUnavailable, objVideoOffline;
	public Text txtVideoReward;
	public GameObject checkButton, closeButton;
	public GameObject indicatorHealed, indicatorReferral;
	public GameObject btnBuyRoom;
    public float delaysFirstStatus = 2.5f;
    public float delaysNextStatus = 1.0f;
    public AudioClip statusSoundGood;
    public AudioClip statusSoundBad;

    protected static int lastSelectedAnimal;
	protected bool stamped, videoStarted;
	protected float counterCheck;
    protected float statusCounter;
    protected int statusCounterState;
    protected ReportData data;
    protected AudioSource audio;

    public static int lastAnimal
    {
        get
        {
            return lastSelectedAnimal;
        }
        set
        {
            lastSelectedAnimal = value;
        }
    }

    public static bool closed
    {
        get; protected set;
    }

    private void OnEnable()
    {
        lastAnimal = -1;

		if (Room.selected != null && Room.selected.animal != null)
		{
			lastAnimal = Room.selected.animal.id;
		}
		else
		{
			return;
		} 
        
		AnimalData animal = Room.selected.animal;
		icon.sprite = animal.icon;

        txtName.text = LocaManager.GetString("CLIPBOARD_TITLE").Replace("%NAME%", animal.animalName);

        if (animal.age == 1)
        {
            txtAge.text = LocaManager.GetString("AGE_MONTH").Replace("%VALUE%", animal.age.ToString());
        }
        else if (animal.age < 24)
        {
            txtAge.text = LocaManager.GetString("AGE_MONTHS").Replace("%VALUE%", animal.age.ToString());
        }
        else
        {
            txtAge.text = LocaManager.GetString("AGE_YEARS").Replace("%VALUE%", Mathf.RoundToInt((float)animal.age / 12.0f).ToString());
        }
		
		txtGender.text = LocaManager.GetString(animal.female ? "FEMALE" : "MALE");

        bool overWeight = animal.curSymptoms.Contains(Symptom.overweight);
        bool underWeight = animal.curSymptoms.Contains(Symptom.underweight);

        txtWeightLow.gameObject.SetActive(underWeight);
        txtWeightOk.gameObject.SetActive(!overWeight && !underWeight);
        txtWeightHigh.gameObject.SetActive(overWeight);

        txtType.text = LocaManager.GetString(AnimalFactory.animalInfos[(int)animal.type].locaID);
        txtDiagnosis.text = Diseases.GetDiagnosisString(animal.disease, animal.diseasePhase);

        Game.PlaySound(animal.healed ? SoundType.healed : SoundType.referral);

        indicatorHealed.SetActive(animal.healed);
        indicatorReferral.SetActive(!animal.healed);

        btnBuyRoom.SetActive(!animal.healed);

        stamped = false;
		videoStarted = false;

        data = animal.GetReportData();
        rewardValue.SetValue(data.coinsBase);
        if (data.usedBox)
        {
            statusList.SetData(data);
        }
        statusList.gameObject.SetActive(data.usedBox);

        if (stamp != null)
        {
            stamp.gameObject.SetActive(false);
        }

		if (checkButton != null)
		{
			checkButton.gameObject.SetActive(false);
		}

		if (closeButton != null)
		{
			closeButton.gameObject.SetActive(true);
		}

        closed = false;

		counterCheck = 0.0f;
        statusList.symbolCare.rectTransform.localScale = Vector3.zero;
        statusList.symbolComfort.rectTransform.localScale = Vector3.zero;
        statusList.symbolCondition.rectTransform.localScale = Vector3.zero;
        statusList.symbolFoodQuality.rectTransform.localScale = Vector3.zero;
        statusCounter = 0.0f;
        statusCounterState = 0;

        txtVideoReward.text = RewardData.GetDiamonds(RewardOrigin.video).ToString();

        UpdateVideoStatus();

        audio = GetComponent<AudioSource>();

        IronSourceWrapper.onVideoRewardCallback += OnVideoDone;
    }

    private void OnDisable()
    {
        IronSourceWrapper.onVideoRewardCallback -= OnVideoDone;
    }

    public override bool OnBack()
	{
		OnClose();

		return true;
	}

	public void OnClose()
	{
		if (closed)
			return;

		if (!stamped || MinigameManager.activeGame == null || MinigameManager.activeGame.OnUIWantsToClose(false))
		{
			ResetAnimal();
			Inventory.Cleanup();

			closed = true;

            if (MinigameManager.activeGame != null)
                MinigameManager.OnMinigameFinished(MinigameManager.activeGame.therapy, false, true, true);
            MinigameUI.Hide();

			Game.PlayClickSound();
		}
	}

    private void Update()
    {
        if (!data.usedBox && statusCounterState < 1)
        {
            statusCounter += Time.deltaTime;
            if (statusCounter >= delaysFirstStatus)
            {
                if (!closed)
                    Inventory.SetItems(new ItemType[] { ItemType.stamp });
                statusCounterState++;
            }
        }
        else if (data.usedBox && statusCounterState < 5)
        {
            statusCounter += Time.deltaTime;
            if (statusCounterState == 0 && statusCounter >= delaysFirstStatus)
            {
                statusList.symbolCondition.GetComponent<Animation>().Play();
                SetNextStatusState(data.coinsCondition);
            }
            else if (statusCounterState == 1 && statusCounter >= delaysFirstStatus + delaysNextStatus)
            {
                statusList.symbolFoodQuality.GetComponent<Animation>().Play();
                SetNextStatusState(data.coinsFood);
            }
            else if (statusCounterState == 2 && statusCounter >= delaysFirstStatus + 2 * delaysNextStatus)
            {
                statusList.symbolCare.GetComponent<Animation>().Play();
                SetNextStatusState(data.coinsCare);
            }
            else if (statusCounterState == 3 && statusCounter >= delaysFirstStatus + 3 * delaysNextStatus)
            {
                statusList.symbolComfort.GetComponent<Animation>().Play();
                SetNextStatusState(data.coinsComfort);
            }
            else if (statusCounterState == 4 && statusCounter >= delaysFirstStatus + 4 * delaysNextStatus)
            {
                if (!closed)
                    Inventory.SetItems(new ItemType[] { ItemType.stamp });
                statusCounterState++;
            }
        }

        UpdateVideoStatus();
    }

    protected void SetNextStatusState(int _coins)
    {
        statusCounterState++;
        rewardValue.AddValue(_coins);
        if(audio != null && Options.playSounds)
        {
            if(_coins > 0 && statusSoundGood != null)
            {
                audio.PlayOneShot(statusSoundGood);
            }
            else if(statusSoundBad != null)
            {
                audio.PlayOneShot(statusSoundBad);
            }
        }
    }

    public void OnVideoButton()
	{
		if (!videoStarted)
		{
			videoStarted = true;
			IronSourceWrapper.ShowVideo();

			AnalyticsEvent.Custom("OnReportVideoButton");

			Game.PlayClickSound();
		}
	}

	public void OnVideoDone(bool _success)
	{
		videoStarted = false;

		AnalyticsEvent.Custom("OnReportVideoDone", new Dictionary<string, object>
		{
			{ "success", _success.ToString() },
		});

		if (_success)
		{
			PlayerData.SetVideoAnimal(lastAnimal);
		}
	}

	public void OnBuyRoomButton()
	{
        AnimalData animal = Facility.GetAnimal(lastAnimal);
        if (stamped || closed || animal == null)
			return;

        RoomType type = Diseases.therapies[(int)animal.nextTherapy].GetRoom(Room.selected);
        Room room = Facility.FindFirstRoomOfType(type, animal.family, RoomSearchParameter.unfurnished, true);

        Inventory.Cleanup();

        Facility.TeleportTo(room, null);

        animal.BackToBox();

        closed = true;

        Game.PlayClickSound();
    }

    public void OnStamp(Item _item)
    {
        if (stamped || closed)
            return;

        stamped = true;
        
        if (stamp != null)
        {
            stamp.gameObject.SetActive(true);

        }

        if (Options.playSounds)
        {
            GetComponent<AudioSource>().Play();
        }

        if (checkButton != null)
        {
            checkButton.SetActive(true);
        }

        if (closeButton != null)
        {
            closeButton.gameObject.SetActive(false);
        }

        btnBuyRoom.SetActive(false);

        AnalyticsEvent.Custom("OnStampReport");
	}

    public Vector2 GetCoinsOrigin()
    {
        return coinsOrigin.position;
    }

    public Vector2 GetDiamondsOrigin()
    {
        return diamondsOrigin.position;
    }

    public int GetDiamonds()
    {
        if (PlayerData.lastVideoAnimal == lastAnimal)
            return RewardData.GetDiamonds(RewardOrigin.video);

        return 0;
    }

    public void UpdateVideoStatus()
    {
		if (btnVideo != null)
		{
			btnVideo.gameObject.SetActive(!videoStarted && PlayerData.lastVideoAnimal != lastAnimal && IronSourceWrapper.IsVideoAvailable() && OnlineTester.online);
		}

		if (objVideoReward != null)
		{
			objVideoReward.SetActive(PlayerData.lastVideoAnimal == lastAnimal);
		}

		if (objVideoOffline != null)
		{
			objVideoOffline.SetActive(!videoStarted && PlayerData.lastVideoAnimal != lastAnimal && !OnlineTester.online);
		}

		if (objVideoUnavailable != null)
		{
			objVideoUnavailable.SetActive(!videoStarted && PlayerData.lastVideoAnimal != lastAnimal && !IronSourceWrapper.IsVideoAvailable() && OnlineTester.online);
		}
	}

	public int GetCoins()
	{
		return rewardValue.value;
	}

    public static void ResetAnimal()
    {
        lastAnimal = -1;
    }
}
