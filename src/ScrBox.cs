/*
 * Destructible box that counts hits from Amm objects that have a player_ref, taking 10 off hpmax
 * for each one. When hpmax drops below zero, the box hides its sprite and collider and credits the
 * shooter with 30 box. It also schedules OnOpenObj to show it again after a random delay. An
 * object tagged x collects the box instead, and an Amm with no player_ref is destroyed without
 * harming the box.
 */
using UnityEngine;

public class ScrBox : MonoBehaviour
{
    public float hp = 100;
    public float hpmax;
    public GameObject effBombHome;
    private void Start()
    {
        // hpmax works as the remaining-hit counter, and hp holds the full value used to refill it.
        hpmax = hp;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {

        if (collision.transform.tag == "Amm" && collision.transform.GetComponent<ScrAmm>().player_ref != null)
        {
            collision.transform.GetComponent<ScrAmm>().Effect();

            // With the default hp of 100 the counter goes 90, 80 … 0 and then -10, so the eleventh
            // hit breaks the box.
            hpmax -=10;
            if (hpmax < 0)
            {
                GetComponentInChildren<SpriteRenderer>().enabled = false;
                GetComponent<BoxCollider2D>().enabled = false;
                // The guard stops another reopen from being scheduled while one is already
                // pending.
                if (!IsInvoking("OnOpenObj"))
                    Invoke("OnOpenObj", Random.RandomRange(5f,15f));

                if (collision.transform.GetComponent<ScrAmm>().player_ref != null)
                {
                    // An owner with Player_Control gets 2 score, and any other owner is treated as
                    // AI_Control and gets 10.
                    if (collision.transform.GetComponent<ScrAmm>().player_ref.GetComponent<Player_Control>() != null)
                    {
                        collision.transform.GetComponent<ScrAmm>().player_ref.GetComponent<Player_Control>().player_box += 30;
                        collision.transform.GetComponent<ScrAmm>().player_ref.GetComponent<Player_Control>().player_score += 2;
                    }
                    else
                    {
                        collision.transform.GetComponent<ScrAmm>().player_ref.GetComponent<AI_Control>().player_box += 30;
                        collision.transform.GetComponent<ScrAmm>().player_ref.GetComponent<AI_Control>().player_score += 10;
                    }
                }
                if (PlayerPrefs.GetInt("effect") == 0)
                {
                    Destroy(Instantiate(effBombHome, transform.position, Quaternion.identity), 1f);

                }

                GetComponentInChildren<SpriteRenderer>().enabled = false;
                GetComponent<BoxCollider2D>().enabled = false;
                // Refilling the counter means the next cycle again needs the full number of hits.
                hpmax = hp;

            }

        }
        else if (collision.transform.tag == "x")
        {
            GetComponentInChildren<SpriteRenderer>().enabled = false;
            GetComponent<BoxCollider2D>().enabled = false;
            if (!IsInvoking("OnOpenObj"))
                Invoke("OnOpenObj", 1);
            // The collecting object is credited through addBox, and then this box object is
            // removed.
            collision.transform.GetComponent<Hero_Control>().addBox();
            Destroy(gameObject);
        }
        else if (collision.transform.tag == "Amm")
        {
            // This branch is reached only by Amm objects whose player_ref is null, because the
            // first branch takes all the others.
            collision.transform.GetComponent<ScrAmm>().Effect();
            Destroy(collision.gameObject);
        }

    }
    void OnOpenObj()
    {
        // Restores visibility and collision so the box can be hit again, and hpmax was already
        // refilled when it broke.
        GetComponentInChildren<SpriteRenderer>().enabled = true;
        GetComponent<BoxCollider2D>().enabled = true;

    }
}
