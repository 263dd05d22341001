using System.Collections.Generic;
using UnityEngine;
using System;

// status icons to fly out and collect:
// Condition +
// Condition -
// Care +
// Care -
// Food -
// Food +
// Comfort +

public class UIRewards : UIGroup {

	// should only be registered once...
	// singleton instead of member for access from static functions
	private static UIRewards instance;

	// registering to this event is done in UIBehaviour.OnDisable/OnEnable to 
	// avoid problems with events remaining when objects get destroyed.
	public static Action onEmpty = delegate {};

	// exposing collider to find the target position
	// center object contains collider for screen position of collected icons
	public RectTransform centerObj;
	// exposing sound to play it once for each type
	public AudioClip soundCoin;
	public AudioClip soundDiamond;
	public AudioClip soundXP;
    public AudioClip soundItem;

    // global constants for icon flight and behaviour:

    // overall duration for flight is min(timeToFlyMax, distance/screenDiagonal)
    public const float timeToFlyMax = 1.2f;

    // delay for UIRewards to close after last item is gone
    public const float waitEndUnlock = 0.0f;

	// delay between the appearance (or disappearance)
	// of icons in the same line
	private const float timeBetweenItems = 0.1f;

	// time delay before first icon starts bouncing to
	// leave enough time for the rewardWidget animation
	private const float timeOffsetToFly = 0.2f;  

	// percentage of time to fly at which the movement becomes 
	// stretches from 36 degree to 90 degree in time relative to t
	private const float percentageLinearFlight = 0.2f;

	// random offset from initial position
	private const float randRadius = 20f;

	// position of center window used, if no position is specified
	private static Vector2 screenCenter;

    // float for final distance for scaling with deviceWidth
    public static float screenDiagonal { get; protected set; }

	public bool playCoinSound = false;
	public bool playDiamondSound = false;
	public bool playXPSound = false;

	// storage of all icons
	List<RewardIcon> objects = new List<RewardIcon>();

    // store all prefabs
    GameObject[] prefabs = new GameObject[(int)FlyingObjectType.COUNT];
    public int maxValuePerCoin = 3;
    public int maxValuePerDiamond = 3;
    public int maxValuePerStar = 1;

	/// <summary>
	/// Throws if read before Awake has set the instance, since the getter goes through it without a
	/// check.
	/// </summary>
	public static bool isEmpty {
		get { return instance.objects.Count <= 0; }
	}

	// could not use start since the event might be hit before it is called:
	void Awake () {
        // Awake rather than Start, so that Add calls arriving before the first frame already find
        // the instance.
        instance = this;
        
        //load all prefabs of sub-elements
        var rewardIcons = GetComponentsInChildren<RewardIcon>(true);
        for (int i = 0; i < rewardIcons.Length; i++)
        {
            // Each prefab is indexed by its own type, so two children with the same type leave
            // only the last one registered.
            prefabs[(int)rewardIcons[i].type] = rewardIcons[i].gameObject;
            rewardIcons[i].InitPrefab();
        }
	}

	public override void Init ()
	{
		// The screen diagonal is taken once here, so later resolution changes are not picked up.
		UIRewards.screenDiagonal = new Vector2 (UnityEngine.Screen.width, UnityEngine.Screen.height).magnitude;

        // set also center of group as screen center for calculation
        // of icon positions... finding and destroying center collider transform
        UIRewards.screenCenter = this.centerObj.position;

        // The center object is destroyed after its position is read, so Init can run only once per
        // instance; a second call would hit a destroyed reference.
        MonoBehaviour.Destroy (this.centerObj.gameObject);

		// for sounds:
		this.playCoinSound = false;
		this.playDiamondSound = false;
		this.playXPSound = false;
		
		base.Init ();
	}

