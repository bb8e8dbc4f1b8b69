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

	public virtual void Main ()
	{
	}
}
