/*
 * Drives one networked AI player on a 2D map. Start reads its name from instantiation data and
 * schedules repeating timers: CreHero buys hero objects with player_box, lockPlayer picks a target
 * and grows box and score, and lockMove picks a destination. The owning client moves the body in
 * Update and aims angel_move at the locked target. On every client, FixedUpdate flips sprites by
 * that angle and slides hero children into ring slots built by setCircle. OnPhotonSerializeView
 * shares hp and score, and OnTriggerEnter2D applies bullet damage, pays the shooter on death and
 * removes the AI with its heroes.
 */
using UnityEngine;
using UnityEngine.UI;
using SensorToolkit;

public class AI_Control : Photon.MonoBehaviour
{
    public float player_hp;
    public float player_hpmax;
    public float player_speed;
    public Vector3 move_tranform;
    public Transform lock_tranform;
    public float size;
    public LayerMask layer_mask;
    public int player_score;
    public int player_box;
    public int mode_ai;
    public Transform hero;
    public Animator anim;
    public Vector3[] vector3_Cicle;
    public Sensor sensor;

    private int step_random;

    /// <summary>
    /// Each row holds indices into Scr_GameData.In.hero_data; CreHero picks a random column from
    /// the row that step_random selects.
    /// </summary>
    private int[,] ranHero = new int[,] {{1, 3, 3, 4, 4, 1, 1 },
                                        {2, 1, 3, 4, 4, 5, 1},
                                        {2, 3, 3, 4, 4, 3, 1} };

    private Transform cam;
    public string player_name;
    public GameObject eff_bome;
    public Transform canvac;
    public Text txt_name;

    public float angel_move;
    private bool flipX;

    private void Start()
    {
        object[] data = photonView.instantiationData;
        player_name = data[0].ToString();

        if (PhotonNetwork.offlineMode)
        {
            InvokeRepeating("ShowHero", 1, 1);
        }

        cam = Camera.main.transform;
        // ranHero.Length counts all 21 cells, so step_random is 0 to 23 and only 0 to 2 select a
        // row; e.g. 17 makes CreHero draw from the whole hero_data list instead.
        step_random = Random.RandomRange(0, ranHero.Length + 3);

        vector3_Cicle = new Vector3[50];
        setCircle();
        InvokeRepeating("lockMove", 3, 10);
        InvokeRepeating("lockPlayer", 3, 2);
        // The interval is drawn once here, so each AI keeps its own fixed hero-buying pace between
        // 0.3 and 1 second.
        InvokeRepeating("CreHero", 1, Random.RandomRange(0.3f, 1f));

        gameObject.layer = LayerMask.NameToLayer("Player");
        
        if (photonView.isMine)
        {
            player_box = 50 + Random.RandomRange(300,1000);
            player_score = 50 + Random.RandomRange(200,1000);
        }

        txt_name.text = player_name;

    }

    void CreHero()
    {
        if (photonView.isMine)
        {
            // The cap of 24 keeps every child inside the 50 ring slots that FixedUpdate indexes.
            if (hero.childCount >= 24)
            {
            }
            else
            {

                if (step_random > ranHero.GetLength(0) - 1)
                {
                    int rn = Random.RandomRange(0, Scr_GameData.In.hero_data.Count);
                    if (player_box >= Scr_GameData.In.hero_data[rn].box)
                    {
                        // The price is paid before spawning; if player_box is short, this tick
                        // buys nothing and the next tick draws again.
                        player_box = player_box - Scr_GameData.In.hero_data[rn].box;
                            object[] instantiationData = new object[] { photonView.viewID };


                            // The hero receives this AI's view ID as instantiation data and is
                            // then parented under hero, where FixedUpdate positions it.
                            GameObject objHero = PhotonNetwork.Instantiate("Hero/" + Scr_GameData.In.hero_data[rn].objHero.name, Vector3.zero, Quaternion.identity, 0, instantiationData);

                            objHero.transform.SetParent(hero, false);

                    }
                }
                else
                {
                    int rn = ranHero[step_random, Random.RandomRange(0, ranHero.GetLength(1))];

                    if (player_box >= Scr_GameData.In.hero_data[rn].box)
                    {
                        player_box = player_box - Scr_GameData.In.hero_data[rn].box;
                        object[] instantiationData = new object[] { photonView.viewID };


                        GameObject objHero = PhotonNetwork.Instantiate("Hero/" + Scr_GameData.In.hero_data[rn].objHero.name, Vector3.zero, Quaternion.identity, 0, instantiationData);

                        objHero.transform.SetParent(hero, false);


                    }
                }
            }
        }
    }

