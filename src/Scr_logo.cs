using UnityEngine;

public class Scr_logo : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// btnLink does nothing when called, for example from a UI button.
	/// </summary>
	public void btnLink()
	{
    }
}
