using System;
using UnityEngine;

[Serializable]
public class CarCheckpoint : MonoBehaviour
{
	public Transform[] checkPointArray;
	[NonSerialized]
	public static int currentCheckpoint;
	[NonSerialized]
	public static int currentLap;
	[NonSerialized]
	public static Vector3 startPos;

	public virtual void Start ()
	{
		// These statics are shared by all instances and reset whenever any instance starts.
		currentCheckpoint=0;
		currentLap=0;
		startPos=transform.position;
	}

	/// <summary>
	/// Checkpoints count only in order. Crossing checkpoint 0, the start line, begins a lap: lap 1
	/// at the start, lap 2 once the others are passed, which finishes the race.
	/// </summary>
	public virtual void OnTriggerEnter (Collider other)
	{
		if(other.transform!=checkPointArray[currentCheckpoint])
			return;
		if(currentCheckpoint==0)
			currentLap++;
		currentCheckpoint=(currentCheckpoint+1)%checkPointArray.Length;
	}

	public virtual void Main ()
	{
	}
}
