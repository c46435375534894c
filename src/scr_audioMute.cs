/*
 * Persists a global audio mute in PlayerPrefs 'audio', where 1 means muted and 0 or a missing key
 * means audible. The setting is applied to AudioListener.volume at startup and flipped by the
 * button, with btnMute visible only while muted.
 */
using UnityEngine;

public class scr_audioMute : MonoBehaviour {

	public GameObject btnMute;

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt ("audio") == 0) {
			btnMute.active = false;
			AudioListener.volume = 1;
		} else {
			btnMute.active = true;
			AudioListener.volume = 0;
		}
	}
	
	
	public void btnMuteOn()
	{
		if (PlayerPrefs.GetInt("audio") == 0)
		{
			btnMute.active = true;
			AudioListener.volume = 0;
            PlayerPrefs.SetInt("audio", 1);
		}
		else
		{
			btnMute.active = false;
			AudioListener.volume = 1;
            PlayerPrefs.SetInt("audio", 0);
		}
	}
}
