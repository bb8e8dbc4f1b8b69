using System;
using UnityEngine;

/// <summary>
/// On the main camera: the menus' sounds, and hiding the back button.
/// </summary>
[Serializable]
public class MenuCamera : MonoBehaviour
{
	public AudioClip ClickSound;
	public AudioClip BuySound;
	public GameObject Back;

	public virtual void Click ()
	{
		audio.PlayOneShot(ClickSound);
	}

	public virtual void Buy ()
	{
		audio.PlayOneShot(BuySound);
	}

	public virtual void HideBack ()
	{
		Back.animation.Play("Hide");
	}
}
