/*
 * Checks how SceneInput routes a tap into the 3-D scene. It sits on a full-screen UI image behind
 * the rest of the UI and casts a ray from the main camera. The clickable it hits handles the tap
 * first, and only if its OnClick returns false does the click target around it get the tap along
 * with the clickable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class SceneInputTests
{
	/// <summary>
	/// Counts its taps and returns handles, which decides whether the tap goes on to the target.
	/// </summary>
	private class Tappable : IClickable
	{
		public bool handles;
		public int taps;

		public override bool OnClick()
		{
			taps++;
			return handles;
		}
	}

	/// <summary>
	/// Records each tap it receives and the clickable that passed it on.
	/// </summary>
	private class Target : IClickTarget
	{
		public IClickable tapped;
		public int taps;

		public override bool OnClick(IClickable _clickable)
		{
			tapped = _clickable;
			taps++;
			return true;
		}
	}

	private readonly Target target;
	private readonly Tappable tappable;

	/// <summary>
	/// The main camera looks at a box 5 units ahead, a clickable inside a click target; the scene
	/// input covers the screen behind the UI.
	/// </summary>
	public SceneInputTests()
	{
		EngineHost.Reset();
		// Tagging the camera MainCamera lets Camera.main find it.
		new GameObject("camera").AddComponent<Camera>().gameObject.tag = "MainCamera";
		new GameObject("events").AddComponent<EventSystem>();

		GameObject canvas = new GameObject("canvas");
		canvas.AddComponent<RectTransform>();
		canvas.AddComponent<Canvas>();
		GameObject input = new GameObject("input");
		RectTransform rect = input.AddComponent<RectTransform>();
		input.transform.SetParent(canvas.transform, false);
		rect.anchorMin = Vector2.zero;
		// Anchors from zero to one stretch the input over the whole canvas, so the image receives
		// every event-system raycast.
		rect.anchorMax = Vector2.one;
		input.AddComponent<Image>();
		input.AddComponent<SceneInput>();

		target = new GameObject("target").AddComponent<Target>();
		tappable = new GameObject("box").AddComponent<Tappable>();
		tappable.transform.SetParent(target.transform, false);
		// The new camera sits at the origin looking along +z, so this box is hit by a ray from the
		// screen centre.
		tappable.transform.position = new Vector3(0f, 0f, 5f);
		tappable.gameObject.AddComponent<BoxCollider>();
	}

	/// <summary>
	/// A tap is a press and a release, each followed by a step, so the input sees both edges.
	/// </summary>
	private void Tap(Vector2 _pos)
	{
		Input.SetMouse(_pos, true);
		EngineHost.Step(0.1f);
		Input.SetMouse(_pos, false);
		EngineHost.Step(0.1f);
	}

	[Fact]
	public void ATapReachesTheClickableUnderIt()
	{
		tappable.handles = true;
		Tap(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		Assert.Equal(1, tappable.taps);
		Assert.Equal(0, target.taps);

		// A ray from near the corner misses the box, so the count stays at one.
		Tap(new Vector2(10f, 10f));
		Assert.Equal(1, tappable.taps);
	}

	[Fact]
	public void ATapTheClickableLeavesGoesToTheTargetAroundIt()
	{
		// handles is false by default, so the tap goes on to the enclosing target with the same
		// clickable.
		Tap(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		Assert.Equal(1, tappable.taps);
		Assert.Equal(1, target.taps);
		Assert.Same(tappable, target.tapped);
	}
}
