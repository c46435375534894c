/*
 * Drives the lobby scene. On start it seeds saved player data in PlayerPrefs (server region, name,
 * gold, owned heroes), fills the hero shop list and pushes progress to the Combu account when a
 * user is logged in. Update opens the Photon connection to the region held in str_server, and
 * setServer changes that region by disconnecting, after which OnDisconnectedFromPhoton reloads a
 * scene. Buying a hero spends gold, marks the hero owned in PlayerPrefs, mirrors both to Combu and
 * rebuilds the list through laodHero and GeTHero. Btn_Play stores the name and loads the game
 * scene.
 */
using Combu;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Connect_Lobby : Photon.MonoBehaviour
{
    /// <summary>
    /// Set in Start and read through In by other scripts, so it is null until this object's Start
    /// has run.
    /// </summary>
    public static Connect_Lobby instance;
    public static Connect_Lobby In
    {
        get { return instance; }
    }
    /// <summary>
    /// str_server holds a region key ("eu", "us", "asie", "jp", "russia", or anything else for
    /// Canada) that Update turns into a CloudRegionCode. While ConnectInUpdate is false, Update may
    /// start a connection, and it sets the flag when it does.
    /// </summary>
    public string str_server = string.Empty; bool ConnectInUpdate;
    public GameObject contac_buyHero;
    public GameObject obj_server0;
    public GameObject obj_server1;
    public Text txt_gold;
    public Text txt_status;
    public GameObject panel_connecting;
    public Text text_connecting;
    public Dropdown dropboxSV;
    /// <summary>
    /// Set by setServer so that the following disconnect loads "room_name" rather than
    /// "room_start".
    /// </summary>
    public bool dis_recon;
    public InputField inputName;
    public GameObject btnRward;
    // Use this for initialization
    void Start()
    {
        // Offline mode is forced on here, so the check below takes its first branch and hides the
        // connecting panel and both server objects.
        PhotonNetwork.offlineMode = true;
        instance = this;
        PlayerPrefs.SetInt("test", 0);
        if (PhotonNetwork.offlineMode)
        {

            panel_connecting.active = false;
            obj_server0.active = false;
            obj_server1.active = false;
        }
        else
        {


            panel_connecting.active = true;

        }

        // Hides the panel again when a session from an earlier scene is still connected.
        if (PhotonNetwork.connected)
        {
            panel_connecting.active = false;
        }
        // With automaticallySyncScene on, PhotonNetwork.LoadLevel in Btn_Play also moves the other
        // clients in the room.
        PhotonNetwork.automaticallySyncScene = true;
        PhotonNetwork.BackgroundTimeout = 200;
        // On first run this stores "eu", so str_server and the dropdown caption start with a key
        // that Update maps to a region.
        if (!PlayerPrefs.HasKey("server"))
        {
            PlayerPrefs.SetString("server", "eu");
        }
        str_server = PlayerPrefs.GetString("server");
        
        dropboxSV.captionText.text = str_server;
        if (!PlayerPrefs.HasKey("name"))
        {
            // The default name is the prefix plus a number from 100 to 999, because the int
            // overload excludes the upper bound.
            PlayerPrefs.SetString("name", "玩家" + Random.RandomRange(100, 1000));
        }
        inputName.text = PlayerPrefs.GetString("name");
        // "ver" reads 0 only when it was never set, so this block runs once per device and grants
        // 500 gold and heroes 0 to 5.
        if (PlayerPrefs.GetInt("ver") == 0)
        {
            PlayerPrefs.SetInt("gold", 500);
            PlayerPrefs.SetInt("ver", 1);


            PlayerPrefs.SetInt("hero0", 1);
        PlayerPrefs.SetInt("hero1", 1);
        PlayerPrefs.SetInt("hero2", 1);
        PlayerPrefs.SetInt("hero3", 1);
        PlayerPrefs.SetInt("hero4", 1);
        PlayerPrefs.SetInt("hero5", 1);

    }

        txt_gold.text = PlayerPrefs.GetInt("gold") + "G";

        // laodHero rebuilds the shop, then save pushes the local gold and hero flags to Combu.
        laodHero();
        save();
    }
    /// <summary>
    /// Acts only when Combu is initialized and the local user state reads "Playing". Otherwise the
    /// data stays in PlayerPrefs only.
    /// </summary>
    public void save()
    {
        if (CombuManager.isInitialized)
        {
            if (CombuManager.localUser.state.ToString() == "Playing")
            {
                CombuManager.localUser.appCustomData["gold"] = PlayerPrefs.GetInt("gold");

                // The loop starts at 6, so the default heroes 0 to 5 are not written. Entries are
                // only ever set to 1 here, never cleared.
                for (int i = 6; i < Scr_GameData.In.hero_data.Count; i++)
                {
                    if (PlayerPrefs.GetInt("hero" + i) == 1)
                    {
                        CombuManager.localUser.appCustomData["hero" + i] = 1;
                    }
                }

            
                // Update is asynchronous. The callback only logs the outcome.
                CombuManager.localUser.Update(delegate (bool success, string error)
                {
                    if (success)
                    {
                        Debug.Log("Saved");
                    }
                    else
                    {
                        Debug.Log("Failed: " + error);
                    }
                });
            }
        }
    }
    /// <summary>
    /// Called after each purchase as well as from Start, so it clears the old entries before
    /// creating one per hero_data element.
    /// </summary>
    public void laodHero()
    {
        // Destroy is deferred to the end of the frame, so childCount stays fixed and indexing by i
        // reaches every old child.
        for (int i = 0; i < contac_buyHero.transform.childCount; i++)
        {
            Destroy(contac_buyHero.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < Scr_GameData.In.hero_data.Count; i++)
        {
            GeTHero(i);
        }
        txt_gold.text = PlayerPrefs.GetInt("gold") + "G";
    }
    /// <summary>
    /// The disconnect triggers OnDisconnectedFromPhoton. With dis_recon false, that callback loads
    /// "room_start".
    /// </summary>
    public void btnBack()
    {
        PhotonNetwork.Disconnect();

    }

    /// <summary>
    /// Maps dropdown indexes 0 to 4 to eu, us, asie, jp and russia, and any other index to canada.
    /// Example: value 3 stores "jp", which Update later connects as CloudRegionCode.jp.
    /// </summary>
    public void setServer(Dropdown dropdown)
    {
        if (dropdown.value == 0)
        {
            PlayerPrefs.SetString("server", "eu");
            Debug.Log("Re EU");
        }
        else if (dropdown.value == 1)
        {
            PlayerPrefs.SetString("server", "us");
            Debug.Log("Re US");
        }
        else if (dropdown.value == 2)
        {
            PlayerPrefs.SetString("server", "asie");
            Debug.Log("Re ASIE");
        }
        else if (dropdown.value == 3)
        {
            PlayerPrefs.SetString("server", "jp");
            Debug.Log("Re Jp");
        }
        else if (dropdown.value == 4)
        {
            PlayerPrefs.SetString("server", "russia");
            Debug.Log("Re russia");
        }
        else
        {
            PlayerPrefs.SetString("server", "canada");
            Debug.Log("Re canada");
        }
        Debug.Log("setServer");
        str_server = PlayerPrefs.GetString("server");
        // The flag is set before Disconnect so that the disconnect callback loads "room_name"
        // instead of "room_start".
        dis_recon = true;
        PhotonNetwork.Disconnect();
        // reLobby repeats the disconnect two seconds after the new region has been stored.
        Invoke("reLobby", 2);
    }

    public void OnJoinedLobby()
    {
        panel_connecting.active = false;
    }

    /// <summary>
    /// Photon callback found by name. With no network reachability it goes to "room_start".
    /// Otherwise dis_recon picks between "room_name" and "room_start".
    /// </summary>
    void OnDisconnectedFromPhoton()
    {
        Debug.Log("OnDisconnectedFromPhoton");
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Application.LoadLevel("room_start");
        }
        else
        {
            if (dis_recon)
            {
                Application.LoadLevel("room_name");
            }
            else
            {
                Application.LoadLevel("room_start");
            }
        }
    }

    private void reLobby()
    {
        PhotonNetwork.Disconnect();
    }

    /// <summary>
    /// Builds one shop entry from the "BuyHero" prefab in Resources. The prefab needs an Image on
    /// child 0, a Text on child 1 and a Button on its root.
    /// </summary>
    public void GeTHero(int idd)
    {
        GameObject temp = (GameObject)GameObject.Instantiate(Resources.Load("BuyHero"), Vector3.zero, Quaternion.identity);
        temp.transform.SetParent(contac_buyHero.transform, false);

        // The icon is taken from the SpriteRenderer on the first child of the hero's prefab.
        temp.transform.GetChild(0).GetComponent<Image>().sprite = Scr_GameData.In.hero_data[idd].objHero.GetComponent<Hero_Control>().transform.GetChild(0).GetComponent<SpriteRenderer>().sprite;

        // A missing "hero" key reads 0, so a hero that was never bought shows its price and an
        // owned one shows no text.
        if (PlayerPrefs.GetInt("hero" + idd) == 0)
        {
            temp.transform.GetChild(1).GetComponent<Text>().text = Scr_GameData.In.hero_data[idd].gold + "G";
        }
        else
        {
            temp.transform.GetChild(1).GetComponent<Text>().text = string.Empty;
        }
        // idd is a parameter, so each entry's closure keeps its own index.
        temp.GetComponent<Button>().onClick.AddListener(() => BuyHero(idd));

    }
    /// <summary>
    /// Does nothing for an owned hero. When gold is short, no data changes, but the gold text and
    /// the list are still refreshed.
    /// </summary>
    public void BuyHero(int idd)
    {
        if (PlayerPrefs.GetInt("hero" + idd) == 0)
        {
            if (PlayerPrefs.GetInt("gold") >= Scr_GameData.In.hero_data[idd].gold)
            {
                PlayerPrefs.SetInt("hero" + idd, 1);
                // Example: 500 gold and a price of 300 leave 200 stored.
                PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") - Scr_GameData.In.hero_data[idd].gold);
                // Unlike save, this pushes to Combu whenever Combu is initialized, without
                // checking the user state.
                if (CombuManager.isInitialized)
                {                   
                    CombuManager.localUser.appCustomData["hero" + idd] = 1;
                    CombuManager.localUser.appCustomData["gold"] =PlayerPrefs.GetInt("gold");
                    CombuManager.localUser.Update(delegate (bool success, string error)
                    {
                        if (success)
                        {
                            Debug.Log("Saved");
                        
                        }
                        else
                        {
                            Debug.Log("Failed: " + error);
                        }
                    });
                }
            }
            txt_gold.text = PlayerPrefs.GetInt("gold") + "G";
            laodHero();
        }
    }
    /// <summary>
    /// An empty field gets a fresh default name. The name is saved and set as the Photon nickname
    /// before the game scene loads.
    /// </summary>
    public void Btn_Play()
    {
        if (inputName.text == string.Empty)
        {
            inputName.text = "玩家" + Random.RandomRange(100, 1000);
        }
        PlayerPrefs.SetString("name", inputName.text);
        PhotonNetwork.player.NickName = PlayerPrefs.GetString("name");
        PhotonNetwork.LoadLevel("room_game");
    }


    /// <summary>
    /// Each frame either starts the connection attempt or, while the connecting panel shows, hides
    /// the panel once the client is inside a lobby. The state text is refreshed every frame.
    /// </summary>
    void Update()
    {
        // Connects only when the flag is false and the client is disconnected, then sets the flag
        // so the call is not repeated every frame while connecting. Scr_GameData.In.verPhoton is
        // passed as the game version.
        if (!ConnectInUpdate && !PhotonNetwork.connected)
        {
            ConnectInUpdate = true;
            if (str_server == "us")
            {
                PhotonNetwork.ConnectToRegion(CloudRegionCode.us, Scr_GameData.In.verPhoton);
            }
            else if (str_server == "asie")
            {
                PhotonNetwork.ConnectToRegion(CloudRegionCode.asia, Scr_GameData.In.verPhoton);
            }
            else if (str_server == "eu")
            {
                PhotonNetwork.ConnectToRegion(CloudRegionCode.eu, Scr_GameData.In.verPhoton);
            }
            else if (str_server == "jp")
            {
                PhotonNetwork.ConnectToRegion(CloudRegionCode.jp, Scr_GameData.In.verPhoton);
            }
            else if (str_server == "russia")
            {
                PhotonNetwork.ConnectToRegion(CloudRegionCode.ru, Scr_GameData.In.verPhoton);
            }
            else
            {
                // Any key other than the five above, including "canada", connects to
                // CloudRegionCode.cae.
                PhotonNetwork.ConnectToRegion(CloudRegionCode.cae, Scr_GameData.In.verPhoton);
            }

        }
        else if (ConnectInUpdate && PhotonNetwork.connected)
        {
            ConnectInUpdate = true;
        }
        else if (panel_connecting.active)
        {
            if (PhotonNetwork.insideLobby)
            {
                panel_connecting.active = false;
            }
        }
        // Shows the detailed client state in both the status label and the connecting panel.
        txt_status.text = PhotonNetwork.connectionStateDetailed.ToString();
        text_connecting.text = PhotonNetwork.connectionStateDetailed.ToString();
    }
    /// <summary>
    /// Sets the "test" flag, which Start resets to 0 each time this scene starts.
    /// </summary>
    public void Test_GameALl()
    {
        PlayerPrefs.SetInt("test", 1);
    }
}
