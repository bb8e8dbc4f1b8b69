using UnityEngine;

/// <summary>
/// The rival, on the object tagged "Enemy". It drives toward the markers under "_WayPoints" in turn
/// and counts each marker passed in myWayPoint, which CarGUI compares with the player's.
/// </summary>
[System.Serializable]
public class AICar_Script : MonoBehaviour {

	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider BackLeftWheel;
	public WheelCollider BackRightWheel;

	public float EngineTorque = 600.0f;
	public float SlowTorque = 400.0f;
	public float BoostTorque = 800.0f;
	private float torque;
	public float dist = 5;
	public GameObject waypointContainer;
	private Transform[] waypoints;
	private int currentWaypoint = 0;
	public int myWayPoint = 0;

	void Start () {
		torque = EngineTorque;
		waypointContainer = GameObject.Find("_WayPoints");
		// The container comes first among its own children's transforms; only the markers count.
		waypoints = System.Array.FindAll(waypointContainer.GetComponentsInChildren<Transform>(), t => t != waypointContainer.transform);
	}

	void Update () {
		Vector3 relativeWaypointPosition = transform.InverseTransformPoint(
			new Vector3(waypoints[currentWaypoint].position.x, transform.position.y, waypoints[currentWaypoint].position.z));
		// Full lock when the marker is straight to the side, none when it is straight ahead.
		FrontLeftWheel.steerAngle = 35 * relativeWaypointPosition.x / relativeWaypointPosition.magnitude;
		FrontRightWheel.steerAngle = FrontLeftWheel.steerAngle;
		BackLeftWheel.motorTorque = torque * 100;
		BackRightWheel.motorTorque = torque * 100;

		if (relativeWaypointPosition.magnitude < dist) {
			currentWaypoint++;
			myWayPoint++;
			if (currentWaypoint >= waypoints.Length) {
				currentWaypoint = 0;
			}
		}
	}

	/// <summary>
	/// Sent by CarGUI every frame that the rival leads by more than 5 markers, so it sets the torque
	/// and never adds up.
	/// </summary>
	public void SlowDown () {
		torque = SlowTorque;
	}

	/// <summary>
	/// Sent by CarGUI every frame that the rival leads by fewer than 4 markers.
	/// </summary>
	public void BoostUp () {
		torque = BoostTorque;
	}
}
