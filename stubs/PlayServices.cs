// Stand-in for the game services (leaderboard and achievements): records and logs what it is sent.
using System.Collections.Generic;
using UnityEngine;

public class PlayServices : MonoBehaviour
{
	public readonly List<string> sent=new List<string>();

	public void submitScore (long score) { Record("submitScore "+score); }
	public void ShowLeads () { Record("ShowLeads"); }
	public void UnlockGarage () { Record("UnlockGarage"); }
	public void UnlockMcLaren () { Record("UnlockMcLaren"); }

	void Record (string what)
	{
		sent.Add(what);
		Debug.Log("PlayServices: "+what);
	}
}
