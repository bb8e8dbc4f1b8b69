using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the host's part for the game's scenes in the engine stand-in and prints what a
/// player would see. The garage, a mission race against the rival, the mission map, the options.
/// </summary>
public static class Program
{
	public static void Main ()
	{
		World.Reset();
		PlayerPrefs.SetInt("Money",6000);
		PlayerPrefs.SetString("PlayerName","You");

		Console.WriteLine("== Garage");
		Scenes.Garage();
		World.Step();
		// Find returns only active objects, and the Corvette is built inactive, so this is the car
		// on show.
		var car=GameObject.Find("McLaren").GetComponent<CarLocked>();
		Console.WriteLine("credits "+GameObject.Find("CreditManager").GetComponent<GUIText>().text+", McLaren locked: "+car.locked+", price "+car.CarPrice);
		Scenes.Click(Scenes.Select);
		Console.WriteLine("bought: locked "+car.locked+", credits "+GameObject.Find("CreditManager").GetComponent<GUIText>().text);
		Scenes.Click(Scenes.Next);
		Console.WriteLine("paint "+car.ColorIndex+": "+car.Body.color);
		Scenes.Click(Scenes.Select);
		Console.WriteLine("selected "+GameManager.CarName+" (index "+PlayerPrefs.GetInt("SelectedIndex")+", paint "+PlayerPrefs.GetInt("McLaren_Color")+"); loads "+World.Level);

		Console.WriteLine("== Mission race against Enemy1");
		World.Load();
		GameManager.GameType="Mission";
		GameManager.EnemyName="Enemy1";
		GameManager.MissionPrize=1000;
		CarActivator.EnemyIndex=0;
		Scenes.Race();
		World.Axes["Vertical"]=1;
		string said=null;
		int second=0;
		// Each pass is one 0.02-second drive step and one frame. The loop ends when a level load
		// is asked for or 60 seconds have passed.
		while(World.Level==null && Time.time<60){
			Scenes.Drive(0.02f);
			World.Step();
			var count=Scenes.Shown(Scenes.Countdown);
			// Prints the countdown text only when it changes, so each number appears once.
			if(!string.IsNullOrEmpty(count) && count!=said) Console.WriteLine(count);
			said=count;
			var gui=GameObject.FindWithTag("Player").GetComponent<CarGUI>();
			// Once the race has started, prints one status line per whole second of race time.
			if(gui.start && (int)gui.timecount>second){
				second=(int)gui.timecount;
				Console.WriteLine("speed "+Scenes.Shown(Scenes.Speed)+"  gear "+Scenes.Shown(Scenes.Gear)+"  time "+Scenes.Shown(Scenes.Timer)
					+"  1. "+Scenes.Shown(Scenes.Name1)+"  2. "+Scenes.Shown(Scenes.Name2)+"  lap "+CarCheckpoint.currentLap);
			}
			if(gui.win || gui.lose) said=gui.win?"win":"lose";
		}
		// Each key is shown as its saved string, or as its integer when the string comes back
		// empty.
		Console.WriteLine("result: "+said+"; "+string.Join(", ",new[] { "Enemy1", "Money", "Rank", "MyScore", "Mission" }.Select(k =>
			k+"="+(PlayerPrefs.GetString(k)!=""?PlayerPrefs.GetString(k):PlayerPrefs.GetInt(k).ToString())))+"; loads "+World.Level);

		Console.WriteLine("== Mission map");
		World.Load();
		var map=Scenes.MissionMap();
		World.Run(1);
		foreach(var enemy in map)
			Console.WriteLine(enemy.EnemyName+(enemy.GetComponent<UIButton>().isEnabled?" enabled":" locked"));

		Console.WriteLine("== Options");
		World.Load();
		var options=Scenes.Options();
		World.Step();
		// Indices 0, 1 and 3 are Music, FX and Medium.
		foreach(var i in new[] { 0, 1, 3 }) options[i].SendMessage("Toggle");
		Console.WriteLine("music muted "+GameObject.Find("AdvertisementManager").audio.mute+", FX muted "+GameObject.Find("GUI").audio.mute
			+", quality "+QualityManager.Quality+" (level "+QualitySettings.GetQualityLevel()+")");
	}
}
