/*
 * Checks the count badge: a positive value shows it with its number, and zero hides it.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class NotifierTests
{
	[Fact]
	public void TheBadgeShowsTheCountAndHidesAtZero()
	{
		EngineHost.Reset();
		Notifier notifier = new GameObject("badge").AddComponent<Notifier>();
		Text text = new GameObject("count").AddComponent<Text>();
		text.transform.SetParent(notifier.transform, false);
		// The private text field is set by reflection because this badge is built in code, not
		// loaded from a prefab.
		typeof(Notifier).GetField("txtValue", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(notifier, text);

		notifier.SetValue(3);
		Assert.True(notifier.gameObject.activeSelf);
		Assert.Equal("3", text.text);

		notifier.SetValue(0);
		// Zero hides the badge's whole object, not just its text.
		Assert.False(notifier.gameObject.activeSelf);
	}
}
