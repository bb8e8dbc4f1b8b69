/*
 * Unlocks map enemies in a chain from saved results. A won enemy hands the unlock to NextEnemy
 * through StartBlink, and the first enemy of the current mission starts out available. An
 * available enemy gets an enabled button, a tagged and renamed EnemyObj, and its speed animation
 * after half a second.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class BlinkGlow : MonoBehaviour
{
	public string EnemyName;
	public GameObject NextEnemy;
	public bool isAvailable;
	public bool isBoss;
	public GameObject EnemyObj;
	public int NextMissionID = 1;
	public int MyMissionIndex;
	public bool isFirst;

	public virtual void Start ()
	{

	}

	public virtual IEnumerator StartBlink ()
	{
		isAvailable=true;
		GetComponent<UIButton>().isEnabled=true;
		yield return new WaitForSeconds(0.5f);
		GetComponent<AnimSpeed>().isAvailable=true;
		GetComponent<AnimSpeed>().StartAnim();
		EnemyObj.tag="Available";
		EnemyObj.name=EnemyName;
		StartCoroutine(CheckAvailable());
	}

	public virtual IEnumerator StopBlink ()
	{
		yield return new WaitForSeconds(0.5f);
		animation.Stop();
	}

	public virtual void OnEnable ()
	{
		GetComponent<UIButton>().isEnabled=false;
		if(!PlayerPrefs.HasKey("Mission"))
			PlayerPrefs.SetInt("Mission",0);
		StartCoroutine(CheckAvailable());
	}

	public virtual IEnumerator CheckAvailable ()
	{
		// A saved "Win" under EnemyName marks this enemy beaten. A non-boss then unlocks the next
		// enemy, whose StartBlink checks again, so wins cascade down the chain.
		if(PlayerPrefs.GetString(EnemyName)=="Win")
		{
			isAvailable=false;
			if(!isBoss)
				NextEnemy.SendMessage("StartBlink");
			StartCoroutine(StopBlink());
			GetComponent<UIButton>().isEnabled=true;
		}else if(isFirst && PlayerPrefs.GetInt("Mission")==MyMissionIndex){
			GetComponent<UIButton>().isEnabled=true;
			isAvailable=true;
			EnemyObj.tag="Available";
			EnemyObj.name=EnemyName;
		}

		// Beating the boss moves the saved mission on to NextMissionID.
		if(isBoss && PlayerPrefs.GetString(EnemyName)=="Win")
		{
			PlayerPrefs.SetInt("Mission",NextMissionID);
			StartCoroutine(StopBlink());
		}

		if(isAvailable)
		{
			GetComponent<UIButton>().isEnabled=true;
			GetComponent<BoxCollider>().enabled=true;
			yield return new WaitForSeconds(0.5f);
			GetComponent<AnimSpeed>().isAvailable=true;
			GetComponent<AnimSpeed>().StartAnim();
		}
	}

	public virtual void Main ()
	{
	}
}