    void lockPlayer()
    {
        // These run on every client every 2 seconds, before the ownership check; on remote copies
        // OnPhotonSerializeView overwrites player_score, but player_box is not synced.
        player_box++;
        player_score++;
        if (photonView.isMine)
        {
            // Pulse refreshes the sensor's detections before the query; when no Player is
            // detected, lock_tranform keeps its previous target.
            sensor.Pulse();
            // Locks the nearest "Player", not a nearer box or hero.
            if (sensor.GetNearestByTag("Player") != null)
            {
                lock_tranform = sensor.GetNearestByTag("Player").transform;
            }
            else
            {
            }
        }
    }

    void lockMove()
    {
        if (photonView.isMine)
        {
            if (mode_ai == 0)
            {
                // Mode 0 wanders: integer Random.Range excludes the max, so x and y fall in -100
                // to 99.
                move_tranform = new Vector3(Random.Range(-100, 100), Random.Range(-100, 100), 0);
            }
            else
            {
                GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
                // Players 10000 or more units away are never chosen; the loop keeps the closest
                // other Player and aims within -5 to 4 units of it.
                float nearest = 10000;
                for (int i = 0; i < players.Length; i++)
                {
                    if (gameObject != players[i] &&
                        Vector2.Distance(transform.position, players[i].transform.position) < nearest)
                    {
                        nearest = Vector2.Distance(transform.position, players[i].transform.position);
                        move_tranform = players[i].transform.position + new Vector3(Random.Range(-5, 5),
                            Random.Range(-5, 5), 0);
                    }
                }
            }

            // The mode for the next call, 10 seconds later, is re-rolled as 0 or 1.
            mode_ai = Random.RandomRange(0, 2);
        }

    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Reads must follow the write order: hp as a float, then score as an int.
        if (stream.isWriting)
        {
            // We own this player: send the others our data
            stream.SendNext(player_hp);
            stream.SendNext(player_score);
        }
        else
        {
            // Network player, receive data
            this.player_hp = (float)stream.ReceiveNext();
            this.player_score = (int)stream.ReceiveNext();
        }
    }

    void LateUpdate()
    {
        // Resets world rotation after all Update calls, so the name canvas and hero ring stay
        // unrotated whatever the body's rotation.
        canvac.rotation = Quaternion.identity;
        hero.rotation = Quaternion.Euler(0, 0, 0);
    }

    void ShowHero()
    {
        // Scheduled only in offline mode: the hero group is hidden once the camera is more than 60
        // units away.
        if (Vector2.Distance(transform.position, cam.position) > 60)
        {
            hero.gameObject.active = false;
        }
        else
        {
            hero.gameObject.active = true;
        }
    }

