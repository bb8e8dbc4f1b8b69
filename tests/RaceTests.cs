using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
	static List<string> Countdown (float seconds)
	{
		var seen=new List<string>();
		for(int i=0;i<seconds/0.02f;i++){
			World.Step();
			var text=Scenes.Shown(Scenes.Countdown);
			if(text!="" && (seen.Count==0 || seen[seen.Count-1]!=text)) seen.Add(text);
		}
		return seen;
	}

	[Fact]
	public void IntroPlaysBothCameraClipsThenCountsDownAndStartsTheCars()
	{
		Play.Race();
		var cam=Camera.main;
		World.Run(2.9f);
		Assert.Equal(new[] { "CamAnimation", "CamAnimation2" },cam.animation.played);
		Assert.False(Play.Player.GetComponent<PlayerCar_Script>().enabled);
		Assert.False(Play.Rival.GetComponent<AICar_Script>().enabled);
		Assert.True(Play.Player.audio.mute && Play.Rival.audio.mute);

		Assert.Equal(new[] { "3", "2", "1", "Go!" },Countdown(4.3f));
		Assert.True(Play.Player.GetComponent<PlayerCar_Script>().enabled && Play.Gui.enabled);
		Assert.True(Play.Rival.GetComponent<AICar_Script>().enabled);
		Assert.False(Play.Player.audio.mute || Play.Rival.audio.mute);
		Assert.True(Play.Gui.start);
		Assert.Null(cam.GetComponent<StarterSkip>());
	}
}
