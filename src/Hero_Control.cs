/*
 * Controls one networked hero that attaches to the player or AI whose PhotonView ID is element 0
 * of its instantiation data. Start reparents it under the owner's hero transform in descending
 * hero_order and picks its layer. Update turns its gun toward the owner's angel_move and, for gun
 * heroes, fires while the owner's animator has "a_Atk" set. Bullets from other owners lower
 * hero_hp on each client that sees the hit, but only the owning client destroys the hero and sends
 * AddScore. A hero whose owner is gone is removed after ten seconds, or as soon as Update sees
 * player null.
 */
using UnityEngine;

public class Hero_Control : Photon.MonoBehaviour
{

    /// <summary>
    /// Sort key among sibling heroes: higher values are placed nearer the start of the hero list.
    /// </summary>
    public int hero_order;
    public Scr_Type.heroType hero_type;
    public float hero_hp;
    public float hero_hpmax;
    public float hero_delay;
    public GameObject objAmm;
    public Transform[] MakeGun;

    /// <summary>
    /// Index of the next muzzle in MakeGun. It wraps to 0 after the last muzzle.
    /// </summary>
    int gun_index = 0;
    /// <summary>
    /// The earliest Time.time at which the next shot may fire.
    /// </summary>
    float time;


    public GameObject player;

    /// <summary>
    /// True when the owner has no Player_Control, in which case AI_Control is read instead.
    /// </summary>
    public bool ai;