    private void FixedUpdate()
    {
        // Atan2 gives -180 to 180, and the absolute remainder maps left-facing angles into 90 to
        // 270; e.g. -120 gives 120, so the sprites flip, while 45 or -45 leave them unflipped.
        if (Mathf.Abs(angel_move % 360) < 90 || Mathf.Abs(angel_move % 360) > 270)
        {
            flipX = false;
        }
        else
        {
            flipX = true;
        }
        GetComponentInChildren<SpriteRenderer>().flipX = flipX;


        for (int i = 0; i < hero.childCount; i++)
        {
            // Child i eases toward ring slot i at 10 units per second.
            hero.GetChild(i).localPosition = Vector3.MoveTowards(hero.GetChild(i).localPosition, new Vector3(vector3_Cicle[i].x, vector3_Cicle[i].y, 0), 10 * Time.deltaTime);
            hero.GetChild(i).GetComponentInChildren<SpriteRenderer>().flipX = flipX;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!photonView.isMine)
        {
            return;
        }

        // Only the owner moves; move_tranform is set by lockMove every 10 seconds.
        transform.position = Vector3.MoveTowards(transform.position, move_tranform, player_speed * Time.deltaTime);

        if (lock_tranform != null)
        {
            Vector3 difference = lock_tranform.position - transform.position;
            // The degree angle toward the target drives the sprite flip in FixedUpdate; e.g. a
            // target straight above gives 90.
            angel_move = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;

            anim.SetBool("a_Atk", true);
        }
        else
        {
            anim.SetBool("a_Atk", false);
        }
    }

    float XLookRotation2D(Vector3 targetTransform, Vector3 targetHero)
    {
        // Returns the degree angle of the vector from targetHero to targetTransform, the same
        // formula Update uses.
        Vector3 difference = targetTransform - targetHero;
        return Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
    }

    void setCircle()
    {
        // Builds rings around the centre: ring n has 4n slots at radius 1 + 3n, and even rings are
        // offset by 45 degrees. Sin for x and cos for y put angle 0 straight up, so the first slot
        // is (0, 4). Rings 1 to 4 hold 40 slots, and the last 10 begin ring 5 at radius 16.
        float ang = 0;
        int round = 1;
        int no = 0;

        for (int i = 0; i < vector3_Cicle.Length; i++)
        {
            // After 4 × round slots the ring is full, so the count and angle restart for the next,
            // larger ring.
            if (no % (round * 4) == 0 && no != 0)
            {
                no = 0;
                ang = 0;
                round++;
                if (round % 2 == 0)
                {
                    ang += 45;
                }
            }

            float x = Mathf.Sin(Mathf.Deg2Rad * ang) * (1 + round * 3);
            float y = Mathf.Cos(Mathf.Deg2Rad * ang) * (1 + round * 3);

            vector3_Cicle[i] = new Vector3(x, y, 0);
            ang += 360f / (4 * round);
            no++;
        }
    }

    [PunRPC]
    void AddScore()
    {
        // The kill reward, run on the client that owns the shooter.
        player_box += 50;
        player_score += 50; 
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Bullets whose player_ref is this AI are ignored.
        if (collision.transform.tag == "Amm" && gameObject != collision.GetComponent<ScrAmm>().player_ref)
        {

            // The effect, damage and bullet removal run on every client that sees the hit; only
            // the owner decides death below.
            Destroy(Instantiate(eff_bome, transform.position, Random.rotation), 1);
            player_hp -= collision.GetComponent<ScrAmm>().atk;
            Destroy(collision.gameObject);
            if (photonView.isMine)
            {
                if (player_hp <= 0)
                {
                    // The shooter's owner gets the kill reward of 50 boxes and 50 score through
                    // AddScore, while it is still there.
                    if (collision.GetComponent<ScrAmm>().player_ref != null)
                        collision.GetComponent<ScrAmm>().player_ref.GetComponent<PhotonView>().RPC("AddScore", 
                            collision.GetComponent<ScrAmm>().player_ref.GetComponent<PhotonView>().owner);
                    // The owner removes every hero and then itself across the network.
                    for (int i = 0; i < hero.childCount; i++)
                    {
                        PhotonNetwork.Destroy(hero.GetChild(i).gameObject);
                    }

                    PhotonNetwork.Destroy(gameObject);

                }
            }
            else
            {
                // A client that doesn't own this AI hands it to the owner of the shooter's object.
                if (collision.GetComponent<ScrAmm>().player_ref != null)
                    photonView.TransferOwnership(collision.GetComponent<ScrAmm>().player_ref.GetComponent<PhotonView>().owner);
            }
        }

    }
}
