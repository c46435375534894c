/*
 * Runs the game scene's hero bar. Start adds a BtnHero button for each hero whose PlayerPrefs flag
 * is 1, and a click on one summons that hero for the player when the player can pay its box cost,
 * then restarts the matching buttons' timers. Update copies the player's score into the score
 * label. Both need player to be set by other code; while it is null, neither does anything.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Hero : MonoBehaviour
{
    public static UI_Hero instance;
    public static UI_Hero In
    {
        get { return instance; }
    }

    public Player_Control player;
    public Text txt_score;
    public GameObject panel_end;
    public GameObject contac_hero;

    // Use this for initialization
    void Start()
    {
        instance = this;
        panel_end.active = false;
        for (int i = 0; i < Scr_GameData.In.hero_data.Count; i++)
        {
            // The key is "hero" plus the index, e.g. "hero2"; a missing key reads 0 and adds no
            // button.
            if (PlayerPrefs.GetInt("hero" + i) == 1)
            {
                GeTHero(i);
            }
        }
    }

    void GeTHero(int idd)
    {
        GameObject temp = (GameObject)GameObject.Instantiate(Resources.Load("BtnHero"), Vector3.zero, Quaternion.identity);
        temp.transform.SetParent(contac_hero.transform, false);

        BtnHero btn = temp.GetComponent<BtnHero>();
        btn.idd = idd;
        // The icon is the sprite on the hero prefab's first child, its Body.
        btn.img_hero.sprite = Scr_GameData.In.hero_data[idd].objHero.GetComponent<Hero_Control>().transform.GetChild(0).GetComponent<SpriteRenderer>().sprite;
        btn.txt_box.text = Scr_GameData.In.hero_data[idd].box.ToString();
        temp.GetComponent<Button>().onClick.AddListener(() => CreHero(idd));
    }

    // Update is called once per frame
    void Update()
    {
        // Btn_Exit parses this text, so it stays a plain integer.
        if (player != null)
        {
            txt_score.text = player.player_score.ToString();
        }
    }

    public void CreHero(int idd)
    {
        // At most 24 heroes, as for the AI; too few boxes summons nothing.
        if (player != null && player.hero.childCount < 24 && player.player_box >= Scr_GameData.In.hero_data[idd].box)
        {
            // Example: a hero costing 3 boxes, with 5 in hand, leaves 2.
            player.player_box -= Scr_GameData.In.hero_data[idd].box;
            object[] instantiationData = new object[] { player.photonView.viewID };
            // objHero's name is the JSON name, so this rebuilds the "Hero/" key that Prefabs
            // registered.
            PhotonNetwork.Instantiate("Hero/" + Scr_GameData.In.hero_data[idd].objHero.name, Vector3.zero, Quaternion.identity, 0, instantiationData);

            // Every bar button for this hero restarts its timer.
            for (int i = 0; i < contac_hero.transform.childCount; i++)
            {
                if (contac_hero.transform.GetChild(i).GetComponent<BtnHero>().idd == idd)
                {
                    contac_hero.transform.GetChild(i).GetComponent<BtnHero>().setTime();
                }
            }
        }
    }
}
