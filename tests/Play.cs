using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Sets up the example's scenes as the menus before them would, for the tests.</summary>
static class Play
{
	public static GameObject Player { get { return GameObject.FindWithTag("Player"); } }
	public static GameObject Rival { get { return GameObject.FindWithTag("Enemy"); } }
	public static CarGUI Gui { get { return Player.GetComponent<CarGUI>(); } }

	/// <summary>A fresh race scene, woken by one frame.</summary>
	public static void Race (string gameType="Mission", bool boss=false)
	{
		World.Reset();
		PlayerPrefs.SetString("PlayerName","You");
		GameManager.GameType=gameType;
		GameManager.EnemyName="Enemy1";
		GameManager.isBoss=boss;
		GameManager.MissionPrize=1000;
		CarActivator.PlayerIndex=CarActivator.EnemyIndex=0;
		Scenes.Race();
		World.Step();
	}

	/// <summary>A race past its intro and countdown.</summary>
	public static CarGUI Started (string gameType="Mission", bool boss=false)
	{
		Race(gameType,boss);
		World.Run(7.2f);
		return Gui;
	}

	/// <summary>Ends the lap with the player that many markers ahead of the rival.</summary>
	public static CarGUI Finish (int lead, string gameType="Mission", bool boss=false)
	{
		var gui=Started(gameType,boss);
		Player.GetComponent<PlayerCar_Script>().myWayPoint=5;
		if(Rival) Rival.GetComponent<AICar_Script>().myWayPoint=5-lead;
		World.Step();
		CarCheckpoint.currentLap=2;
		return gui;
	}

	public static GameObject[] Garage (int money)
	{
		World.Reset();
		PlayerPrefs.SetInt("Money",money);
		var cars=Scenes.Garage();
		World.Step();
		return cars;
	}

	public static T Find<T> (string name) where T : class
	{
		return GameObject.Find(name).GetComponent<T>();
	}
}
