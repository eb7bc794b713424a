/*
 * Links one quality-settings toggle to one of six quality levels, from Fastest (0) to Fantastic
 * (5). Update turns the toggle on when the current level matches, and SetLevel applies that
 * toggle's level.
 */
using UnityEngine;

public class GLevel : MonoBehaviour {
	public bool Fastest;
	public bool Fast;
	public bool Simple;
	public bool Good;
	public bool Beautiful;
	public bool Fantastic;
	
	void Update () {
		// Flags are checked in this order and only the first true one counts, so a toggle with
		// several flags set behaves as the earliest one.
		if (Fastest) {
			// This only ever sets isOn to true; nothing here turns the toggle off.
			if (QualitySettings.GetQualityLevel() == 0){GetComponent<UnityEngine.UI.Toggle>().isOn=true;}
		} else
		if (Fast) {
			if (QualitySettings.GetQualityLevel() == 1){GetComponent<UnityEngine.UI.Toggle>().isOn=true;}
		} else
		if (Simple) {
			if (QualitySettings.GetQualityLevel() == 2){GetComponent<UnityEngine.UI.Toggle>().isOn=true;}
		} else
		if (Good) {
			if (QualitySettings.GetQualityLevel() == 3){GetComponent<UnityEngine.UI.Toggle>().isOn=true;}
		} else
		if (Beautiful) {
			if (QualitySettings.GetQualityLevel() == 4){GetComponent<UnityEngine.UI.Toggle>().isOn=true;}
		} else
		if (Fantastic) {
			if (QualitySettings.GetQualityLevel() == 5){GetComponent<UnityEngine.UI.Toggle>().isOn=true;}
		}
	}
	
	public void SetLevel(){
		// Uses the same flag-to-level mapping and the same precedence as Update.
		if (Fastest) {QualitySettings.SetQualityLevel(0);} else
		if (Fast) {QualitySettings.SetQualityLevel(1);} else
		if (Simple) {QualitySettings.SetQualityLevel(2);} else
		if (Good) {QualitySettings.SetQualityLevel(3);} else
		if (Beautiful) {QualitySettings.SetQualityLevel(4);} else
		if (Fantastic) {QualitySettings.SetQualityLevel(5);}
	}
}
