/*
 * One widget in the daily reward row. Init fills its labels from the serialized content and the
 * day number, SetCollected switches between three groups of child objects, and GetCenter gives the
 * point that reward effects fly from.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardEntry : MonoBehaviour
{
	[SerializeField]
	protected DailyRewardContent __content;

	[SerializeField]
	protected GameObject[] objActive;
	[SerializeField]
	protected GameObject[] objInactive;
	[SerializeField]
	protected GameObject[] objCollected;
	[SerializeField]
	protected Text label;
	[SerializeField]
	protected Text labelAmount;

	[SerializeField]
	protected RectTransform center;

	public DailyRewardContent content { get { return __content; } }
	public int contentIndex { get; protected set; }

	public void Init(int _day, bool _collected, bool _active)
	{
		if (labelAmount != null)
		{
			// Shows the larger of coins and diamonds, so an item-only entry that has neither shows
			// 0.
			labelAmount.text = Mathf.Max(content.coins, content.diamonds).ToString();
		}

		if (label != null)
		{
			// Days are counted from 0 but shown from 1, so day 9 becomes 10 in the text.
			label.text = LocaManager.GetString("DAILY_REWARD_DAY").Replace("%DAY%", (_day + 1).ToString());
		}

		if (center != null)
		{
			// The center marker is hidden but still supplies its position to GetCenter.
			center.gameObject.SetActive(false);
		}

		SetCollected(_collected, _active);
	}


	public void SetCollected(bool _collected, bool _active)
	{
		if (objActive != null)
		{
			for (int i = 0; i < objActive.Length; i++)
			{
				// The three groups are exclusive. Collected wins over active, and an entry that is
				// neither collected nor active shows the inactive group.
				objActive[i].SetActive(!_collected && _active);
			}
		}

		if (objInactive != null)
		{
			for (int i = 0; i < objInactive.Length; i++)
			{
				objInactive[i].SetActive(!_collected && !_active);
			}
		}

		if (objCollected != null)
		{
			for (int i = 0; i < objCollected.Length; i++)
			{
				objCollected[i].SetActive(_collected);
			}
		}
	}

	public Vector2 GetCenter()
	{
		return center.position;
	}
}
