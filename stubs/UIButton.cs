// Stand-in for the UI package's button: only whether it takes clicks, which the mission map sets.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled=true;
}
