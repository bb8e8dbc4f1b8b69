/*
 * Toggles a menu option and shows its state by swapping between the checked and unchecked
 * materials. Music and FX options mute or unmute the audio on objects found by name at Start.
 * Quality options set QualityManager.Quality and message the other quality toggles through
 * SendMessage to keep the three in step. Checked and Unchecked are always flipped together, and
 * Toggle does nothing when neither is set.
 */
using UnityEngine;

public class OptionToggle : MonoBehaviour {

public bool isMusic;
public bool isFX;
public bool isHigh;
public bool isMedium;
public bool isLow;
public Material CheckedMat;
public Material UncheckedMat;
/// <summary>
/// Toggle reads Checked first, so if both flags are true it takes the unchecking path.
/// </summary>
public bool Checked;
public bool Unchecked;
public GameObject MusicManager;
public GameObject FXManager;
		public GameObject High;
		public GameObject Medium;
		public GameObject Low;

				   public void Start () {
		// Any object assigned to these two fields in the Inspector is replaced at Start. If no
		// object has the name, Find returns null.
		FXManager = GameObject.Find("GUI");
		MusicManager = GameObject.Find("AdvertisementManager");
				   }

				   public void Update () {
				
				   }
		   public void Toggle(){
				if (Checked){
					if (isMusic) {
						MusicManager.audio.mute = true;
						Unchecked = true;
						renderer.material = UncheckedMat;
						Checked = false;
					}
					if (isFX) {
						FXManager.audio.mute = true;
						Unchecked = true;
						renderer.material = UncheckedMat;
						Checked = false;
					}
					// Unchecking a quality level never leaves all three unchecked. It steps
					// Quality down one level, wrapping Low back to High, and tells that level's
					// toggle to check itself.
					if (isHigh) {
						QualityManager.Quality = "Medium";
						Unchecked = true;
						renderer.material = UncheckedMat;
						Medium.SendMessage("CheckMedium");
						Checked = false;
					}
					if (isMedium) {
						QualityManager.Quality = "Low";
						Unchecked = true;
						renderer.material = UncheckedMat;
						Low.SendMessage("CheckLow");
						Checked = false;
					}
					if (isLow) {
						QualityManager.Quality = "High";
						Unchecked = true;
						renderer.material = UncheckedMat;
						High.SendMessage("CheckHigh");
						Checked = false;
					}
				}
				else if (Unchecked){
					if (isMusic) {
						MusicManager.audio.mute = false;
						Checked = true;
						renderer.material = CheckedMat;
						Unchecked = false;
					}
					if (isFX) {
						FXManager.audio.mute = false;
						Checked = true;
						renderer.material = CheckedMat;
						Unchecked = false;
					}
					// Checking a level sends UncheckOther to the other two, so only the chosen
					// level keeps the checked material.
					if (isHigh) {
						QualityManager.Quality = "High";
						Checked = true;
						renderer.material = CheckedMat;
						Low.SendMessage("UncheckOther");
						Medium.SendMessage("UncheckOther");
						Unchecked = false;
					}
					if (isMedium) {
						QualityManager.Quality = "Medium";
						Checked = true;
						renderer.material = CheckedMat;
						Low.SendMessage("UncheckOther");
						High.SendMessage("UncheckOther");
						Unchecked = false;
					}
					if (isLow) {
						QualityManager.Quality = "Low";
						Checked = true;
						renderer.material = CheckedMat;
						Medium.SendMessage("UncheckOther");
						High.SendMessage("UncheckOther");
						Unchecked = false;
					}
				}
			}
		/// <summary>
		/// These run when another toggle calls them through SendMessage. They only set the flags
		/// and material, because the sender has already set Quality.
		/// </summary>
		public void CheckMedium(){
			Checked = true;
			renderer.material = CheckedMat;
			Unchecked = false;
		}
		public void CheckLow(){
			Checked = true;
			renderer.material = CheckedMat;
			Unchecked = false;
		}
		public void CheckHigh(){
			Checked = true;
			renderer.material = CheckedMat;
			Unchecked = false;
		}
		public void UncheckOther(){
			Checked = false;
			renderer.material = UncheckedMat;
			Unchecked = true;
		}
}