	// Update is called once per frame
	protected void Update ()
	{
		// update flight of coins and home position
		for (int i=objects.Count-1; i>=0; --i)
		{			
			// increment timer for all objects outside of grow and shrink
			switch (objects[i].state)
			{
			// Grow and shrink are driven by the animator, and their end is reported through
			// OnAnimationDone, so the timer is not advanced here.
			case RewardIcon.State.grow:
			case RewardIcon.State.shrink:
				// in grow and shrink animation no flight
				// wait for activation call or end call and destruction
				continue;
			case RewardIcon.State.wait:
			case RewardIcon.State.fly:
			case RewardIcon.State.waitEnd:
            {
				objects[i].counter += Time.deltaTime;
                break;
            }
            }
			
			// A negative counter is the start delay, so an icon leaves wait once that delay has
			// counted up to zero.
			if(objects[i].counter >= 0 && objects[i].state == RewardIcon.State.wait)
			{
				objects[i].counter = 0;
				objects[i].state = RewardIcon.State.grow;
				
				objects[i].SetTrigger("start");
				objects[i].SetBool("fly", true);

				// collect all but item icons, will be done on fly preparation
				switch(objects[i].type)
				{
					case FlyingObjectType.item:
						// An item is collected right away, with the flag set only when no other
						// item is still in flight; so a batch of three items passes true only for
						// the last one that starts.
						objects[i].Collect( !OnTheWay(FlyingObjectType.item, objects[i]) );
						break;
                    case FlyingObjectType.foodQualityPlus:
                    case FlyingObjectType.foodQualityMinus:
                    case FlyingObjectType.carePlus:
                    case FlyingObjectType.careMinus:
                    case FlyingObjectType.conditionPlus:
                    case FlyingObjectType.conditionMinus:
                    case FlyingObjectType.comfortPlus:
						objects[i].Collect(true);
						break;
				}
				//play sounds like flying money
                if (Options.playSounds)
                {
					switch(objects[i].type)
					{
                        case FlyingObjectType.item:
                            GetComponent<AudioSource>().PlayOneShot(this.soundItem);
                            break;
					}
				}
			} 
			// check for time to leave, i.e. destroy the icon
			else if(objects[i].state == RewardIcon.State.waitEnd && objects[i].counter > objects[i].waitEndDuration)
			{
				// Unlock icons never fly to a counter, so they are credited only when they are
				// removed.
				if(this.objects[i].type == FlyingObjectType.unlock)
				{
					objects[i].Collect(true);
				}

				// remove object
				UnityEngine.Object.Destroy( instance.objects[i].gameObject );
				// The list is walked backwards, so removing at i leaves the indices still to be
				// visited unchanged.
				instance.objects.RemoveAt(i);
				
				// check for final leave of UIRewards
				if (instance.objects.Count <= 0)
				{
					UIRewards.onEmpty();
				}
			}
			// not yet there, keep flying
			// check with <= to shrink also in case of negative flight time (directly on activation)
			else if (objects[i].state == RewardIcon.State.fly)
			{
				// A flyDuration of zero or less fails this check at once, so the icon goes
				// straight to shrink without a flight step.
				if (objects[i].counter <= objects[i].flyDuration)
				{
					// just move on
					float t = objects[i].counter / objects[i].flyDuration;

					// in the last fifth of flight duration linearily interpolate to perpendicular motion
					// of object, i.e. the movement gets "more linear"
					t = Mathf.Lerp(t*t, t, percentageLinearFlight);

					objects[i].SetProgress(t);
				} 
				// reached target position, keep for counter dependent type or if not in flight anymore
				else 
				{
					// reset animator:
					objects[i].SetProgress(1f);

					objects[i].state = RewardIcon.State.shrink;
					objects[i].SetBool("fly", false);

					// after flight, collect it, i.e. add player data and remove from scene
					switch(objects[i].type)
					{
                        //only one sound at a time
						case FlyingObjectType.coin:
                            // Coins and diamonds share one check, so the argument is true only
                            // when no coin or diamond is still on its way.
                            if (objects[i].Collect(!UIRewards.OnTheWay(FlyingObjectType.coin) && !UIRewards.OnTheWay(FlyingObjectType.diamond)))
                            {
                                if(playCoinSound)
                                {
                                    GetComponent<AudioSource>().PlayOneShot(this.soundCoin);
                                    // Resetting the flag lets the coin sound play once per batch
                                    // instead of once per icon.
                                    instance.playCoinSound = false;
                                }
                            }
							break;
						case FlyingObjectType.diamond:
							if( objects[i].Collect( !UIRewards.OnTheWay(FlyingObjectType.coin) && !UIRewards.OnTheWay(FlyingObjectType.diamond) ))
							{
                                if(playDiamondSound)
                                {
                                    GetComponent<AudioSource>().PlayOneShot(this.soundDiamond);
                                    this.playDiamondSound = false;
                                }
							}
							break;
						case FlyingObjectType.xp:
							if( objects[i].Collect(true) )
							{
                                if(playXPSound)    
                                {
                                    GetComponent<AudioSource>().PlayOneShot(this.soundXP);
                                    this.playXPSound = false;
                                }
							}
							break;
                        // no sound for those, unlock overlay comes with it and others are interactive (without fly to target)...
						case FlyingObjectType.unlock:
							break;
                        case FlyingObjectType.item:
                            break;
					}
				}
			}
		}

		// The base group update runs only after all icons have been handled in this frame.
		base.Update ();
	}

