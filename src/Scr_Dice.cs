/*
 * Simulates a physical die that saves its starting pose and marks itself stopped 5 seconds after
 * Start. Shack throws it, and set_Begin puts it back at the saved pose. Update re-reads the upward
 * face into point every frame.
 */
using UnityEngine;

public class Scr_Dice : MonoBehaviour {

    public Rigidbody rb;
    Vector3 start_position;
    Quaternion start_rotation;
    public int point;
    public bool stop_dice;
    // Use this for initialization
    void Start () {
        rb = GetComponent<Rigidbody>();
        start_position = transform.position;
        start_rotation = transform.rotation;
        stop_dice = false;
        Invoke("stop_set", 5f);
	}

    /// <summary>
    /// Checks the local forward, right and up axes in that order against world up with a 0.59
    /// threshold. Forward gives 1 or 3, right gives 5 or 2, and up gives 4 or 6. For example, right
    /// pointing up gives a dot of 1 and returns 5. Returns 0 when no axis is close enough, as when
    /// the die is balanced on an edge.
    /// </summary>
    public int CalcSideUp()
    {
        float dotForward = Vector3.Dot(transform.forward, Vector3.up);
        if (dotForward > 0.59f)
        {
            return 1;
        }
        else if (dotForward < -0.59f)
        {
            return 3;
        }

        float dotRight = Vector3.Dot(transform.right, Vector3.up);
        if (dotRight > 0.59f)
        {
            return 5;
        }
        else if (dotRight < -0.59f)
        {
            return 2;
        }

        float dotUp = Vector3.Dot(transform.up, Vector3.up);
        if (dotUp > 0.59f)
        {
            return 4;
        }
        else if (dotUp < -0.59f)
        {
            return 6;
        }

        return 0;
    }

    public void set_Begin()
    {
        // Restores only the pose; the rigidbody's velocity is left as it is.
        transform.position = start_position;
        transform.rotation = start_rotation;
    }

    public void Shack()
    {
        // Throws the die 100 units up with a random sideways speed from -180 to 179, then spins it
        // around x and then y.
        rb.velocity = (Vector3.up * 100 + Vector3.right * Random.RandomRange(-180, 180));
        rb.rotation = Quaternion.Euler(Vector3.right * Random.RandomRange(-360, 360));
        rb.rotation *= Quaternion.Euler(Vector3.up * Random.RandomRange(-360, 360));
    }
	// Update is called once per frame
	void Update () {
        point = CalcSideUp();
    }
    public void stop_set() { stop_dice = true; }
}
