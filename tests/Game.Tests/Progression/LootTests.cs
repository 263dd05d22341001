using System.Linq;
using Host;
using Store;
using UnityEngine;
using Xunit;

/// <summary>
/// P4: loot boxes appear at their spawn points, open into rewards when tapped, unopened ones kept.
/// </summary>
public class LootTests : ProgressionTest
{
	static LootBox[] Boxes()
	{
		return Object.FindObjectsOfType<LootBox>();
	}

	/// <summary>
	/// A tap on the box through the scene input, where the camera shows it.
	/// </summary>
	static void Tap(LootBox _box)
	{
		Vector2 point = Camera.main.WorldToScreenPoint(_box.transform.position);
		Input.SetMouse(point, true);
		Session.Frames(1);
		Input.SetMouse(point, false);
		Session.Frames(1);
	}

	[Fact]
	public void ABoxAppearsIsKeptAndOpensIntoCoins()
	{
		Boot();
		Play();
		Assert.True(Session.Until(() => Boxes().Length == 1, 5f));
		Assert.Equal("LootPoint1", Boxes()[0].transform.parent.name);

		Restart();
		Play();
		Assert.Single(Boxes());
		AudioSource.played.Clear();
		Tap(Boxes()[0]);
		Assert.True(Session.Until(() => Boxes().Length == 0, 3f));
		Land();
		Assert.Equal(10, IngameStore.coins);
		Assert.Equal(1, AudioSource.played.Count(_clip => _clip == "loot_open"));

		Restart();
		Play();
		Assert.Empty(Boxes());
		Assert.Equal(10, IngameStore.coins);
	}
}
