/*
 * Lets the player skip the camera intro with a touch or the A key. On the first such input it
 * destroys Starter, stops the main camera's animation and runs its own countdown. That countdown
 * then enables the cars and sends StartNow. Touched limits the skip to a single use.
 */
using UnityEngine;
using System.Collections;

public class StarterSkip : MonoBehaviour {
	public int countMax;
	private int countDown;
	public float native_width =  1280;
	public float native_height=  800;
	private string LabelText=  "";
	public Rect r1;
	public GUISkin mySkin;
	public GameObject Enemy;
	public GameObject Player;
	/// <summary>
	/// This flag is never reset, so after one skip all input is ignored.
	/// </summary>
	public bool Touched;

	public void Start () {
		if (GameManager.GameType!="TimeTrial")
			Enemy = GameObject.FindWithTag("Enemy");
		Player = GameObject.FindWithTag("Player");
	}

	public void Update () {
		if (!Touched)
		{
			for (var i =  0; i < Input.touchCount; ++i) {
         		Touch touch = Input.GetTouch(i);
 				// The first touch that has not ended or been cancelled skips. Touched keeps later
 				// frames, and key A, from skipping again.
 				if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) 
				{
                 		// Destroying Starter also stops the coroutines it started, so its intro
                 		// and countdown cannot run alongside this one.
                 		Destroy(GetComponent<Starter>());
					Camera.main.animation.Stop();
					StartCoroutine(StartRace());
					Touched=true;
					break;
				}
			}
		}
		// The A key is checked only after the touch loop and tests Touched again, so one frame
		// cannot start two countdowns.
		if (!Touched && Input.GetKey(KeyCode.A))
		{
			Destroy(GetComponent<Starter>());
			Camera.main.animation.Stop();
			StartCoroutine(StartRace());
			Touched=true;
		}
	}
	
	/// <summary>
	/// Same countdown as Starter's: countMax + 1 seconds, ending with "Go!". It relies on Starter
	/// having already disabled the cars, and then enables them again.
	/// </summary>
	public IEnumerator StartRace() {
			GetComponent<SmoothFollow>().enabled=true;
		countDown = countMax;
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
		Player.GetComponent<PlayerCar_Script>().enabled=true;
		Player.GetComponent<CarGUI>().enabled=true;
		Player.SendMessage("StartNow");
	}
	
	/// <summary>
	/// The label is laid out in 1280x800 units and scaled to the current screen size.
	/// </summary>
	public void OnGUI() {
		var rx = (Screen.width/native_width);
		var ry = (Screen.height/native_height);
		GUI.matrix = Matrix4x4.TRS (new Vector3(0,0,0), Quaternion.identity, new Vector3(rx,ry,1));
		GUI.Label(r1, LabelText, mySkin.customStyles[4]);
	}
}
