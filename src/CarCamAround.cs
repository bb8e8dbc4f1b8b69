/*
 * Orbits the camera around target at a fixed distance, sweeping 30 degrees per second from -45
 * degrees, easing height toward 1.25 and aiming at the target's ground point.
 */
using System;
using UnityEngine;

[Serializable]
public class CarCamAround : MonoBehaviour
{
	public Transform target;
	private float distance=5.0f;
	private float heightDamping=2.0f;
	private float rotationDamping=3.0f;
	private Vector3 lastPos=Vector3.zero;
	private Vector3 currentVelocity=Vector3.zero;
	private float wantedRotationAngle;
	public float rot;

	public virtual void LateUpdate ()
	{
		if(!target)
			return;
		var movement=(target.position-lastPos)/Time.deltaTime;
		movement.y=0;
		lastPos=target.position;
		rot+=Time.deltaTime;
		wantedRotationAngle=-45-rot*30;
		var wantedHeight=1.25f;
		var currentRotationAngle=transform.eulerAngles.y;
		var currentHeight=transform.position.y;

		currentRotationAngle=wantedRotationAngle;
		currentHeight=Mathf.Lerp(currentHeight,wantedHeight,heightDamping*Time.deltaTime);
		var currentRotation=Quaternion.Euler(0,currentRotationAngle,0);
		var newPos=target.position;
		newPos-=currentRotation*Vector3.forward*distance;
		newPos.y=currentHeight;
		// Lerping by deltaTime*10 makes the camera trail the orbit point; at 60 fps it closes
		// about a sixth of the gap each frame.
		transform.position=Vector3.Lerp(transform.position,newPos,Time.deltaTime*10);
		var camTarget=target.position;
		camTarget.y=0;
		transform.LookAt(camTarget);
	}

	public virtual void Main ()
	{
	}
}