    public static void Add (FlyingObjectType _type, int _count)
    {
        if(_count > 0)
        {
            Add(_type, _count, screenCenter);
        }
    }

	public static void Add (FlyingObjectType _type, int _count, Vector2 _pos)
	{
		// ignore nothing!
		if(_count <= 0)
		{
			return;
		}

		// determine maximum value per icon
		int value = 1;
		switch(_type)
		{
			case FlyingObjectType.coin:
				value = instance.maxValuePerCoin;
				break;
			case FlyingObjectType.xp:
				value = instance.maxValuePerStar;
				break;
			case FlyingObjectType.diamond:
				value = instance.maxValuePerDiamond;
				break;
		}

		// The count is split into full icons of value each, plus one remainder icon; for example
		// 10 coins at 3 each gives icons worth 3, 3, 3 and 1.
		int j = 0;
		while( _count >= j + value )
		{
			// The other types keep value 1, so they get one icon per unit.
			Add(_type, string.Empty, null, 1, value, _pos);

			j += value;
		}

		if(_count - j > 0)
		{
			Add(_type, string.Empty, null, 1, _count - j, _pos);
		}
	}

	public static void Add (FlyingObjectType _type, string _id, Sprite _icon, int _count, Vector2 _pos)
	{
        if (_count > 0)
        {
            UIRewards.Add(_type, _id, _icon, _count, 1, _pos);
        }
    }

	public static void AddItem (ItemVariation _item, int _count, Vector2 _pos)
	{
        if (_count > 0)
        {
            // GetItem is called twice, once for the store ID and once for the icon.
            UIRewards.Add(FlyingObjectType.item, Inventory.GetItem(_item).storeID, Inventory.GetItem(_item).icon, _count, 1, _pos);
        }
	}

	public static void AddStatus (FlyingObjectType _type, Vector2 _pos)
	{
        Add(_type, string.Empty, null, 1, 1, _pos);
	}

