/*
 * Feeds a running timer into the material's _EnvTimer, which grows by speed each second or shrinks
 * when flipDirection is set.
 */
using System;
using UnityEngine;

[Serializable]
public class SetScrollSpeed : MonoBehaviour
{
	public bool flipDirection;
	public float speed;
	private float timer;

	public virtual void Update ()
	{
		timer+=!flipDirection?Time.deltaTime*speed:Time.deltaTime*-speed;
		renderer.material.SetFloat("_EnvTimer",timer);
	}

	public virtual void Main ()
	{
	}
}
