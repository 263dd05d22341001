/*
 * Checks that the first patient's arrival raises the lexicon button's count to one, that opening
 * the lexicon shows the first row unlocked and clears that count, that the tab with id 2 shows its
 * first row locked and selected, and that the first category stays unlocked after a restart.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// P3: the first patient unlocks its animal type; the lexicon's tabs and page show the categories.
/// </summary>
public class LexiconTests : ProgressionTest
{
	static EventButton LexiconButton()
	{
		return Object.FindObjectsOfType<EventButton>().FirstOrDefault(_button => _button.type == EventButtonType.lexicon);
	}

	/// <summary>
	/// Whether the page's row shows its entry unlocked (or its locked look).
	/// </summary>
	static bool RowUnlocked(int _row)
	{
		// Rows are named by their index in two digits, so row 0 is looked up as "00".
		Transform row = MainScene.lexicon.GetComponentInChildren<UnityEngine.UI.ScrollRect>().content.Find(_row.ToString("00"));
		return row.Find("objActive").gameObject.activeSelf;
	}

	static void OpenLexicon()
	{
		Player.Press("quests");
		Assert.True(Session.Until(() => View.Shows(MainScene.questSystem), 2f));
		// The lexicon is reached through the quest panel's next button, so the quest panel must be
		// showing first.
		Player.Press("Quests/next");
		Assert.True(Session.Until(() => View.Shows(MainScene.lexicon), 2f));
	}

	[Fact]
	public void TheFirstPatientUnlocksItsTypeWhichTheLexiconShowsUnderItsTab()
	{
		Boot();
		Play();
		Assert.True(Session.Until(() => Facility.GetAllAnimals(false).Count > 0, 10f), "no patient arrived");
		Assert.True(Session.Until(() => LexiconButton() != null && LexiconButton().count == 1, 2f));

		OpenLexicon();
		Assert.True(RowUnlocked(0));
		Assert.Equal(0, LexiconButton().count);
		Tab diseases = Object.FindObjectsOfType<Tab>().First(_tab => _tab.id == 2);
		diseases.GetComponent<Click>().Invoke();
		Session.Frames(1);
		Assert.False(RowUnlocked(0));
		Assert.True(Object.FindObjectsOfType<Tab>().First(_tab => _tab.id == 2).objSelected.activeSelf);

		Restart();
		Play();
		Assert.True(((LexiconCategory[])MainScene.lexicon.Get("categories"))[0].unlocked);
		OpenLexicon();
		Assert.True(RowUnlocked(0));
	}
}
