using System;
using UnityEngine;

[Serializable]
public class QualityManager : MonoBehaviour
{
	private static string quality;

	/// <summary>
	/// The chosen quality level by name; setting it switches QualitySettings to the level of that
	/// name.
	/// </summary>
	public static string Quality
	{
		get { return quality; }
		set
		{
			quality=value;
			QualitySettings.SetQualityLevel(Array.IndexOf(QualitySettings.names,value));
		}
	}
}
