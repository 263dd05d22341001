/*
 * Checks in the booted main scene that UINames hides the label of an object behind the camera and
 * shows the label of one ahead of it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The name labels that follow objects in the world, in the main scene.
/// </summary>
public class UINamesTests : HostTest
{
	[Fact]
	public void ALabelBehindTheCameraIsHidden()
	{
		Boot();
		UINames names = Object.FindObjectOfType<UINames>();
		// A minimal label with a text replaces the prefab, so Add has something to instantiate.
		names.prefab = new GameObject("label", typeof(RectTransform), typeof(Text));
		Transform cam = Camera.main.transform;
		Transform ahead = new GameObject("ahead").transform;
		ahead.position = cam.position + cam.forward * 5f;
		Transform behind = new GameObject("behind").transform;
		// The small sideways offset keeps the behind point off the camera's axis.
		behind.position = cam.position - cam.forward * 5f + cam.right * 0.1f;

		UINames.Add(ahead, 0f, "AHEAD");
		UINames.Add(behind, 0f, "BEHIND");
		// The labels are found by their text, as the assertions show.
		Assert.True(names.transform.Find("AHEAD").gameObject.activeSelf);
		Assert.False(names.transform.Find("BEHIND").gameObject.activeSelf);
	}
}
