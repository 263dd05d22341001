/*
 * Plays a level-up animation when PlayerData.onLevelUp fires. After delayDiamond seconds it adds
 * diamond and coin rewards at rewardOrigin and tells PlayerData the reward was given. The
 * subscription lasts from Awake to OnDestroy, and counter is the countdown, with -1 meaning idle.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUp : MonoBehaviour
{
	[SerializeField]
	protected Text			txtLevel			= null;

	[SerializeField]
	protected RectTransform	rewardOrigin		= null;

	// delay between level up and diamond popping up
	[SerializeField]
	protected float			delayDiamond		= 1f;


	new private Animation	animation			= null;
	new private AudioSource	audio				= null;

	private float			counter				= -1f;



	private void			Awake						()
	{
		txtLevel.gameObject.SetActive(false);

		// cache animation & audio
		animation = GetComponent<Animation>();
		audio = GetComponent<AudioSource>();

		// add us to level up event
		PlayerData.onLevelUp += OnLevelUp;

		counter = -1f;
	}

	private void			OnDestroy					()
	{
		PlayerData.onLevelUp -= OnLevelUp;
	}

	public void				OnLevelUp					(int _level)
	{
		// The shown number is one above the event argument; for example, _level 4 displays 5.
		txtLevel.text = (_level + 1).ToString();
		animation.Play();

		if(Options.playSounds)
			audio.Play();

		// A second level-up during the countdown restarts it, so one reward pair is added for
		// both. Only a positive delayDiamond arms the countdown.
		counter = delayDiamond;
	}

	private void			Update						()
	{
		if(counter > 0f)
		{
			counter -= Time.deltaTime;

			// This fires only on the frame the countdown crosses zero; counter then stays at or
			// below 0, so the outer check stops any repeat.
			if(counter <= 0f)
			{
				UIRewards.Add(FlyingObjectType.diamond, RewardData.GetDiamonds(RewardOrigin.levelUp), rewardOrigin.position);
				UIRewards.Add(FlyingObjectType.coin, RewardData.GetCoins(RewardOrigin.levelUp), rewardOrigin.position);
				PlayerData.OnLevelUpRewarded();
			}
		}
	}
}
