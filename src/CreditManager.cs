using System;
using UnityEngine;

/// <summary>
/// Shows the saved credits, "Money", on the GUIText of its object.
/// </summary>
[Serializable]
public class CreditManager : MonoBehaviour
{
	public virtual void Start ()
	{
		UpdateCredits();
	}

	public virtual void UpdateCredits ()
	{
		guiText.text=PlayerPrefs.GetInt("Money").ToString();
	}
}
