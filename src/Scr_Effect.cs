/*
 * Persists the sound-effect mute flag in PlayerPrefs 'effect'; btnMute is shown only while the
 * flag is 1, and a missing key counts as 0.
 */
using UnityEngine;

public class Scr_Effect : MonoBehaviour {


	public GameObject btnMute;
	
	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt ("effect") == 0) {
			btnMute.active = false;
		} else {
			btnMute.active = true;
		}

	}
	
	public void btnMuteOn()
	{
		if (PlayerPrefs.GetInt("effect") == 0)
		{
			btnMute.active = true;
            PlayerPrefs.SetInt("effect", 1);
		}
		else
		{
			btnMute.active = false;
            PlayerPrefs.SetInt("effect", 0);
		}
	}
}
