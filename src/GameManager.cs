using System;
using UnityEngine;

/// <summary>
/// What the menus choose for the next race. The menus that lead to a race are not in this
/// repository; they set these before the race scene loads.
/// </summary>
[Serializable]
public class GameManager : MonoBehaviour
{
	// "Mission", "TimeTrial", or another kind of race.
	[NonSerialized]
	public static string GameType = "";
	[NonSerialized]
	public static string EnemyName = "";
	[NonSerialized]
	public static bool isBoss;
	[NonSerialized]
	public static int MissionPrize;
	[NonSerialized]
	public static string CarName = "";
}
