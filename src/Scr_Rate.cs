/*
 * Opens the app's store page for Android or iOS; every other platform gets the Android store page.
 */
using UnityEngine;

public class Scr_Rate : MonoBehaviour {

	public void btnRate(){
		if (Application.platform == RuntimePlatform.Android) {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=YOUR_ANDROID_APP_ID");
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.OpenURL ("https://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=YOUR_IOS_APP_ID&mt=8");
		} else {
            Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_ANDROID_APP_ID");
        }
	}


}
