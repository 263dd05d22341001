/*
 * Checks Fx on its own: an effect that ends when its sound is done ends and reports, and FxManager
 * places a created effect at a local position.
 */
using Host;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class FxTests
{
	[Fact]
	public void ADelayedSoundEffectWithoutAClipEndsAndReports()
	{
		EngineHost.Reset();
		Fx fx = new GameObject("fx").AddComponent<Fx>();
		fx.gameObject.AddComponent<AudioSource>();
		fx.destroyOn = FxDestructionType.soundDone;
		fx.audioDelay = 0.5f;
		int done = 0;
		// Init takes the callback that counts the report of the ended effect.
		fx.Init(_fx => done++);

		EngineHost.Step(0.1f);
		EngineHost.Step(0.1f);
		// Only 0.2 s have passed, less than the 0.5 s audio delay. With no clip the effect has
		// still ended, reported once, and been destroyed, as Unity's overloaded fx == null shows.
		Assert.Equal(1, done);
		Assert.True(fx == null);
	}

	[Fact]
	public void TheManagerPlacesTheEffectAtTheGivenPosition()
	{
		EngineHost.Reset();
		GameObject prefab = EngineHost.NewPrefab("healed");
		prefab.AddComponent<Fx>().destroyOn = FxDestructionType.never;
		// The manager's infos table gets the prefab for the discharge type.
		new GameObject("Fx").AddComponent<FxManager>().Set("infos", new FxInfo[]{ new FxInfo{ type = FxType.discharge, prefab = prefab } });

		Fx fx = FxManager.Create(FxType.discharge, new GameObject("room").transform, new Vector3(2f, 0f, -1f), _fx => {});
		Assert.Equal(new Vector3(2f, 0f, -1f), fx.transform.localPosition);
	}
}
