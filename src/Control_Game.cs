/*
 * Runs a dice board-game turn as a state machine driven by status strings. get_Status re-invokes
 * itself every second: it counts time down and opens the roll panel when status is back at its
 * start value with time at 0. Once exactly three Dice objects have all stopped, it copies their
 * points to the UI dice and starts a 3-second display. Roll spawns the dice and marks the roll
 * done; Update ends the display, then walks player one home per pip, wrapping around
 * Map_Control.In.home.
 */
using UnityEngine;

public class Control_Game : MonoBehaviour {
    public static Control_Game instance;
    public static Control_Game In
    {
        get { return instance; }
    }

    public GameObject player;
    public int Num_Home;

    public string status;
    public int time;
    public int dice1;
    public int dice2;
    public int dice3;
    public int dice_sun;

    public UnityEngine.UI.Text txt_status;
    public GameObject panel_Roll;

    public GameObject panel_ShowDice;
    public GameObject ui_dice1;
    public GameObject ui_dice2;
    public GameObject ui_dice3;
    public UnityEngine.UI.Slider slider_time_dice;
    public float time_dice_edit;

	// Use this for initialization
	void Start () {
        instance = this;
        status = "เริ่มเกม";
        // With time at 2, the roll panel first opens on the third get_Status tick, about 3 seconds
        // after Start.
        time = 2;
        Invoke("get_Status", 1);
    }

    public void Roll()
    {
        for (int i = 0; i < 6; i += 2)
        {
            Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                // i is 0, 2 and 4, so three dice drop 10 units above the centre hit at x offsets
                // -3, -1 and 1; a ray that hits nothing spawns no die.
                Instantiate(Resources.Load("Dice"), Vector3.right * (-3 + i) + hit.point + Vector3.up * 10, Random.rotation);
            }
        }
        status = "ทอยแล้ว";
        panel_Roll.active = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (time_dice_edit > 0 && status == "แสดงผล")
        {
            time_dice_edit -= Time.deltaTime;

            slider_time_dice.value = time_dice_edit;
            if (time_dice_edit <= 0)
            {
                // The final sum comes from the UIImageDice points, not from the physical dice.
                dice1 = ui_dice1.GetComponent<UIImageDice>().point;
                dice2 = ui_dice2.GetComponent<UIImageDice>().point;
                dice3 = ui_dice3.GetComponent<UIImageDice>().point;
                dice_sun = dice1 + dice2 + dice3;
                panel_ShowDice.active = false;
                status = "เดิน";

                // Destroy takes effect at the end of the frame, so each fresh search returns all
                // three dice and every one is removed.
                for (int i = 0; i < GameObject.FindGameObjectsWithTag("Dice").Length; i++)
                {
                    Destroy(GameObject.FindGameObjectsWithTag("Dice")[i]);
                }


            }
        }
        else if (status == "เดิน")
        {
            if (dice_sun > 0)
            {
                if (Vector3.Distance(player.transform.position, Map_Control.In.home[Num_Home].transform.position) > 0.1f)
                {

                }
                else
                {
                    // On reaching the current home, one pip is spent and the target moves on; e.g.
                    // Num_Home 10 of 12 homes with a sum of 4 visits 11, 0, 1 and 2.
                    if (dice_sun > 0)
                    {
                        dice_sun--;
                        Num_Home++;
                    }
                   
                    if (Num_Home == Map_Control.In.home.Count)
                    {
                        Num_Home = 0;
                    }
                }
            }
            else
            {
                // Coming back here with time at 0 makes the next get_Status tick open the roll
                // panel at once.
                status = "เริ่มเกม";
            }
        }
        if (player != null)
        {
            if (Vector3.Distance(player.transform.position, Map_Control.In.home[Num_Home].transform.position) > 0.1f)
            {
                // Runs every frame in every status, moving the player toward the current home at
                // 10 units per second.
                player.transform.position = Vector3.MoveTowards(player.transform.position, Map_Control.In.home[Num_Home].transform.position, 10 * Time.deltaTime);
            }
        }
        
    }

    public void get_Status()
    {
        

        if (status == "เริ่มเกม" && time == 0)
        {
            status = "ทอยเต๋า";
            panel_Roll.active = true;
        }
        else if (status == "ทอยแล้ว" && GameObject.FindGameObjectsWithTag("Dice").Length == 3)
        {

            bool allStopped = true;
            for (int i = 0; i < GameObject.FindGameObjectsWithTag("Dice").Length; i++)
            {
                if (!GameObject.FindGameObjectsWithTag("Dice")[i].GetComponent<Scr_Dice>().stop_dice)
                {
                    allStopped = false;
                    break;
                }
            }
            if (allStopped)
            {
                dice1 = GameObject.FindGameObjectsWithTag("Dice")[0].GetComponent<Scr_Dice>().point;
                dice2 = GameObject.FindGameObjectsWithTag("Dice")[1].GetComponent<Scr_Dice>().point;
                dice3 = GameObject.FindGameObjectsWithTag("Dice")[2].GetComponent<Scr_Dice>().point;

                ui_dice1.GetComponent<UIImageDice>().point = dice1;
                ui_dice2.GetComponent<UIImageDice>().point = dice2;
                ui_dice3.GetComponent<UIImageDice>().point = dice3;
                dice_sun = dice1 + dice2 + dice3;
                time_dice_edit =3;
                slider_time_dice.maxValue = time_dice_edit;
                panel_ShowDice.active = true;
                panel_ShowDice.GetComponentInChildren<UnityEngine.UI.Text>().text = dice_sun.ToString();
                status = "แสดงผล";




            }
            
        }

        if (time > 0)
        {
            time--;
        }
       
        Invoke("get_Status", 1);
        
    }
}
