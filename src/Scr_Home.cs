/*
 * Declares the typeHome enum and a public home_int field.
 */
using UnityEngine;

public class Scr_Home : MonoBehaviour {

    public enum typeHome
    {
        none, home, travel, prison, lukky
    };
    public int home_int;
	// Use this for initialization
	void Start () {

    }
}
