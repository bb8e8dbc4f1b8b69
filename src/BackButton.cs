/*
 * Handles a back click by hiding this button, showing the exit button, playing OtherAnim on
 * OtherObj, and closing either the car list or the colour panel, depending on isColor.
 */
using System;
using UnityEngine;

[Serializable]
public class BackButton : MonoBehaviour
{
	public GameObject Cars;
	public GameObject ColorsGO;
	public bool isColor;
	public GameObject ExitButton;
	public GameObject OtherObj;
	public string OtherAnim;
	public GameObject[] CarInUse;
	public int CarToSelect;
	public GameObject[] CarSpecs;

	public virtual void OnClick ()
	{
		if(!isColor)
		{
			// The saved index picks which car and spec panel stay visible after all are hidden, so
			// it must be below both array lengths.
			CarToSelect=PlayerPrefs.GetInt("SelectedIndex");
			for(int i=0;i<CarInUse.Length;i++)
				CarInUse[i].SetActive(false);
			for(int i=0;i<CarSpecs.Length;i++)
				CarSpecs[i].SetActive(false);
			CarInUse[CarToSelect].SetActive(true);
			CarSpecs[CarToSelect].SetActive(true);
			ExitButton.animation.Play("Show");
			animation.Play("Hide");
			OtherObj.animation.Play(OtherAnim);
			Cars.SetActive(false);
		}else{
			ExitButton.animation.Play("Show");
			animation.Play("Hide");
			OtherObj.animation.Play(OtherAnim);
			ColorsGO.SetActive(false);
		}
	}

	public virtual void myCondition (bool cond)
	{
		isColor=cond;
	}

	public virtual void Main ()
	{
	}
}
