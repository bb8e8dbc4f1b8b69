/*
 * Plays the named animation clip at the set speed, but only once isAvailable is true.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimSpeed : MonoBehaviour
{
	public string Anim;
	public float Speed;
	public bool isAvailable;

	public virtual void StartAnim ()
	{
		if(isAvailable)
		{
			animation[Anim].speed=Speed;
			animation.Play(Anim);
		}
	}

	public virtual void Main ()
	{
	}
}
