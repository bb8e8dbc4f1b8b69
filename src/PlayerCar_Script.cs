/*
 * Drives a four-wheel car by applying motor torque to the rear wheel colliders and steering to the
 * front ones, using keyboard axes on desktop and tilt plus two on-screen touch textures on
 * Android. Each frame Update advances a looping waypoint index, derives engine RPM from the rear
 * wheels' average rpm and the gear and differential ratios, lets ShiftGears change gear, and sets
 * audio pitch from that RPM. Start builds the waypoint list from the children of a scene object.
 * The waypoint behind the current one is where a GUI button puts the car back, with a two-second
 * coroutine blocking repeat presses.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerCar_Script : MonoBehaviour {

	/// <summary>
	/// OnGUI lays out controls in a 1280x800 coordinate space and scales it to the real screen.
	/// </summary>
	private float native_width = 1280;

  	private float native_height = 800;
 
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider BackLeftWheel;
	public WheelCollider BackRightWheel;

	/// <summary>
	/// CurrentGear indexes this array every frame, so it needs at least one entry.
	/// </summary>
	public float[] GearRatio;
	public float DifferentialRatio = 3.21f;
	public int CurrentGear = 0;

	[System.NonSerialized] 
	public static int myGear;

	public GUITexture myback;
	public GUITexture myfarword;
	public float mototrInput = 0.0f;

	public float EngineTorque = 600.0f;
	public float MaxEngineRPM = 7000.0f;
	public float MinEngineRPM = 1000.0f;
	public float EngineRPM = 0.0f;
	public float dist = 5;
	public GameObject waypointContainer;
	private Transform[] waypoints;
	private int currentWaypoint = 0;

	public float COMX;
	public float COMY = -0.2f;
	public float COMZ = 0.5f;

	public Transform wayPoint;
	public int myWayPoint = 0;

	/// <summary>
	/// Placed in native coordinates at the bottom-left corner, so 668 + 128 = 796 fits inside the
	/// 800-unit height.
	/// </summary>
	Rect ResetR = new Rect(0,668,128,128);

	public GUIStyle ResetStyle;

	bool reset = true;


	void Awake(){
		// The touch handling in Update hit-tests against these two scene objects, found by name.
		myback = GameObject.Find ("Down").guiTexture;
		myfarword = GameObject.Find ("Up").guiTexture;
	}

	// Use this for initialization
	void Start () {
		waypointContainer = GameObject.Find("_WayPoints");
		GetWaypoints();

		myGear = 0;
		Vector3 centerOfMass = rigidbody.centerOfMass;
		centerOfMass.x = COMX;
		centerOfMass.y = COMY;
		centerOfMass.z = COMZ;
		rigidbody.centerOfMass = centerOfMass;
	}
	
	void FixedUpdate () {
		// Mirrors the gear into the static field each physics step and reapplies the centre of
		// mass, so COMX/COMY/COMZ edits take effect while running.
		myGear = CurrentGear;
		Vector3 centerOfMass = rigidbody.centerOfMass;
		centerOfMass.x = COMX;
		centerOfMass.y = COMY;
		centerOfMass.z = COMZ;
		rigidbody.centerOfMass = centerOfMass;
	}
	void Update () {
		NavigateTowardsWaypoint();
		if (FrontLeftWheel.isGrounded || FrontRightWheel.isGrounded || BackLeftWheel.isGrounded || BackRightWheel.isGrounded) {
			// Drag grows with speed while any wheel touches ground; for example, 25 m/s gives drag
			// 0.1. In the air it keeps its last value.
			rigidbody.drag = rigidbody.velocity.magnitude/250;
		
		}
		// Example: rear rpm values 300 and 320 average 310, and 310 × 2.5 gear × 3.21 ≈ 2488 RPM.
		// Abs keeps reversing positive.
		EngineRPM = Mathf.Abs((BackLeftWheel.rpm+BackRightWheel.rpm)/2 * GearRatio[CurrentGear] * DifferentialRatio);
		ShiftGears();
		// For example, 7000 RPM gives pitch 1.0, and the branch below caps it at 1.5.
		audio.pitch = Mathf.Abs(EngineRPM / MaxEngineRPM);
		if(audio.pitch <= 1.5f){

		}else{
			audio.pitch = 1.5f;
		}

		if(Application.platform == RuntimePlatform.Android){
			// On Android torque comes from the touch-driven mototrInput and is applied even in the
			// air. On desktop the Vertical axis is applied only while grounded, otherwise earlier
			// torque stays.
			BackLeftWheel.motorTorque = 		(EngineTorque * GearRatio[CurrentGear] * DifferentialRatio * mototrInput * 100);	
			BackRightWheel.motorTorque = 	(EngineTorque * GearRatio[CurrentGear] * DifferentialRatio * mototrInput * 100);	
		}else{
			if (FrontLeftWheel.isGrounded || FrontRightWheel.isGrounded || BackLeftWheel.isGrounded || BackRightWheel.isGrounded) {
				BackLeftWheel.motorTorque = 		(EngineTorque * GearRatio[CurrentGear] * DifferentialRatio * Input.GetAxis("Vertical")*100);	
				BackRightWheel.motorTorque = 	(EngineTorque * GearRatio[CurrentGear] * DifferentialRatio * Input.GetAxis("Vertical")*100);	
			}
		}

		if(Application.platform == RuntimePlatform.Android){
			FrontLeftWheel.steerAngle = 40 * Input.acceleration.x;
			FrontRightWheel.steerAngle = 40 * Input.acceleration.x;
		}else{
			FrontLeftWheel.steerAngle = 35 * Input.GetAxis("Horizontal");
			FrontRightWheel.steerAngle = 35 * Input.GetAxis("Horizontal");
		}

		foreach (var touch in Input.touches){
			// A stationary touch on the forward texture drives forward. Any ended touch zeroes the
			// input. Reverse below needs both rear wheels grounded.
			if(touch.phase == TouchPhase.Stationary && myfarword.HitTest(touch.position)){
				if (FrontLeftWheel.isGrounded || FrontRightWheel.isGrounded || BackLeftWheel.isGrounded || BackRightWheel.isGrounded) {
				mototrInput = 1;
				}
			}else if(touch.phase == TouchPhase.Ended && myfarword != null){
				mototrInput = 0;
			}

			if(touch.phase == TouchPhase.Stationary && myback.HitTest(touch.position)){
				if (BackLeftWheel.isGrounded && BackRightWheel.isGrounded) {
					mototrInput = -1;
				}
			}else if(touch.phase == TouchPhase.Ended && myback != null){
				mototrInput = 0;
			}
		}
	}

	public void ShiftGears() {
		int AppropriateGear;
		// At or above max RPM, the scan goes from gear 0 upward and takes the first gear whose RPM
		// at current wheel speed is below max. At or below min, it scans from the top gear down
		// for the first above min. If none fits, the gear is unchanged.
		if (EngineRPM >= MaxEngineRPM) {
			
			AppropriateGear = CurrentGear;
			
			for (int  i=0 ; i <GearRatio.Length ; i ++) {
				if (Mathf.Abs((BackLeftWheel.rpm+BackRightWheel.rpm)/2 * GearRatio[i] * DifferentialRatio) < MaxEngineRPM) {
					AppropriateGear = i;
					break;
				}
			}
			
			CurrentGear = AppropriateGear;
		}
		
		if (EngineRPM <= MinEngineRPM) {
			AppropriateGear = CurrentGear;
			
			for (int j=GearRatio.Length-1 ; j >= 0 ; j --) {
				if (Mathf.Abs((BackLeftWheel.rpm+BackRightWheel.rpm)/2 * GearRatio[j] * DifferentialRatio) > MinEngineRPM) {
					AppropriateGear = j;
					break;
				}
			}
			
			CurrentGear = AppropriateGear;
		}
	}

	public void GetWaypoints () {
		// GetComponentsInChildren also returns the container itself and nested descendants. The
		// loop skips the container and puts the rest into an array one slot shorter.
		Transform[] potentialWaypoints = waypointContainer.GetComponentsInChildren<Transform>(); 
		waypoints = new Transform[potentialWaypoints.Length - 1]; 

		int num = 0;
		foreach (Transform potentialWaypoint in potentialWaypoints){
			if (potentialWaypoint != waypointContainer.transform ) {
				waypoints[num] = potentialWaypoint;
				num++;
			}
		}
	}

	public void NavigateTowardsWaypoint () {
		// Uses the waypoint at the car's own height, so only horizontal distance counts against
		// dist.
		Vector3 relativeWaypointPosition = transform.InverseTransformPoint( 
			new Vector3(
				waypoints[currentWaypoint].position.x, 
				transform.position.y, 
				waypoints[currentWaypoint].position.z 
				) 
			);
		
		// Keeps the previously passed waypoint as the reset target.
		if(currentWaypoint > 0)
			wayPoint = waypoints[currentWaypoint-1];
		else
			wayPoint = waypoints[currentWaypoint];
		if (relativeWaypointPosition.magnitude < dist) {
			// myWayPoint keeps counting past the wrap that sends currentWaypoint back to 0.
			currentWaypoint++;
			myWayPoint++;
			if (currentWaypoint >= waypoints.Length) {
				currentWaypoint = 0;
			}
		}
	}

	void OnGUI(){
		// For example, a 1920x1200 screen gives 1.5 on both axes.
		float rx = Screen.width / native_width;
		float ry = Screen.height / native_height;
		GUI.matrix = Matrix4x4.TRS (new Vector3(0, 0, 0), Quaternion.identity, new Vector3 (rx, ry, 1)); 


		// Clicks are ignored while reset is false, then the car is moved to the last passed
		// waypoint's position and rotation.
		if(GUI.Button(ResetR,"",ResetStyle) && reset){
			transform.position = wayPoint.position;
			transform.rotation = wayPoint.rotation;
			reset = false;
			StartCoroutine(Reset());
		}
	}

	IEnumerator Reset(){
		yield return new WaitForSeconds(2.0f);
		reset = true;
	}
}
