using System;
using System.Linq;
using Host;
using Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class ScratchTests : HostTest
{
	readonly ITestOutputHelper output;
	public ScratchTests(ITestOutputHelper _output) { output = _output; }

	[Fact]
	public void Explore()
	{
		Boot();
		StartPlaying();
		Session.Seconds(1f);
		output.WriteLine(View.Describe());
		if(View.Popup() != "none") Player.Press("close");
		Session.Seconds(0.5f);
		Player.Press("IngameUI/store");
		output.WriteLine("mode " + MainScene.storeUI.animator.GetInteger("mode"));
		foreach(IngameStoreEntry e in UnityEngine.Object.FindObjectsOfType<IngameStoreEntry>())
			output.WriteLine(e.transform.parent.parent.parent.name + "/" + e.name + " " + e.txtTitle.text + " notif " + e.objNotifier.activeSelf + " " + e.txtNotifier.text);
		foreach(string l in UnityEngine.Debug.lines.Where(l => l.StartsWith("Error") || l.StartsWith("Warn")))
			output.WriteLine(l);
		foreach(Exception ex in EngineHost.exceptions) output.WriteLine(ex.ToString());
	}
}
