using System;
using System.Collections.Generic;
using Host;
using Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Base of the tests that play the store through its UI from the host's start: what the player
/// sees of the store's page (its title, the entries of the page on screen, the selection, the
/// tabs) and the taps on entries and tabs, which the list makes as copies of one template.
/// </summary>
public abstract class StoreUITest : HostTest
{
	/// <summary>
	/// Starts the app (with the scene's data changed as given), presses start and closes the news
	/// that the first start shows.
	/// </summary>
	protected void Play(Action _scene = null)
	{
		Boot(_scene);
		base.Play();
	}

	/// <summary>
	/// The seasons with Christmas running from yesterday for three days, or over a month ago.
	/// </summary>
	protected static Action Christmas(bool _now)
	{
		DateTime start = DateTime.Now.AddDays(_now ? -1 : -40);
		return () => MainScene.seasons.Set("seasons", new SeasonData[]{
			Serialized.New<SeasonData>("seasonType", Season.xmas, "enabled", true, "dateType", SeasonDateType.fixDate, "day", start.Day, "month", start.Month, "duration", 3) });
	}

	/// <summary>The store's page on screen.</summary>
	protected static IngameStorePage Page()
	{
		IngameStorePage[] pages = MainScene.storeUI.GetComponentsInChildren<IngameStorePage>();
		Assert.Single(pages);
		return pages[0];
	}

	/// <summary>
	/// The entries of the list's page on screen, in their order (the list keeps the previous and
	/// the next page beside it).
	/// </summary>
	protected static List<IngameStoreEntry> Entries()
	{
		List<IngameStoreEntry> entries = new List<IngameStoreEntry>();
		foreach(IngameStoreEntry entry in Page().GetComponentsInChildren<IngameStoreEntry>())
		{
			int index;
			if(!int.TryParse(entry.name, out index) || index / MainScene.storeEntriesPerPage == 1){
				entries.Add(entry);
			}
		}
		entries.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return entries;
	}

	protected static List<string> Titles()
	{
		return Entries().ConvertAll(e => e.txtTitle.text);
	}

	/// <summary>The texts of those keys, as the store shows them.</summary>
	protected static string[] Texts(params string[] _keys)
	{
		return System.Array.ConvertAll(_keys, LocaManager.GetString);
	}

	/// <summary>The entry on screen whose title is the text of that key.</summary>
	protected static IngameStoreEntry Entry(string _title)
	{
		return Entries().Find(e => e.txtTitle.text == LocaManager.GetString(_title));
	}

	/// <summary>
	/// The entry of that title, turning the list's pages (next) until it is on screen.
	/// </summary>
	protected static IngameStoreEntry Find(string _title)
	{
		for(int page=0; page<3 && Entry(_title) == null; ++page)
		{
			Player.Press(Page().name + "/Navigation/next");
		}
		return Entry(_title);
	}

	protected static IngameStoreSelection Selection()
	{
		return Page().selection;
	}

	/// <summary>The category's tabs on screen.</summary>
	protected static List<IngameStoreTab> Tabs()
	{
		return new List<IngameStoreTab>(Page().GetComponentsInChildren<IngameStoreTab>());
	}

	/// <summary>
	/// Taps an entry or a tab on screen (copies of one template, so not told apart by name), then
	/// runs a frame.
	/// </summary>
	protected static void Tap(Component _control)
	{
		Assert.True(_control != null && _control.gameObject.activeInHierarchy, "not on screen");
		_control.GetComponent<Click>().Invoke();
		Session.Frames(1);
	}

	/// <summary>
	/// Presses a button of the store's popup and waits until the popup has gone.
	/// </summary>
	protected static void Answer(string _button)
	{
		Player.Press("StorePopup/" + _button);
		Assert.True(Session.Until(() => !MainScene.storeUI.popup.gameObject.activeSelf, 1f));
	}

	/// <summary>The path of a button inside an entry of the page on screen.</summary>
	protected static string In(IngameStoreEntry _entry, string _button)
	{
		return Page().name + "/Viewport/Content/" + _entry.name + "/" + _button;
	}

	/// <summary>The number on the HUD's store button, 0 when its badge is hidden.</summary>
	protected static int StoreBadge()
	{
		Notifier badge = MainScene.ingameUI.notifierStore;
		return badge.gameObject.activeSelf ? int.Parse(badge.GetComponentInChildren<Text>(true).text) : 0;
	}

	protected static string Badge(IngameStoreEntry _entry)
	{
		return _entry.objNotifier.activeSelf ? _entry.txtNotifier.text : string.Empty;
	}

	/// <summary>The coins and diamonds on the HUD once its counters have run up.</summary>
	protected static string Hud()
	{
		Session.Seconds(3f);
		return MainScene.ingameUI.valueCoins.txtValue.text + "/" + MainScene.ingameUI.valueDiamonds.txtValue.text;
	}

	protected static string Header()
	{
		return MainScene.storeUI.textCoins.text + "/" + MainScene.storeUI.textDiamonds.text;
	}
}
