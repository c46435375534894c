/*
 * Registers a builder for each of four scene names; loading a scene runs its builder, which
 * creates the objects and assigns the script fields and button handlers those scripts expect. The
 * object names given here are the ones the host's commands look up, so renaming one changes what
 * "click", "type" or "stick" must say.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Prefabs;

/// <summary>The four scenes, built in code with the objects and wiring that their scripts use.</summary>
public static class Scenes
{
    public static void Register()
    {
        // These keys are the names that "load", SceneManager.LoadScene and PhotonNetwork.LoadLevel
        // take.
        SceneManager.scenes["room_start"] = Start;
        SceneManager.scenes["room_name"] = Lobby;
        SceneManager.scenes["room_game"] = Arena;
        SceneManager.scenes["room_board"] = Board;
    }

    static void Start()
    {
        GameObject canvas = Obj("Canvas");
        scr_audioMute sound = Obj("Sound", canvas).AddComponent<scr_audioMute>();
        // The SoundOff child is the script's btnMute, while a click on the Sound object itself
        // calls btnMuteOn; Effects is wired the same way.
        sound.btnMute = Obj("SoundOff", sound.gameObject);
        Click(sound.gameObject, sound.btnMuteOn);
        Scr_Effect effects = Obj("Effects", canvas).AddComponent<Scr_Effect>();
        effects.btnMute = Obj("EffectsOff", effects.gameObject);
        Click(effects.gameObject, effects.btnMuteOn);
        Scr_Rate rate = Obj("Rate", canvas).AddComponent<Scr_Rate>();
        Click(rate.gameObject, rate.btnRate);
        Obj("Logo", canvas).AddComponent<Scr_logo>();
        Obj("FrameRate").AddComponent<SetTargetFrameRate>();
    }

    static void Lobby()
    {
        GameObject canvas = Obj("Canvas");
        Connect_Lobby lobby = Obj("Lobby").AddComponent<Connect_Lobby>();
        lobby.contac_buyHero = Obj("Shop", canvas);
        lobby.obj_server0 = Obj("ServerLabel", canvas);
        lobby.obj_server1 = Obj("ServerPing", canvas);
        lobby.txt_gold = Label("Gold", canvas);
        lobby.txt_status = Label("Status", canvas);
        lobby.panel_connecting = Obj("Connecting", canvas);
        lobby.text_connecting = Label("ConnectingText", lobby.panel_connecting);
        Dropdown server = Obj("Server", canvas).AddComponent<Dropdown>();
        server.captionText = Label("Caption", server.gameObject);
        // The handler ignores the picked index and passes the Dropdown itself to setServer.
        server.onValueChanged.AddListener(value => lobby.setServer(server));
        lobby.dropboxSV = server;
        lobby.inputName = Obj("Name", canvas).AddComponent<InputField>();
        lobby.btnRward = Obj("Reward", canvas);
        Click(Obj("Play", canvas), lobby.Btn_Play);
        Click(Obj("Back", canvas), lobby.btnBack);
        Click(Obj("TestGame", canvas), lobby.Test_GameALl);
    }

    static void Arena()
    {
        GameObject view = Obj("Main Camera", tag: "MainCamera");
        // Ten units back on z, facing the z = 0 plane where the 2D objects lie.
        view.transform.position = new Vector3(0, 0, -10);
        view.AddComponent<Camera>().orthographicSize = 30;
        view.AddComponent<FollowTarget>();
        ConnectAndJoinRandom network = Obj("Network").AddComponent<ConnectAndJoinRandom>();
        Control_Map map = Obj("Map").AddComponent<Control_Map>();
        map.maxAI_Online = 8;
        map.maxAI_Offline = 6;
        // An empty object that carries only the AmmMap tag.
        Obj("AmmMap", tag: "AmmMap");
        Obj("Control_Amm").AddComponent<Control_Amm>().layer = LayerMask.GetMask("Amm");

        GameObject canvas = Obj("Canvas");
        UI_Hero ui = Obj("UI_Hero", canvas).AddComponent<UI_Hero>();
        ui.txt_score = Label("Score", canvas, "0");
        ui.contac_hero = Obj("HeroBar", canvas);
        ui.panel_end = Obj("EndPanel", canvas);
        // Exit lives under the end panel, which UI_Hero hides in Start, so "click Exit" finds no
        // active button until the panel is shown.
        Click(Obj("Exit", ui.panel_end), network.Btn_Exit);
        Table table = Obj("Table", canvas).AddComponent<Table>();
        table.top = 5;
        // Five labels, Rank1 to Rank5, one for each of the table's top 5 rows.
        table.info_player_obj = Enumerable.Range(1, 5).Select(i => Label("Rank" + i, table.gameObject).gameObject).ToArray();
        GameObject controls = Obj("UIControlPlayer", canvas, "UIControlPlayer");
        // The object name and joystickName agree, so "stick Move x y" reaches the stick the game
        // reads as Move.
        Obj("Move", controls).AddComponent<UltimateJoystick>().joystickName = "Move";
        Obj("Atk", controls).AddComponent<UltimateJoystick>().joystickName = "Atk";
        MiniMap mini = Obj("MiniMap", canvas).AddComponent<MiniMap>();
        mini.rawimage = mini.gameObject.AddComponent<RawImage>();
        // The mini map has its own camera, with an orthographic size of 100 against the main
        // camera's 30.
        mini.cam = Obj("MiniMapCamera").AddComponent<Camera>();
        mini.cam.orthographicSize = 100;
    }

    /// <summary>The dice game: a camera looking down on a board, sixteen spaces round its edge.</summary>
    static void Board()
    {
        GameObject view = Obj("Main Camera", tag: "MainCamera");
        view.transform.position = new Vector3(0, 30, 0);
        // Placed 30 units up and turned 90 degrees about x, so it looks straight down on the
        // board.
        view.transform.rotation = Quaternion.Euler(90, 0, 0);
        view.AddComponent<Camera>().orthographicSize = 12;
        Obj("Board").AddComponent<BoxCollider>().size = new Vector3(24, 1, 24);

        Map_Control map = Obj("Map").AddComponent<Map_Control>();
        map.home = new List<GameObject>();
        map.floor = Obj("Floor");
        Vector3[] corners = { new Vector3(-8, 0.5f, -8), new Vector3(8, 0.5f, -8), new Vector3(8, 0.5f, 8), new Vector3(-8, 0.5f, 8) };
        for (int i = 0; i < 16; i++)
        {
            // Space i lies on side i / 4, a quarter of the side further along for each step of i %
            // 4. Home5 goes from (8, 0.5, -8) toward (8, 0.5, 8) by 1/4 and lands at (8, 0.5, -4);
            // Home15 lands at (-8, 0.5, -4). Spaces are 4 units apart, and Home0 sits on the first
            // corner.
            Vector3 from = corners[i / 4], to = corners[(i / 4 + 1) % 4];
            GameObject space = Obj("Home" + i, map.floor);
            space.transform.position = from + (to - from) * (i % 4 / 4f);
            space.AddComponent<Scr_Home>().home_int = i;
        }

        Control_Game game = Obj("Game").AddComponent<Control_Game>();
        game.player = Obj("Token");
        // The token starts on Home0's corner.
        game.player.transform.position = corners[0];
        GameObject canvas = Obj("Canvas");
        game.panel_Roll = Obj("RollPanel", canvas);
        // Both panels start hidden, so "click Roll" fails until the roll panel is shown.
        game.panel_Roll.active = false;
        Click(Obj("Roll", game.panel_Roll), game.Roll);
        game.panel_ShowDice = Obj("ShowDice", canvas);
        game.panel_ShowDice.active = false;
        // One shared set of six faces; a die whose point is n shows faces[n - 1].
        Sprite[] faces = Enumerable.Range(1, 6).Select(i => Art("face" + i)).ToArray();
        GameObject[] dice = Enumerable.Range(1, 3).Select(i => Obj("Dice" + i, game.panel_ShowDice)).ToArray();
        foreach (GameObject die in dice)
        {
            die.AddComponent<Image>();
            die.AddComponent<UIImageDice>().faces = faces;
        }
        (game.ui_dice1, game.ui_dice2, game.ui_dice3) = (dice[0], dice[1], dice[2]);
        Label("Sum", game.panel_ShowDice);
        game.slider_time_dice = Obj("DiceTime", canvas).AddComponent<Slider>();
    }
}
