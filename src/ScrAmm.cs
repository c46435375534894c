/*
 * Projectile-like object that may show a short spawn effect, reparents itself under the object
 * tagged AmmMap, and loses hp when touched by another Amm with a different player_ref; it is
 * destroyed once hp drops below zero or when it touches a Box.
 */
using UnityEngine;

public class ScrAmm : MonoBehaviour
{
    public GameObject player_ref;
    public float hp;
    public float atk;
    public float speed;
    public Transform tanfom;
    public GameObject effBome, effGun;

    private void Start()
    {
        // Effects play only while the stored effect setting is 0, which is also what GetInt
        // returns when the key was never saved.
        if (PlayerPrefs.GetInt("effect") == 0)
        {
            Destroy(Instantiate(effGun, transform.position, Quaternion.identity), 0.5f);
        }
        // Passing false keeps the current local position, rotation and scale values, so they are
        // read relative to AmmMap afterwards.
        transform.SetParent(GameObject.FindGameObjectWithTag("AmmMap").transform, false);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {

        if (collision.transform.tag == "Amm")
        {
            if (this.player_ref.gameObject != collision.GetComponent<ScrAmm>().player_ref)
            {
                hp -= collision.transform.GetComponent<ScrAmm>().atk;
                // Strict comparison: 10 hp hit by atk 10 leaves exactly 0 and the object survives.
                if (hp < 0)
                {
                    Effect();
                    Destroy(gameObject);
                }

            }


        }
        if (collision.transform.tag == "Box")
        {
            Destroy(gameObject);
        }

    }
    public void Effect()
    {
        if (PlayerPrefs.GetInt("effect") == 0)
        {
            Destroy(Instantiate(effBome, transform.position, Random.rotation), 1f);
        }
    }
}