    public GameObject eff_bome;
    public GameObject effDie;
    void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        // Ten seconds after network creation, delHero checks that the owner still exists.
        Invoke("delHero", 10);

    }
    void delHero()
    {
        object[] instantiatedObjectData = photonView.instantiationData;
        // When the owner view is gone, the hero is hidden on every client, but only the owning
        // client calls PhotonNetwork.Destroy.
        if (PhotonView.Find((int)instantiatedObjectData[0]) == null)
        {
            gameObject.active = false;
            if (photonView.isMine)
            {
                PhotonNetwork.Destroy(gameObject);
            }
        }
    }
    // Use this for initialization
    void Start()
    {
        if (MakeGun.Length > 0)
        {
            // The gun pivot is the parent of the first muzzle. It stays null when there are no
            // muzzles, and Update then skips aiming.
            gun = MakeGun[0].parent;
        }
        object[] instantiatedObjectData = photonView.instantiationData;
        if (PhotonView.Find((int)instantiatedObjectData[0]) != null)
        {
            player = PhotonView.Find((int)instantiatedObjectData[0]).gameObject;

            if (player.GetComponent<Player_Control>() != null)
            {
                ai = false;
                transform.SetParent(player.GetComponent<Player_Control>().hero, false);
                transform.localPosition = Vector3.zero;
                // The hero moves to the end first, then steps in front of the first sibling with a
                // lower hero_order. Example: siblings with orders 5, 3, 1 and this hero with 4
                // give index 1, so the order becomes 5, 4, 3, 1. Comparing with itself at the end
                // never matches.
                transform.SetAsLastSibling();
                for (int i = 0; i < player.GetComponent<Player_Control>().hero.childCount; i++)
                {
                    if (hero_order > player.GetComponent<Player_Control>().hero.GetChild(i).GetComponent<Hero_Control>().hero_order)
                    {
                        transform.SetSiblingIndex(i);
                        break;
                    }
                }
            }
            else
            {
                ai = true;
                transform.SetParent(player.GetComponent<AI_Control>().hero, false);
                transform.localPosition = Vector3.zero;
                transform.SetAsLastSibling();
                for (int i = 0; i < player.GetComponent<AI_Control>().hero.childCount; i++)
                {
                    if (hero_order > player.GetComponent<AI_Control>().hero.GetChild(i).GetComponent<Hero_Control>().hero_order)
                    {
                        transform.SetSiblingIndex(i);
                        break;
                    }
                }
            }


        }

        // Only the local player's own heroes use "HeroMe". Other players' heroes and all AI heroes
        // use "Hero".
        if (!ai)
        {
            if (photonView.isMine)
            {
                gameObject.layer = LayerMask.NameToLayer("HeroMe");
            }
            else
            {
                gameObject.layer = LayerMask.NameToLayer("Hero");
            }
        }
        else
        {
            gameObject.layer = LayerMask.NameToLayer("Hero");
        }

        gun_index = 0;
        // Firing is allowed from the first frame after start, because time equals the start time.
        time = Time.time;
    }

    /// <summary>
    /// Each call adds one to the owner's score. The box count rises by 10 for a player owner and by
    /// 30 for an AI owner.
    /// </summary>
    public void addBox()
    {
        if (!ai)
        {
            player.GetComponent<Player_Control>().player_box += 10;
            player.GetComponent<Player_Control>().player_score++;
        }
        else
        {
            player.GetComponent<AI_Control>().player_box += 30;
            player.GetComponent<AI_Control>().player_score++;
        }
    }

    public Transform gun;
    void Update()
    {

        if (!ai)
        {
            if (gun != null && player != null)
            {
                // Lerp with factor 7 * deltaTime eases the gun toward the owner's angle instead of
                // snapping to it.
                gun.rotation = Quaternion.Lerp(gun.rotation, Quaternion.Euler(new Vector3(0, 0, player.GetComponent<Player_Control>().angel_move)), 7 * Time.deltaTime);
            }
            if (hero_type == Scr_Type.heroType.gun && player != null)
            {
                if (player.GetComponent<Player_Control>().anim.GetBool("a_Atk") && Time.time > time)
                {
                    // The cooldown is hero_delay plus 0.1 to 0.5 seconds. With hero_delay 1, the
                    // next shot comes 1.1 to 1.5 seconds later.
                    time = Time.time + (hero_delay + Random.RandomRange(0.1f, 0.5f));
                    // Bullets are local objects, not network-instantiated. Each client fires its
                    // own copy from the owner's animator state and removes it after one second.
                    GameObject tempAm = Instantiate(objAmm, MakeGun[gun_index].position, gun.rotation);
                    tempAm.GetComponent<Rigidbody2D>().velocity = tempAm.transform.right * tempAm.GetComponent<ScrAmm>().speed;
                    // player_ref lets the hit code ignore the shooter's own heroes and credit the
                    // kill.
                    tempAm.GetComponent<ScrAmm>().player_ref = player;
                    Destroy(tempAm, 1);
                    gun_index++;
                    if (gun_index == MakeGun.Length)
                    {
                        gun_index = 0;
                    }

                }
            }
        }
        else
        {
            if (gun != null && player != null)
            {
                gun.rotation = Quaternion.Lerp(gun.rotation, Quaternion.Euler(new Vector3(0, 0, player.GetComponent<AI_Control>().angel_move)), 7 * Time.deltaTime);
            }
            if (hero_type == Scr_Type.heroType.gun && player != null)
            {
                if (player.GetComponent<AI_Control>().anim.GetBool("a_Atk") && Time.time > time)
                {
                    time = Time.time + (hero_delay + Random.RandomRange(0.1f, 0.5f));
                    GameObject tempAm = Instantiate(objAmm, MakeGun[gun_index].position, gun.rotation);
                    tempAm.GetComponent<Rigidbody2D>().velocity = tempAm.transform.right * tempAm.GetComponent<ScrAmm>().speed;
                    tempAm.GetComponent<ScrAmm>().player_ref = player;
                    Destroy(tempAm, 1);
                    gun_index++;
                    if (gun_index == MakeGun.Length)
                    {
                        gun_index = 0;
                    }

                }
            }
        }



        // Runs on every client, but only the owner destroys the hero. The other clients wait for
        // the network destroy.
        if (player == null)
        {
            if (photonView.isMine)
            {
                PhotonNetwork.Destroy(gameObject);
            }
        }
    }




    void OnTriggerEnter2D(Collider2D collision)
    {
        if (!ai)
        {

            // Reacts only to bullets whose shooter still exists and is not this hero's owner.
            if (collision.transform.tag == "Amm" && collision.GetComponent<ScrAmm>().player_ref != null && player.gameObject != collision.GetComponent<ScrAmm>().player_ref)
            {
                    if (PlayerPrefs.GetInt("effect") == 0)
                    {
                        Destroy(Instantiate(eff_bome, transform.position, Random.rotation), 1);
                    }
            // Damage is applied locally on each client that sees the hit, while death is decided
            // only on the owning client.
            hero_hp -= collision.GetComponent<ScrAmm>().atk;
            collision.transform.GetComponent<ScrAmm>().Effect();
            Destroy(collision.gameObject);
            if (photonView.isMine)
            {
                if (hero_hp <= 0)
                {
                    {
                        if (PlayerPrefs.GetInt("effect") == 0)
                        {

                            Destroy(Instantiate(effDie, transform.position, Quaternion.identity), 1);
                        }
                    }
                    // Sends AddScore to the client that owns the shooter, then removes the hero
                    // for everyone.
                    collision.GetComponent<ScrAmm>().player_ref.GetComponent<PhotonView>().RPC("AddScore", collision.GetComponent<ScrAmm>().player_ref.GetComponent<PhotonView>().owner);
                    PhotonNetwork.Destroy(gameObject);
                }
            }
            }
        }
        else
        {
            if (collision.transform.tag == "Amm" && collision.GetComponent<ScrAmm>().player_ref != null && player.gameObject != collision.GetComponent<ScrAmm>().player_ref)
            {

                {
                    if (PlayerPrefs.GetInt("effect") == 0)
                    {
                        Destroy(Instantiate(eff_bome, transform.position, Random.rotation), 1);
                    }
                }
                hero_hp -= collision.GetComponent<ScrAmm>().atk;
                collision.transform.GetComponent<ScrAmm>().Effect();
                Destroy(collision.gameObject);
                if (photonView.isMine)
                {
                    if (hero_hp <= 0)
                    {
                        {
                            if (PlayerPrefs.GetInt("effect") == 0)
                            {
                                Destroy(Instantiate(effDie, transform.position, Quaternion.identity), 1);
                            }
                        }
                        collision.GetComponent<ScrAmm>().player_ref.GetComponent<PhotonView>().RPC("AddScore", collision.GetComponent<ScrAmm>().player_ref.GetComponent<PhotonView>().owner);
                        PhotonNetwork.Destroy(gameObject);
                    }
                }
                else
                {
                    // On a client that does not own this AI hero, a hit moves ownership to the
                    // shooter's owner.
                    photonView.TransferOwnership(collision.GetComponent<ScrAmm>().player_ref.GetComponent<PhotonView>().owner);
                }
            }
        }
    }
}
