/*
 * Spins the object by speed degrees per second, starting from a random fraction of one second's
 * turn.
 */
using System;
using UnityEngine;

[Serializable]
public class Rotate : MonoBehaviour
{
	public Vector3 speed;

	public virtual void Start ()
	{
		transform.Rotate(speed*UnityEngine.Random.Range(0,1.0f));
	}

	public virtual void Update ()
	{
		transform.Rotate(speed*Time.deltaTime);
	}

	public virtual void Main ()
	{
	}
}
