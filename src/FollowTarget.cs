/*
 * Moves this object toward target in each LateUpdate while keeping its own z.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour {

    public static FollowTarget instance;
    public static FollowTarget In
    {
        get { return instance; }
    }

    public Transform target;
    private Vector3 velocity = Vector3.zero;
    public float smoothTime = 0.15f;

	// Use this for initialization
	void Start () {
        instance = this;
    }
	
	void LateUpdate () {
	    
        if (target == null)
        {
            return;
        }

        Vector3 point = target.position;
        point.z = transform.position.z;

        // smoothTime is a per-frame fraction: 0.15 closes 15% of the gap, so a target 10 units
        // away moves this object 1.5 units.
        transform.position = Vector3.Lerp(transform.position, point, smoothTime);
    }
}
