/*
 * Binds a hero button to a keyboard key chosen by its position among its siblings, and shows a
 * cooldown overlay that setTime starts and Update drains each frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class BtnHero : MonoBehaviour
{
    public int idd;

    public Image img_hero;
    public Text txt_hero;
    public Text txt_box;
    public KeyCode Key;

    public Image img_delay;
    public float time;
    public float Delaytime;
    void Start()
    {
        // The sibling index picks the key from KeyHero, and buttons at index 29 or beyond, or past
        // the array's end, get no key and blank text.
        if (transform.GetSiblingIndex() < Scr_GameData.In.KeyHero.Length && transform.GetSiblingIndex() < 29)
        {
            Key = Scr_GameData.In.KeyHero[transform.GetSiblingIndex()];
            txt_hero.text = Scr_GameData.In.KeyHero[transform.GetSiblingIndex()].ToString();
        }
        else
        {
            Key = KeyCode.None;
            txt_hero.text = string.Empty;
        }   
        Delaytime = Scr_GameData.In.hero_data[idd].delay;
        time = 0;
        img_delay.gameObject.active = false;
    }

    public void setTime()
    {
        Delaytime = Scr_GameData.In.hero_data[idd].delay;
        time = Delaytime;
        img_delay.gameObject.active = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (time >0)
        {
            time -= Time.deltaTime;
            // The fill drops from 1 toward 0: with a delay of 4, one second after setTime it is 3
            // / 4 = 0.75.
            img_delay.fillAmount = time / Delaytime;
        }
        else
        {
            img_delay.gameObject.active = false;
        }

        if (Key != KeyCode.None && Input.GetKeyDown(Key))
        {
            UI_Hero.In.CreHero(idd);
        }
    }
}
