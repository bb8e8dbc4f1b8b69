/*
 * Tests of the race scene from intro to finish, each started by Play.Race, Play.Started or
 * Play.Finish, which reset World and set GameManager and CarActivator statics first. They step
 * frames, drive with Scenes.Drive, and feed axes, touches, keys and clicks through World. They
 * check car components, the HUD text read with Scenes.Shown, time scale and audio pause, ads,
 * PlayServices.sent and saved prefs. CarCheckpoint's statics and GameManager's statics carry
 * between frames and are set directly where a test needs a given lap or standing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
	/// <summary>
	/// Steps 0.02 s frames for the given time and keeps each non-empty countdown text once, in
	/// order. A "3" shown for 50 frames gives a single "3", so the list shows the sequence, not the
	/// durations.
	/// </summary>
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
		// By 2.9 s both camera clips have played, while the cars are still disabled and muted.
		World.Run(2.9f);
		Assert.Equal(new[] { "CamAnimation", "CamAnimation2" },cam.animation.played);
		Assert.False(Play.Player.GetComponent<PlayerCar_Script>().enabled);
		Assert.False(Play.Rival.GetComponent<AICar_Script>().enabled);
		Assert.True(Play.Player.audio.mute && Play.Rival.audio.mute);

		// After the count, both cars drive and sound, the HUD is started and the skip script is
		// gone from the camera.
		Assert.Equal(new[] { "3", "2", "1", "Go!" },Countdown(4.3f));
		Assert.True(Play.Player.GetComponent<PlayerCar_Script>().enabled && Play.Gui.enabled);
		Assert.True(Play.Rival.GetComponent<AICar_Script>().enabled);
		Assert.False(Play.Player.audio.mute || Play.Rival.audio.mute);
		Assert.True(Play.Gui.start);
		Assert.Null(cam.GetComponent<StarterSkip>());
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TouchOrKeyASkipsTheIntroIntoOneCountdown(bool touch)
	{
		Play.Race();
		World.Run(0.5f);
		// Two touches and key A together over five frames must end the intro only once, giving a
		// single countdown.
		if(touch) World.Touches.AddRange(new[] { new Touch { phase=TouchPhase.Began }, new Touch { phase=TouchPhase.Began } });
		World.Held.Add(KeyCode.A);
		World.Run(0.1f);
		World.Touches.Clear();
		World.Held.Clear();
		Assert.Null(Camera.main.GetComponent<Starter>());
		Assert.Null(Camera.main.animation.playing);
		// "Go!" appears before the player car is enabled; it follows within the next half second.
		Assert.Equal(new[] { "3", "2", "1", "Go!" },Countdown(3.5f));
		Assert.False(Play.Player.GetComponent<PlayerCar_Script>().enabled);
		World.Run(0.5f);
		Assert.True(Play.Player.GetComponent<PlayerCar_Script>().enabled && Play.Rival.GetComponent<AICar_Script>().enabled);
		Assert.False(Play.Player.audio.mute);
	}

	[Fact]
	public void ActivatorSwitchesOnTheChosenCarsAndNoRivalInTimeTrial()
	{
		World.Reset();
		GameManager.GameType="Mission";
		// Index 1 picks the second player car and rival. The cars at index 0 must not be found
		// afterwards.
		CarActivator.PlayerIndex=CarActivator.EnemyIndex=1;
		Scenes.Race();
		World.Step();
		Assert.Equal("McLaren",Play.Player.name);
		Assert.Equal("Rival1",Play.Rival.name);
		Assert.Null(GameObject.Find("Corvette"));
		Assert.Null(GameObject.Find("Rival0"));

		Play.Race("TimeTrial");
		Assert.NotNull(Play.Player);
		Assert.Null(Play.Rival);
	}

	[Fact]
	public void DrivingTakesThrottleAndSteeringFromTheAxesOrTheTouchPedals()
	{
		Play.Started();
		var car=Play.Player.GetComponent<PlayerCar_Script>();
		var body=Play.Player.GetComponent<Rigidbody>();
		World.Axes["Vertical"]=1;
		World.Axes["Horizontal"]=0.5f;
		World.Step();
		// Full throttle must give 600*4.31*3.21*100, about 830106. Horizontal 0.5 must give a
		// steer angle of 17.5.
		Assert.Equal(600*4.31*3.21*100,car.BackLeftWheel.motorTorque,1.0);
		Assert.Equal(17.5,car.FrontLeftWheel.steerAngle,3);
		Assert.Equal(new Vector3(0,-0.2f,0.5f),body.centerOfMass);
		while(car.myWayPoint<1){ Scenes.Drive(0.02f); World.Step(); }
		// Drag grows with speed: at 25 m/s it is 0.1. Engine pitch is EngineRPM/7000.
		Assert.Equal(body.velocity.magnitude/250,body.drag,4);
		Assert.Equal(car.EngineRPM/7000,Play.Player.audio.pitch,4);

		Application.platform=RuntimePlatform.Android;
		World.Axes.Clear();
		// On Android, steering comes from accelerometer x instead: 0.5 gives 20. A held touch at
		// this point sets the motor input to 1, and its end sets it back to 0.
		World.Acceleration=new Vector3(0.5f,0,0);
		World.Touches.Add(new Touch { phase=TouchPhase.Stationary, position=new Vector2(1200,600) });
		World.Step();
		Assert.Equal(20,car.FrontLeftWheel.steerAngle,3);
		Assert.Equal(1,car.mototrInput);
		World.Touches[0]=new Touch { phase=TouchPhase.Ended };
		World.Step();
		Assert.Equal(0,car.mototrInput);
	}

	[Fact]
	public void GearGoesUpPastMaxRpmDownUnderMinRpmAndStaysWhenNoneFits()
	{
		Play.Started();
		var car=Play.Player.GetComponent<PlayerCar_Script>();
		// Gear 0 at 600 rpm rises to 1, gear 5 at 150 drops to 1, and gear 5 at 50 stays at 5
		// because no gear fits.
		foreach(var (gear, rpm, expected) in new[] { (0, 600f, 1), (5, 150f, 1), (5, 50f, 5) }){
			car.CurrentGear=gear;
			car.BackLeftWheel.rpm=car.BackRightWheel.rpm=rpm;
			World.Step();
			Assert.Equal(expected,car.CurrentGear);
		}
	}

	[Fact]
	public void ResetPutsTheCarOnTheLastMarkerPassedOnceInTwoSeconds()
	{
		Play.Started();
		var car=Play.Player.GetComponent<PlayerCar_Script>();
		var reset=new Rect(0,668,128,128);
		World.Axes["Vertical"]=1;
		while(car.myWayPoint<2){ Scenes.Drive(0.02f); World.Step(); }
		var marker=GameObject.Find("WP1").transform.position;
		// Reset puts the car on the last marker passed, WP1. A second click 1.5 s later is
		// ignored, but one after 2.1 s in all works again.
		Scenes.Click(reset);
		Assert.Equal(marker,car.transform.position);
		car.transform.position=Vector3.zero;
		World.Run(1.5f);
		Scenes.Click(reset);
		Assert.Equal(Vector3.zero,car.transform.position);
		World.Run(0.6f);
		Scenes.Click(reset);
		Assert.Equal(marker,car.transform.position);
	}

	[Fact]
	public void RivalDrivesTheMarkersInTurnAndObeysSlowDownAndBoostUp()
	{
		Play.Started();
		var ai=Play.Rival.GetComponent<AICar_Script>();
		World.Step();
		// On its first driving frame, the rival steers left, toward its first marker.
		Assert.True(ai.FrontLeftWheel.steerAngle<0);
		while(ai.myWayPoint<6 && Time.time<60){ Scenes.Drive(0.02f); World.Step(); }
		Assert.Equal(6,ai.myWayPoint);

		Play.Player.GetComponent<PlayerCar_Script>().myWayPoint=ai.myWayPoint-4;
		// Each message is sent twice, yet the torque is a set value of 40000 or 80000, not
		// doubled.
		foreach(var (message, torque) in new[] { ("SlowDown", 40000f), ("BoostUp", 80000f) }){
			Play.Rival.SendMessage(message);
			Play.Rival.SendMessage(message);
			World.Step();
			Assert.Equal(torque,ai.BackLeftWheel.motorTorque);
		}
	}

	[Fact]
	public void CheckpointsCountOnlyInOrderAndTheSecondStartLineFinishes()
	{
		Play.Started();
		var car=Play.Player.transform;
		// Moves the car onto the gate for a frame and then off it, so the next visit counts as a
		// fresh trigger entry.
		void Enter (int gate)
		{
			car.position=GameObject.Find("CP"+gate).transform.position;
			World.Step();
			car.position=new Vector3(30,0,50);
			World.Step();
		}
		// A gate before the start line does not count. The start line then begins lap 1 at
		// checkpoint 1.
		Enter(2);
		Assert.Equal((0, 0),(CarCheckpoint.currentLap, CarCheckpoint.currentCheckpoint));
		Enter(0);
		Assert.Equal((1, 1),(CarCheckpoint.currentLap, CarCheckpoint.currentCheckpoint));
		// The early 2 is skipped, then 1, 2 and 3 count and wrap the checkpoint to 0. The next
		// start line makes lap 2 and stops the race.
		foreach(var gate in new[] { 2, 1, 2, 3 }) Enter(gate);
		Assert.Equal((1, 0),(CarCheckpoint.currentLap, CarCheckpoint.currentCheckpoint));
		Enter(0);
		Assert.Equal(2,CarCheckpoint.currentLap);
		Assert.False(Play.Gui.start);
	}

	[Fact]
	public void HudShowsSpeedGearTimerAndNames()
	{
		Play.Started();
		World.Axes["Vertical"]=1;
		for(int i=0;i<100;i++){ Scenes.Drive(0.02f); World.Step(); }
		var speed=Play.Player.GetComponent<Rigidbody>().velocity.magnitude;
		// The speed label is floor(speed*2.237*1.5): 20 m/s shows 67.
		Assert.Equal(Mathf.FloorToInt(speed*2.237f*1.5f).ToString(),Scenes.Shown(Scenes.Speed));
		Assert.Equal(PlayerCar_Script.myGear.ToString(),Scenes.Shown(Scenes.Gear));
		Assert.Equal(new[] { "Enemy1", "You" },new[] { Scenes.Shown(Scenes.Name1), Scenes.Shown(Scenes.Name2) }.OrderBy(n => n));
		// The timer reads mm:ss:cc and is expected at 01:15 roughly 75 s after the countdown.
		World.Run(73);
		Assert.Matches(@"^01:15:0\d$",Scenes.Shown(Scenes.Timer));
	}

	[Fact]
	public void StandingSlotsAndRubberBandingFollowTheMarkerGap()
	{
		var gui=Play.Started();
		var mine=Play.Player.GetComponent<PlayerCar_Script>();
		var ai=Play.Rival.GetComponent<AICar_Script>();
		// When the player is ahead or level, their name is on top and their picture in UpRect;
		// when behind, they are shown in DownRect. The rival keeps 80000 torque until it leads by
		// 4 or more markers, then drops to 40000.
		foreach(var (me, rival, upper, playerPicture, torque) in new[] {
			(3, 1, "You", gui.UpRect, 80000f), (1, 3, "Enemy1", gui.DownRect, 80000f), (2, 2, "You", gui.UpRect, 80000f),
			(0, 6, "Enemy1", gui.DownRect, 40000f), (0, 5, "Enemy1", gui.DownRect, 40000f), (0, 4, "Enemy1", gui.DownRect, 40000f) }){
			mine.myWayPoint=me;
			ai.myWayPoint=rival;
			World.Step();
			Assert.Equal(upper,Scenes.Shown(Scenes.Name1));
			Assert.Equal(playerPicture,gui.PlayerR);
			Assert.Equal(torque,ai.BackLeftWheel.motorTorque);
		}
	}

	[Fact]
	public void PauseButtonFreezesShowsAdsThenResumesOrLeavesForTheMenu()
	{
		Play.Started();
		var car=Play.Player.GetComponent<PlayerCar_Script>();
		var ads=new[] { Play.Find<AdMob>("Banner"), Play.Find<AdMob>("Fullscreen") };
		// Pausing freezes time and audio, shows both ads, disables the car and plays "Click".
		// Resume undoes this and hides the banner, and the main menu button loads "NewMenu"
		// unpaused.
		Scenes.Click(Scenes.Pause);
		Assert.True(Time.timeScale==0 && AudioListener.pause && ads[0].shown && ads[1].shown);
		Assert.False(car.enabled);
		Assert.Equal("Click",Camera.main.audio.played.Last().name);
		Scenes.Click(Scenes.Resume);
		Assert.True(Time.timeScale==1 && !AudioListener.pause && car.enabled && !ads[0].shown);
		Scenes.Click(Scenes.Pause);
		Scenes.Click(Scenes.MainMenu);
		Assert.Equal("NewMenu",World.Level);
		Assert.True(Time.timeScale==1 && !AudioListener.pause);
	}

	[Fact]
	public void HelpFreezesAndHoldsOffBothPausesUntilClosed()
	{
		var gui=Play.Started();
		Scenes.Click(Scenes.Help);
		Assert.True(Time.timeScale==0 && AudioListener.pause);
		Assert.Contains(World.Drawn,d => d.Text=="HelpInfo");
		// Escape while help is open must not pause, and neither must the pause button. Once help
		// is closed, Escape pauses without showing the banner.
		World.Released.Add(KeyCode.Escape);
		World.Step();
		Scenes.Click(Scenes.Pause);
		Assert.False(gui.ShowPause);
		Scenes.Click(Scenes.Help);
		Assert.True(Time.timeScale==1 && !AudioListener.pause);
		World.Released.Add(KeyCode.Escape);
		World.Step();
		Assert.True(gui.ShowPause && Time.timeScale==0);
		Assert.False(Play.Player.GetComponent<PlayerCar_Script>().enabled || Play.Find<AdMob>("Banner").shown);
	}

	[Fact]
	public void AWonMissionStoresTheTimePaysOnceAndReturnsToTheMenu()
	{
		var gui=Play.Started();
		World.Axes["Vertical"]=1;
		// Drives until the race loads a level, with a 60 s cap.
		while(World.Level==null && Time.time<60){ Scenes.Drive(0.02f); World.Step(); }
		Assert.True(gui.win && !gui.lose);
		Assert.Equal("NewMenu",World.Level);
		Assert.Equal("Win",PlayerPrefs.GetString("Enemy1"));
		// A mission win pays the 1000 prize once, sets Rank to 1 and leaves Mission at 0, since
		// this is not a boss race.
		Assert.Equal((1000, 1, 0),(PlayerPrefs.GetInt("Money"), PlayerPrefs.GetInt("Rank"), PlayerPrefs.GetInt("Mission")));
		Assert.Equal((int)gui.TimeMiliSec,PlayerPrefs.GetInt("MyScore"));
		Assert.Equal(new[] { "submitScore "+gui.TimeMiliSec },Play.Find<PlayServices>("PlayServices").sent);
		Assert.True(Play.Find<AdMob>("Banner").shown && Play.Find<AdMob>("Fullscreen").shown);
		Assert.True(Camera.main.GetComponent<BlurEffect>().enabled && Play.Player.GetComponent<Rigidbody>().isKinematic);
	}

	[Fact]
	public void FinishBranchesBossWinLossAndTimeTrial()
	{
		// The player two markers ahead of a boss wins, which raises Mission to 1.
		var gui=Play.Finish(2,"Mission",true);
		World.Run(5.5f);
		Assert.True(gui.win);
		Assert.Equal(1,PlayerPrefs.GetInt("Mission"));

		// One marker behind loses: no money, no win flag and a "Lose" label.
		gui=Play.Finish(-1);
		World.Run(5.5f);
		Assert.True(gui.lose && !gui.win);
		Assert.Equal("NewMenu",World.Level);
		Assert.Equal((0, ""),(PlayerPrefs.GetInt("Money"), PlayerPrefs.GetString("Enemy1")));
		Assert.Contains(World.Drawn,d => d.Text=="Lose");

		// Time trial has no rival, so neither win nor lose is set. The rank label shows the stored
		// 7, Post opens the leaderboard and Menu loads "Menu".
		gui=Play.Finish(0,"TimeTrial");
		PlayerPrefs.SetInt("Rank",7);
		World.Run(1.3f);
		Assert.True(gui.TimeTrial && !gui.win && !gui.lose);
		Assert.Equal("7",Scenes.Shown(gui.RankR));
		Scenes.Click(Scenes.Post);
		Assert.Contains("ShowLeads",Play.Find<PlayServices>("PlayServices").sent);
		Scenes.Click(Scenes.Menu);
		Assert.Equal("Menu",World.Level);
	}

	[Fact]
	public void OnlyAFasterTimeReplacesTheStoredScoreAndIsSentOnce()
	{
		// A stored 1 beats any run, so it stays and nothing is sent. int.MaxValue is replaced by
		// the run's time and sent once.
		foreach(var stored in new[] { 1, int.MaxValue }){
			var gui=Play.Finish(2);
			PlayerPrefs.SetInt("MyScore",stored);
			World.Run(1);
			var faster=stored>gui.TimeMiliSec;
			Assert.Equal(faster?(int)gui.TimeMiliSec:stored,PlayerPrefs.GetInt("MyScore"));
			Assert.Equal(faster?1:0,Play.Find<PlayServices>("PlayServices").sent.Count);
		}
	}

	[Fact]
	public void AWinStandsWhenTheRivalPassesTheStoppedCarDuringOrAfterTheFinish()
	{
		var gui=Play.Finish(2);
		World.Run(0.5f);
		// The rival jumps far ahead at 0.5 s, during the finish, and again after the win at 1.3 s.
		// The win must stand and the player's picture must stay in UpRect.
		Play.Rival.GetComponent<AICar_Script>().myWayPoint=50;
		World.Run(3);
		Assert.True(gui.win && !gui.lose);

		gui=Play.Finish(2);
		World.Run(1.3f);
		Assert.True(gui.win);
		Play.Rival.GetComponent<AICar_Script>().myWayPoint=50;
		World.Run(3);
		Assert.False(gui.lose);
		Assert.Equal(gui.UpRect,gui.PlayerR);
	}
}
