/*
 * Enables one car from Cars on wake, indexed by the static PlayerIndex or, for AI, by EnemyIndex;
 * AI cars stay hidden in TimeTrial games.
 */
using System;
using UnityEngine;

[Serializable]
public class CarActivator : MonoBehaviour
{
	public GameObject[] Cars;
	[NonSerialized]
	public static int PlayerIndex;
	[NonSerialized]
	public static int EnemyIndex;
	public bool isAI;

	public virtual void Awake ()
	{
		if(isAI)
		{
			if(GameManager.GameType!="TimeTrial")
				Cars[EnemyIndex].SetActive(true);
		}else{
			Cars[PlayerIndex].SetActive(true);
		}
	}

	public virtual void Update ()
	{
	}

	public virtual void Main ()
	{
	}
}
