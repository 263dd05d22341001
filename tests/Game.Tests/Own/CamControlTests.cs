/*
 * Checks the camera transitions of CamControl without the game, on a bare camera and one target.
 * The target sits at height 10 with a field of view of 30. Each test counts the
 * onTransitionFinished events through OnFinished, and unsubscribes before its assertions so the
 * static event keeps no handler from this test.
 */
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class CamControlTests
{
	private readonly Camera cam;
	private readonly CameraTarget target;
	/// <summary>
	/// Counts the finished events received by this test instance.
	/// </summary>
	private int finished;

	public CamControlTests()
	{
		EngineHost.Reset();
		cam = new GameObject("camera").AddComponent<Camera>();
		cam.gameObject.AddComponent<CamControl>();
		target = new GameObject("target").AddComponent<CameraTarget>();
		target.transform.position = new Vector3(0f, 10f, 0f);
		target.fov = 30f;
	}

	private void OnFinished()
	{
		finished++;
	}

	[Fact]
	public void AMoveOverATimeArrivesAndRaisesItsEventOnce()
	{
		CamControl.onTransitionFinished += OnFinished;
		CamControl.SetMode(CamMode.move, target, 1f);
		Assert.Equal(0, finished);

		EngineHost.Step(0.5f);
		// The new camera starts at the origin, so halfway through the 1 s move it is at height 5
		// (0 + 0.5 × 10).
		Assert.Equal(5f, cam.transform.position.y, 3);
		Assert.Equal(0, finished);

		EngineHost.Step(0.6f);
		// By now 1.6 s have passed, past the 1 s move. The later assertion that finished is 1
		// shows the event is raised once, not once per step.
		EngineHost.Step(0.5f);
		CamControl.onTransitionFinished -= OnFinished;
		Assert.Equal(10f, cam.transform.position.y, 3);
		Assert.Equal(30f, cam.fieldOfView, 3);
		Assert.Equal(1, finished);
	}

	[Fact]
	public void AMoveOfTimeZeroIsInstantAndFinishesInTheNextFrame()
	{
		CamControl.onTransitionFinished += OnFinished;
		CamControl.SetMode(CamMode.dock, new MovePosition(target), 0f);
		// With time zero the camera is placed at once, but the finished event waits for the next
		// step.
		Assert.Equal(10f, cam.transform.position.y, 3);
		Assert.Equal(0, finished);

		EngineHost.Step(0.1f);
		CamControl.onTransitionFinished -= OnFinished;
		Assert.Equal(1, finished);
	}
}
