// Stand-in for the ad service, on the objects tagged "Banner" and "Fullscreen": a shown flag, logged
// when it changes.
using UnityEngine;

public class AdMob : MonoBehaviour
{
	public bool shown;

	public void ShowBanner ()
	{
		if(!shown) Debug.Log(name+": ad shown");
		shown=true;
	}

	public void HideBanner ()
	{
		if(shown) Debug.Log(name+": ad hidden");
		shown=false;
	}
}
