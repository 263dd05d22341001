using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of the progression tests: the slots of the quest panel, buttons inside one of several
/// copies of a prefab, and the rewards landing on the HUD; the player's finger of the minigames.
/// </summary>
public abstract class ProgressionTest : MinigameTest
{
	protected static QuestSlot Slot(string _quest)
	{
		return Object.FindObjectsOfType<QuestSlot>().FirstOrDefault(_slot => _slot.quest == _quest);
	}

	/// <summary>
	/// Presses the button of that name inside the given object (one copy among several), as the
	/// player does when it is on screen.
	/// </summary>
	protected static void PressIn(Component _within, string _name)
	{
		Click click = _within.transform.Find(_name).GetComponent<Click>();
		Assert.True(click.gameObject.activeInHierarchy, _name + " is not on screen");
		click.Invoke();
		Session.Frames(1);
	}

	/// <summary>
	/// Runs frames until every flying reward has landed.
	/// </summary>
	protected static void Land()
	{
		Assert.True(Session.Until(() => UIRewards.isEmpty, 5f), "rewards still flying");
	}
}