    protected static void Add (FlyingObjectType _type, string _id, Sprite _icon, int _count, int _value, Vector2 _pos)
    {
        if(_count <= 0)
        {
            return;
        }

        // add some objects of same type in line with same delay between the appearance.

        UnityEngine.GameObject obj;
        RewardIcon rewardIcon;

        // Every icon created by this one call shares the same id, icon and value.
        for (int i = _count - 1 ; i >= 0 ; --i)
		{			
	        // create new object
            obj = UIRewards.Instantiate(_type);
			rewardIcon = obj.GetComponent<RewardIcon>();

            //  when no sound for this type plays, set playsound flag
            if(Options.playSounds)
            {
                // The flag is set only when no icon of this type is already on its way, so a
                // running batch does not restart its sound.
                if (_type == FlyingObjectType.coin && !UIRewards.OnTheWay(_type))
                    instance.playCoinSound = true;
                else if (_type == FlyingObjectType.xp && !UIRewards.OnTheWay (_type))
                    instance.playXPSound = true;
                else if (_type == FlyingObjectType.diamond && !OnTheWay(_type))
                    instance.playDiamondSound = true;
            }
            
            // set delay to start simultaneous bouncing with two rewards sequences:
            float waitEndDuration = (_type == FlyingObjectType.unlock) ? UIRewards.waitEndUnlock : UIRewards.waitEndUnlock;
			
            // first, when empty
			if (UIRewards.instance.objects.Count <= 0 || UIRewards.instance.objects[UIRewards.instance.objects.Count-1].counter >= 0)
			{
                // The start point is jittered by up to randRadius (20) pixels so icons in one
                // batch do not stack on top of each other.
                rewardIcon.Init (_id, _icon, _value, _pos + UnityEngine.Random.insideUnitCircle*UIRewards.randRadius, UIRewards.GetTarget(_type), UIRewards.instance.transform, -timeBetweenItems, waitEndDuration);
			}
			else
			{
				// if list is not empty and last item was in obj_wait state or later, start new delay
                rewardIcon.Init (_id, _icon, _value, _pos + UnityEngine.Random.insideUnitCircle*UIRewards.randRadius, UIRewards.GetTarget(_type), UIRewards.instance.transform, UIRewards.instance.objects[UIRewards.instance.objects.Count-1].counter - timeBetweenItems, waitEndDuration);
			}

			UIRewards.instance.objects.Add(rewardIcon);
		}
	}

	static GameObject Instantiate (FlyingObjectType _type)
	{
		// Returns null when the type has no child prefab, and the caller's GetComponent then
		// throws.
		if(UIRewards.instance.prefabs[(int)_type] == null)
		{
			Debug.LogError("UIRewards.Instantiate: prefab not found: " + _type);
			return null;
        }

        return GameObject.Instantiate(UIRewards.instance.prefabs[(int)_type]);
	}

	static Vector2 GetTarget (FlyingObjectType _type)
	{
		switch (_type) {
		case FlyingObjectType.coin:
			return IngameUI.targetCoins;
		case FlyingObjectType.diamond:
			return IngameUI.targetDiamonds;
		case FlyingObjectType.xp:
			return IngameUI.targetXp;
		default:
			// Every type other than coin, diamond and xp flies toward Vector2.zero.
			return Vector2.zero;
		}
	}

	public static void OnAnimationDone (Animator _animator, bool _visible)
	{
		// Only the first icon whose animator matches is switched, then the method returns.
		for (int i = 0; i < UIRewards.instance.objects.Count; ++i)
		{
			// find icon to animator
			if(UIRewards.instance.objects[i].CheckAnimator(_animator))
			{
                // go to fly if existing and in grow state, otherwise directly to waitEnd
                UIRewards.instance.objects[i].state = UIRewards.instance.objects[i].HasFlyState() && UIRewards.instance.objects[i].state != RewardIcon.State.shrink
                    ? RewardIcon.State.fly 
                    : RewardIcon.State.waitEnd;

                // done
                return;
			}
		}
	}

	public static bool OnTheWay (FlyingObjectType _type, RewardIcon _except = null)
	{
		// An icon other than _except counts as on its way until it is collected, in every state
		// except shrink, including wait and grow.
		for (int i = 0; i < instance.objects.Count; ++i)
		{			
			// object of given type still flying?
			if( instance.objects[i] != _except && instance.objects[i].type == _type && instance.objects[i].state != RewardIcon.State.shrink && !instance.objects[i].collected)
			{
				return true;
			}
		}

		// nothing flying of given type
		return false;
	}

	public static void CollectAll ()
	{
		for (int i = 0; i < instance.objects.Count; ++i)
		{			
			// Collect is called with false on every icon, but the icons stay in the list and keep
			// running their states.
			instance.objects[i].Collect(false);
		}
	}
}
