using UnityEngine;

/// <summary>
/// Both callbacks are empty, so the component adds no behaviour in code.
/// </summary>
public class Scr_Reward : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
