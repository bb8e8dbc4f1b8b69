/*
 * Reveals myText on this object's GUIText one character at a time. It waits letterPause seconds
 * between characters and plays sound with each one when a clip is set.
 */
using UnityEngine;
using System.Collections;

public class TypeWritter : MonoBehaviour {
	public float letterPause;
	public AudioClip sound;
	public string myText;

	public TypeWritter(){
		letterPause = 0.2f;
	}

	public void Start () {
		StartCoroutine (TypeText());
	}

	public IEnumerator TypeText(){
		var num = 0;
		var compText = myText.ToCharArray ();
		while (num < compText.Length) {
			// Characters are added to whatever text is already shown, because the text is not
			// cleared first.
			guiText.text += compText[num];
			if (sound)
				audio.PlayOneShot(sound);
			yield return new WaitForSeconds (letterPause);
			++num;
		}
	}
}
