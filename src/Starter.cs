/*
 * Runs the race intro. At Start it disables and mutes the player car, and outside TimeTrial also
 * the enemy car. It then waits through two camera animations and shows a countdown before enabling
 * them again. OnGUI draws the label each frame in a 1280x800 layout scaled to the screen. When the
 * countdown ends, it destroys StarterSkip on the same object so skip input can no longer start a
 * second countdown.
 */
using UnityEngine;
using System.Collections;

public class Starter : MonoBehaviour {
	public int countMax;
	private int countDown;
	public float native_width =  1280;
	public float native_height=  800;
	private string LabelText=  "";
	public Rect r1;
	public GUISkin mySkin;
	public GameObject Enemy;
	public GameObject Player;
	
	public void Awake () {
		
	}
	
	public void Start () {
		// Enemy is looked up only outside TimeTrial, and every later use of Enemy checks the same
		// condition.
		if (GameManager.GameType!="TimeTrial")
			Enemy = GameObject.FindWithTag("Enemy");
		Player = GameObject.FindWithTag("Player");
		StartCoroutine (StartAnim());
	}

	public void Update () {
		
	}
	
	public IEnumerator StartRace() {
			GetComponent<SmoothFollow>().enabled=true;
		countDown = countMax;
		// With countMax 3 this shows "3", "2", "1" and "Go!" for one second each, so the countdown
		// lasts countMax + 1 seconds.
		while (countDown > -1) {
			if(countDown == 0)
				LabelText = "Go!";
			else
				LabelText = countDown.ToString();
			yield return new WaitForSeconds(1.0f);
			countDown--;
		}
		LabelText = "";
		if (GameManager.GameType!="TimeTrial")
		{
				Enemy.GetComponent<AICar_Script>().enabled=true;
				Enemy.audio.mute=false;
		}
		Player.audio.mute=false;
		Destroy(GetComponent<StarterSkip>());
		Player.GetComponent<PlayerCar_Script>().enabled=true;
		Player.GetComponent<CarGUI>().enabled=true;
		Player.SendMessage("StartNow");
	}
	
	public void OnGUI() {
		// On a 1920x1200 screen, rx and ry are both 1.5, so r1 is given in 1280x800 units and
		// scaled to fit.
		var rx = (Screen.width/native_width);
		var ry = (Screen.height/native_height);
		GUI.matrix = Matrix4x4.TRS (new Vector3(0,0,0), Quaternion.identity, new Vector3(rx,ry,1));
		GUI.Label(r1, LabelText, mySkin.customStyles[4]);
	}
	
	public IEnumerator StartAnim() {
		if (GameManager.GameType!="TimeTrial")
		{
				Enemy.GetComponent<AICar_Script>().enabled=false;
				Enemy.audio.mute=true;
		}
		Player.audio.mute=true;
		Player.GetComponent<PlayerCar_Script>().enabled=false;
		Player.GetComponent<CarGUI>().enabled=false;
		// The first clip is not started here. The code only waits for its length and then queues
		// the second clip behind it.
		yield return new WaitForSeconds(animation["CamAnimation"].length);

		animation.PlayQueued("CamAnimation2");
		yield return new WaitForSeconds(animation["CamAnimation2"].length);
		GetComponent<SmoothFollow>().enabled=true;
		StartCoroutine(StartRace());
	
	}
}
