using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

[Serializable]
public class PostcardsSaveData
{
    // The number of postcards the player obtained
    public int postcardsTotal;

    public int idPending;

    public float counterPending;

    // Contains the animal IDs of all postcards that are getting displayed
    // The animal IDs can be used to load the related photos of the animal in PhotoStudio
    public List<int> postcards;

    // Postcards whose reward has not been collected yet
    // When clicking a postcard, the reward is granted and the postcard is removed from this list
    public List<int> uncollected;

    public PostcardsSaveData()
    {

    }
}

public class Postcards : Switchable
{
    [SerializeField]
    protected ScrollablePage scrollablePage;
    protected Postcard[] postcards;

	protected static Postcards instance;

	protected int numTestCards;

    protected PostcardsSaveData savedata = new PostcardsSaveData();

    public static PhotoDelegate postcardTestCallback
    {
		get
		{
			return new PhotoDelegate(instance.OnTestCard);
		}
    }

    private void Awake()
    {
        instance = this;
        
        scrollablePage.RequireData = GetData;
    }

    public override void Show(bool _show, UIStateID _newState, UIStateID _lastState, bool _instant)
    {
		Check();

        scrollablePage.SetNumEntries(savedata.postcards.Count);

        base.Show(_show, _newState, _lastState, _instant);
    }

    public override void OnAnimEvent(UIAnimEventType _type)
    {
        base.OnAnimEvent(_type);
    }



    public override void SetSaveData(string _data, int _version)
    {
		if (string.IsNullOrEmpty(_data))
		{
			InitSaveGame();
			return;
		}

        // Deserializing the xml content of _data has to be wrapped inside a try catch
        // otherwise loading a save file with xml data that does not match the expected structure will
        // not be loaded at all without handling and printing the exception
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(PostcardsSaveData));

            using (StringReader textReader = new StringReader(_data))
            {
                using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(textReader))
                {
                    savedata = (PostcardsSaveData)serializer.Deserialize(xmlReader);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("Postcards.SetSaveData(): exception: " + e);
            InitSaveGame();
        }
    }

	public override void InitSaveGame()
	{
		savedata = new PostcardsSaveData();
		savedata.postcards = new List<int>();
        savedata.uncollected = new List<int>();

        base.InitSaveGame();
	}

    private void OnEnable()
    {
		scrollablePage.OnScroll += OnScroll;
    }

    private void OnDisable()
    {
		scrollablePage.OnScroll -= OnScroll;
    }

    public override string GetSaveData()
    {
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(PostcardsSaveData));

            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, savedata);

                return writer.ToString();
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Postcards.GetSaveData(): exception: " + e);
        }

        return string.Empty;
    }

    public static bool OnAnimalDischarge(AnimalData _animal, bool _ignoreValues)
	{
		if (!_ignoreValues)
		{
            if (_animal.GetReportData().postcardValue < Balancing.minAverageStateForPostcard)
                return false;

            float value = UnityEngine.Random.Range(0.0f, 1.0f);
            float threshold = Balancing.postcardChanceForFirstAnimal * Mathf.Pow(Balancing.postcardChanceFactor, instance.savedata.postcardsTotal);

			if (value > threshold)
			{
				return false;
			}
		}

		PhotoStudio.MakePhoto(_animal, AnimalPhotoType.postcard, instance.OnPhotoDone);

		return true;
	}

    // Called by Postcard when clicked
    public static void OnPhotoClicked(Postcard _postcard)
    {
        if (instance.GetReward(_postcard.id) > 0)
        {
            UIRewards.Add(FlyingObjectType.coin, RewardData.GetCoins(RewardOrigin.postcard), _postcard.transform.position);
            instance.savedata.uncollected.Remove(_postcard.id);
            _postcard.OnCollected();

            if(instance.savedata.uncollected.Count <= 0)
            {
                IngameUI.HideEventButton(EventButtonType.newPostcard);
            }
            else
            {
                IngameUI.ShowEventButton(EventButtonType.newPostcard, instance.savedata.uncollected.Count, true, true);
            }
        }
    }

    public void OnPhotoDone(AnimalData _animal, Texture2D _texture)
    {
        PhotoStudio.SaveIcon(_texture, _animal.id, AnimalPhotoType.postcard);

        ++savedata.postcardsTotal;

        savedata.postcards.Insert(0, _animal.id);
        savedata.uncollected.Insert(0, _animal.id);

        Destroy(_animal.gameObject);

        IngameUI.ShowEventButton(EventButtonType.newPostcard, savedata.uncollected.Count, true, true);
    }

	public void OnTestCard(AnimalData _animal, Texture2D _texture)
	{
		numTestCards += 1000;

		PhotoStudio.SaveIcon(_texture, _animal.id + numTestCards, AnimalPhotoType.postcard);

        ++savedata.postcardsTotal;

        savedata.postcards.Insert(0, _animal.id + numTestCards);
        savedata.uncollected.Insert(0, _animal.id + numTestCards);
    }

    protected int GetReward(int _id)
    {
        for (int i = 0; i < savedata.uncollected.Count; i++)
        {
            if (savedata.uncollected[i] == _id)
            {
                return RewardData.GetCoins(RewardOrigin.postcard);
            }
        }

        return 0;
    }

    protected void Check()
    {
        // Remove entries that no longer have a photo associated with their ID
        for (int i = savedata.postcards.Count - 1; i >= 0; i--)
        {
            if (!PhotoStudio.PhotoExists(savedata.postcards[i], AnimalPhotoType.postcard))
            {
                savedata.uncollected.Remove(savedata.postcards[i]);
                savedata.postcards.RemoveAt(i);
            }
        }
    }

    public void GetData(GameObject _obj, int _index, bool _visibleToUser, DateTime _time)
    {
        Postcard card = _obj.GetComponent<Postcard>();

        if (card == null)
        {
            Debug.LogError("Postcards.GetData(): " + _obj.name + " missing postcard component!");
            return;
        }

        // Just update the photo
        if (_index >= 0 && _index < savedata.postcards.Count)
        {
            card.SetData(savedata.postcards[_index], PhotoStudio.LoadPhoto(savedata.postcards[_index], AnimalPhotoType.postcard), GetReward(savedata.postcards[_index]));
        }
        else // Hide postcard
        {
            card.SetData(-1, null, 0);
        }
    }

    public void OnScroll()
    {
		Game.PlaySound(SoundType.page);
    }
}
