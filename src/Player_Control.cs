/*
 * Drives one networked player avatar. The owning client reads keyboard, mouse or on-screen
 * joystick input to move, aim and trigger the attack animation. Every client lays the hero
 * children out in rings, flips their sprites toward the aim angle and hides them when far from the
 * camera. Hits from 'Amm' objects lower hp on every client, but only the owner resolves death: it
 * rewards the shooter through the AddScore RPC and destroys its network objects. Start may also
 * make the owner master client, which then schedules removal of room players that have no matching
 * avatar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class Player_Control : Photon.MonoBehaviour
{
    public string player_name;
    public int player_score;
    public int player_box;
    public float player_speed;
    public float player_hp;
    public float player_hpmax;
    public Transform hero;
    /// <summary>
    /// Ring slots filled by setCircle. FixedUpdate indexes this array by child index, so hero can
    /// hold at most 50 children.
    /// </summary>
    public Vector3[] vector3_Cicle;
    public Animator anim;
    Transform cam;
    public bool Control_PC;
    public GameObject eff_bome;
    public Transform canvac;
    public Text txt_name;
    public float angel_move;

    bool flipX;

    /// <summary>
    /// Waits 20 seconds, then, if this client is still master, closes the player's connection
    /// unless a Player-tagged object's Player_Control has a player_name equal to the player's
    /// NickName.
    /// </summary>
    IEnumerator KickPlayer(PhotonPlayer player)
    {
        yield return new WaitForSeconds(20);//20วิ

        if (player != null && PhotonNetwork.isMasterClient)
        {
            GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

            bool found = false;
            for (int i = 0; i < players.Length; i++)
            {
                if (players[i].GetComponent<Player_Control>() != null)
                {
                    if (players[i].GetComponent<Player_Control>().player_name == player.NickName)
                    {
                        found = true;
                        break;
                    }
                }
            }

            if (!found)
            {
                Debug.Log("Kick" + player.NickName);
                PhotonNetwork.CloseConnection(player);
            }
        }
    }

    /// <summary>
    /// Runs 3 seconds after Start, on the owner only. It starts a KickPlayer timer for each room
    /// player whose name matches no avatar, so a kick can come about 23 seconds after this avatar
    /// started.
    /// </summary>
    private void setMaster()
    { if (photonView.isMine) { Debug.Log("mas");
        bool found = false;
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (var player in PhotonNetwork.playerList)
        {
            found = false;
            for (int i = 0; i < players.Length; i++)
            {
                if (players[i].GetComponent<Player_Control>() != null)
                {
                    if (players[i].GetComponent<Player_Control>().player_name == player.NickName)
                    {
                        Debug.Log("OK" + players[i].GetComponent<Player_Control>().player_name);
                        found = true;
                        break;
                    }
                }
            }
            if (!found)
            {
                Debug.Log("SenK" + player.NickName);
                StartCoroutine(KickPlayer(player));
            }
        }
      }
    }

    void Start()
    {

        if (photonView.isMine)
        {
            // The int RandomRange excludes 10, so only 0, 1 and 2 pass. That gives a 3 in 10
            // chance that this owner takes over as master client.
            if (UnityEngine.Random.RandomRange(0, 10) < 3)
            {
                PhotonNetwork.SetMasterClient(photonView.owner);
                Invoke("setMaster", 3);
            }
        }

        // Once a second, ShowHero syncs the score, regenerates hp and culls by distance.
        InvokeRepeating("ShowHero", 1, 1);
        cam = Camera.main.transform;
        vector3_Cicle = new Vector3[50];
        setCircle();

        if (photonView.isMine)
        {
            // GetInt returns 0 for a missing key, so without a stored 'test' value the owner
            // starts with 1000.
            if (PlayerPrefs.GetInt("test") == 0) player_box = 1000;
            // A pending reward is used once and sets 500, overriding the 1000 above because it
            // runs later.
            if (PlayerPrefs.HasKey("reward") && PlayerPrefs.GetInt("reward") == 1) { PlayerPrefs.SetInt("reward", 0); player_box = 500;
            }
            (Instantiate(Resources.Load("Make"), Vector3.zero, Quaternion.identity) as GameObject).transform.SetParent(transform, false);
            photonView.owner.SetScore(0);
            player_name = PhotonNetwork.player.NickName;
            // Registers this avatar as the local one for the HUD and camera follow; only the owner
            // does this.
            UI_Hero.In.player = this;
            FollowTarget.In.target = transform;
            gameObject.layer = LayerMask.NameToLayer("PlayerMe");


            // Mobile keeps the on-screen joystick; other platforms hide it and aim with the mouse.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            { Control_PC = false; }
            else
            {
               GameObject.FindGameObjectWithTag("UIControlPlayer").active = false ;
                Control_PC = true;
            }
        }
        else
        {
            player_name = photonView.owner.NickName;
            gameObject.layer = LayerMask.NameToLayer("Player");
        }
        txt_name.text = player_name;
    }



    /// <summary>
    /// Ring n holds 4n slots at radius 1+3n, evenly spaced, with even rings rotated 45°. Ring 1 has
    /// 4 slots at radius 4, at 0, 90, 180 and 270°. At m = 4 the counter resets and ring 2 starts
    /// at 45° with 8 slots, 45° apart, at radius 7. Rings of 4, 8, 12 and 16 fill 40 slots, and the
    /// last 10 go to ring 5.
    /// </summary>
    void setCircle()
    {
        float angle = 0;
        int lev = 1;
        int i = 0;
        for (int m = 0; m < vector3_Cicle.Length; m++)
        {
            if (i % (lev * 4) == 0 && i != 0)
            {//3,7,11,15
                i = 0;
                angle = 0;
                lev++;
                if (lev % 2 == 0)
                {
                    angle += 45;
                }
            }
            // Sin for x and Cos for y put angle 0 straight up at (0, radius) and turn clockwise as
            // the angle grows.
            float xf = Mathf.Sin(Mathf.Deg2Rad * angle) * (1 + lev * 3);
            float yf = Mathf.Cos(Mathf.Deg2Rad * angle) * (1 + lev * 3);
            vector3_Cicle[m] = new Vector3(xf, yf, 0);
            angle += 360f / (4 * lev);
            i++;
        }
    }


    //ทำงานหลังคำนวน
    void LateUpdate()
    {
        // Runs after the frame's updates, so the hero and name canvas stay unrotated whatever
        // rotation the root has.
        hero.rotation = Quaternion.Euler(0, 0, 0);
        canvac.rotation = Quaternion.identity;
    }

    /// <summary>
    /// Called on the shooter's owner when its shot takes this avatar to 0 hp or below.
    /// </summary>
    [PunRPC]
    void AddScore()
    {
        player_box += 10;
        player_score += 10;
    }





    /// <summary>
    /// For the owner, publishes the score and adds 5 hp per call while below max. On every client,
    /// the hero hides beyond 60 units of planar distance from the camera.
    /// </summary>
    void ShowHero()
    { if (photonView.isMine) { photonView.owner.SetScore(player_score); if (player_hp < player_hpmax) { player_hp += 5; } }


        if (Vector2.Distance(transform.position, cam.position) > 60)
        {
            hero.gameObject.active = false;
        }
        else
        {
            hero.gameObject.active = true;
        }
    }



    void FixedUpdate()
    {
        // C# % keeps the sign, so the absolute value folds negatives. For example, -135 gives 135,
        // which flips the sprites to face left, while 300 is above 270 and faces right.
        if (Mathf.Abs(angel_move % 360) < 90 || Mathf.Abs(angel_move % 360) > 270)
        { flipX = false; }
        else
        { flipX = true; }
        GetComponentInChildren<SpriteRenderer>().flipX = flipX;

        for (int i = 0; i < hero.childCount; i++)
        {
            // Slides each child toward its ring slot at 10 units per second.
            hero.GetChild(i).localPosition = Vector3.MoveTowards(hero.GetChild(i).localPosition, new Vector3(vector3_Cicle[i].x, vector3_Cicle[i].y, 0), 10 * Time.deltaTime);

            hero.GetChild(i).GetComponentInChildren<SpriteRenderer>().flipX = flipX;
        }

    }







    void Update()
    {
        if (!photonView.isMine) return;
        var x = 0f;
        var y = 0f;
        if (Input.GetButton("Horizontal") || Input.GetButton("Vertical"))
        {
            // The axes are read crosswise and swapped back in the offset below, so horizontal
            // input moves along world x.
            x = Input.GetAxis("Vertical");
            y = Input.GetAxis("Horizontal");
        }
        if (UltimateJoystick.GetJoystickState("Move"))
        {
            x = UltimateJoystick.GetVerticalAxis("Move");
            y = UltimateJoystick.GetHorizontalAxis("Move");
        }
        // Moves toward position plus the input offset by at most player_speed × deltaTime per
        // frame. An active Move joystick has already replaced the keyboard values.
        transform.position = Vector3.MoveTowards(transform.position, transform.position + new Vector3(y, x, 0),
            Time.deltaTime * player_speed);

        //หันซ้ายขวา ตามจอย
        if (Control_PC)
        {
            // On PC, aim is the angle from the avatar to the mouse ray origin, in degrees. An
            // active Atk joystick overrides it just below.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Vector3 pos = ray.origin - transform.position;
            angel_move = Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg;
        }
        if (UltimateJoystick.GetJoystickState("Atk"))
        {
            Vector2 dir_int = new Vector2(UltimateJoystick.GetHorizontalAxis("Atk"), UltimateJoystick.GetVerticalAxis("Atk"));
            angel_move = Mathf.Atan2(dir_int.y, dir_int.x) * Mathf.Rad2Deg + transform.position.z ;

        }

        // The attack animation runs while Fire1 is held on PC or the Atk stick is pushed past half
        // its range.
        if ((Control_PC && Input.GetButton("Fire1")) || UltimateJoystick.GetDistance("Atk") > 0.5f)
            anim.SetBool("a_Atk", true);
        else
            anim.SetBool("a_Atk", false);

        // Keeps the avatar inside a 200 by 200 square centred on the origin.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, -100, 100), Mathf.Clamp(transform.position.y, -100, 100), transform.position.z);
    }



    void OnTriggerEnter2D(Collider2D collision)
    {
        // Ignores the avatar's own shots, and the effect, hp loss and shot removal run on every
        // client that sees the hit.
        if (collision.transform.tag == "Amm" && gameObject != collision.GetComponent<ScrAmm>().player_ref)
        {

            Destroy(Instantiate(eff_bome, transform.position, UnityEngine.Random.rotation), 1f);
            player_hp -= collision.GetComponent<ScrAmm>().atk;
            Destroy(collision.gameObject);
            if (photonView.isMine)
            {
                // Only the owner resolves death, so the reward RPC and the network destroy are
                // sent once.
                if (player_hp <= 0)
                {
                    //เพิ่มคะแนนผู้เอาชนะ
                    if (collision.GetComponent<ScrAmm>().player_ref != null)
                        collision.GetComponent<ScrAmm>().player_ref.GetComponent<PhotonView>().RPC("AddScore", collision.GetComponent<ScrAmm>().player_ref.GetComponent<PhotonView>().owner);
                    // Removes all of this player's networked objects, then shows the end panel and
                    // exits 45 seconds later.
                    PhotonNetwork.DestroyPlayerObjects(photonView.owner);
                    PhotonNetwork.Destroy(gameObject);
                    UI_Hero.In.panel_end.gameObject.active = true;
                    ConnectAndJoinRandom.In.Invoke("exitGame", 45);
                }
            }


        }
    }
}
