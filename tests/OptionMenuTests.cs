using UnityEngine;
using Xunit;

public class OptionMenuTests : GameTest {
	[Fact]
	public void SoundToggleSavesAndRedrawsItsLabel() {
		Engine.BeginLoad();
		GameObject g = new GameObject("OptionMenu");
		OptionMenu menu = g.AddComponent<OptionMenu>();
		menu.allTweenPositions = new TweenPosition[0];
		menu.soundButton = Build.Button("Sound", g.transform, menu.SoundButton);
		menu.musicButton = Build.Button("Music", g.transform, menu.MusicButton);
		menu.controlButton = Build.Button("Control", g.transform, menu.ControlButton);
		menu.soundLabel = Build.Label("SoundLabel", g.transform, "");
		menu.musicLabel = Build.Label("MusicLabel", g.transform, "");
		menu.swipeLabel = Build.Label("SwipeLabel", g.transform, "");
		menu.keysLabel = Build.Label("KeysLabel", g.transform, "");
		Engine.EndLoad();
		Engine.Step();
		Assert.Equal("Active", menu.soundLabel.text);
		Runner.Click("Sound");
		Assert.Equal(0, PlayerPrefs.GetInt("Sound", 1));
		Assert.Equal("Inactive", menu.soundLabel.text);
	}
}
