/*
 * Builds each prefab the scripts load from Resources as a factory registered under its load name,
 * and turns a JSON settings file into the GameSetting asset. Register has to run before any of
 * these names is loaded. Within it, Spark and Amm are registered ahead of the hero loop, because
 * each hero prefab is loaded right after it is registered and a gun hero loads Amm. Leader lays
 * out a child order (Body, Hero, Canvas) that Player and AI then reach by index, and the Spark
 * effect is looked up through Resources on every use.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The prefabs and the GameSetting asset, registered as resources. Art is a blank placeholder.</summary>
public static class Prefabs
{
    public static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged", float x = 0, float y = 0)
    {
        GameObject obj = new GameObject(name) { tag = tag };
        // Parenting keeps local coordinates (false), so x and y below are offsets from the parent;
        // with no parent the object is a root.
        if (parent != null) obj.transform.SetParent(parent.transform, false);
        obj.transform.localPosition = new Vector3(x, y, 0);
        return obj;
    }

    public static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static Button Click(GameObject obj, System.Action onClick)
    {
        Button button = obj.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    public static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// A fresh lookup on each read, so "Spark" must be registered before any factory that reads
    /// this runs.
    /// </summary>
    static GameObject Spark => (GameObject)Resources.Load("Spark");

    public static void Register(string settingPath)
    {
        Resources.Register("Spark", () => Obj("Spark"));
        Resources.Register("Make", () => Obj("Make"));
        Resources.Register("Amm", Amm);
        Resources.Register("Box", Box);
        Resources.Register("Player", Player);
        Resources.Register("AI001", AI);
        Resources.Register("BuyHero", BuyHero);
        Resources.Register("BtnHero", BarButton);
        Resources.Register("Dice", Dice);

        // Every property read below must exist, or GetProperty throws and nothing after it is
        // registered. Each KeyHero entry must spell a KeyCode member exactly, since Enum.Parse
        // here is case-sensitive.
        JsonElement setting = JsonDocument.Parse(File.ReadAllText(settingPath)).RootElement;
        Scr_GameData data = new Scr_GameData
        {
            verPhoton = setting.GetProperty("verPhoton").GetString(),
            KeyHero = setting.GetProperty("KeyHero").EnumerateArray().Select(k => System.Enum.Parse<KeyCode>(k.GetString())).ToArray()
        };
        foreach (JsonElement hero in setting.GetProperty("hero_data").EnumerateArray())
        {
            string name = hero.GetProperty("objHero").GetString();
            // Taken before the Add, so a hero's order equals its index in hero_data: for heroes A
            // then BlockB in the JSON, A gets 0 and BlockB gets 1. name and order are new locals
            // on each pass, so each factory keeps its own pair.
            int order = data.hero_data.Count;
            Resources.Register("Hero/" + name, () => Hero(name, order));
            // objHero is loaded at once under the name just registered, and its object name is the
            // JSON name, which UI_Hero.CreHero uses to rebuild the "Hero/" key.
            data.hero_data.Add(new Scr_GameData.herogame_data
            {
                objHero = (GameObject)Resources.Load("Hero/" + name),
                box = hero.GetProperty("box").GetInt32(),
                gold = hero.GetProperty("gold").GetInt32(),
                delay = hero.GetProperty("delay").GetSingle()
            });
        }
        Resources.Register("GameSetting", data);
    }

    static GameObject Amm()
    {
        GameObject obj = Obj("Amm", tag: "Amm");
        obj.layer = LayerMask.NameToLayer("Amm");
        ScrAmm amm = obj.AddComponent<ScrAmm>();
        amm.hp = 10;
        amm.atk = 10;
        amm.speed = 40;
        amm.effBome = amm.effGun = Spark;
        obj.AddComponent<CircleCollider2D>().radius = 0.3f;
        obj.AddComponent<Rigidbody2D>();
        return obj;
    }

    static GameObject Box()
    {
        GameObject obj = Obj("Box", tag: "Box");
        obj.layer = LayerMask.NameToLayer("Box");
        obj.AddComponent<ScrBox>().effBombHome = Spark;
        obj.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        Obj("Sprite", obj).AddComponent<SpriteRenderer>().sprite = Art("Box");
        return obj;
    }

    /// <summary>A leader: its body (the first SpriteRenderer) with the animator, the hero ring and its name tag.</summary>
    static GameObject Leader(string name, out Animator anim, out Text label)
    {
        GameObject root = Obj(name, tag: "Player");
        root.AddComponent<PhotonView>();
        root.AddComponent<CircleCollider2D>().radius = 1.5f;
        // Children are made in this order, so Body is child 0, Hero is child 1 and Canvas is child
        // 2; Player and AI fetch hero and canvac by those indexes.
        GameObject body = Obj("Body", root);
        body.AddComponent<SpriteRenderer>().sprite = Art(name);
        anim = body.AddComponent<Animator>();
        // An empty holder; UI_Hero.CreHero caps summons by this holder's childCount.
        Obj("Hero", root);
        label = Label("Name", Obj("Canvas", root));
        return root;
    }

    static GameObject Player()
    {
        GameObject root = Leader("Player", out Animator anim, out Text label);
        Player_Control player = root.AddComponent<Player_Control>();
        player.player_speed = 10;
        player.player_hp = player.player_hpmax = 100;
        player.eff_bome = Spark;
        player.anim = anim;
        player.txt_name = label;
        player.hero = root.transform.GetChild(1);
        player.canvac = root.transform.GetChild(2);
        return root;
    }

    static GameObject AI()
    {
        GameObject root = Leader("AI001", out Animator anim, out Text label);
        AI_Control ai = root.AddComponent<AI_Control>();
        ai.player_speed = 5;
        ai.player_hp = ai.player_hpmax = 100;
        ai.eff_bome = Spark;
        ai.anim = anim;
        ai.txt_name = label;
        ai.hero = root.transform.GetChild(1);
        ai.canvac = root.transform.GetChild(2);
        // The AI's sensor reaches 30 units and sees only the Player, PlayerMe, Hero and HeroMe
        // layers.
        ai.sensor = root.AddComponent<SensorToolkit.Sensor>();
        ai.sensor.SensorRange = 30;
        ai.sensor.DetectsOnLayers = LayerMask.GetMask("Player", "PlayerMe", "Hero", "HeroMe");
        return root;
    }

    /// <summary>A hero: "Block…" heroes are tagged x and take boxes; the others carry a gun with two muzzles.</summary>
    static GameObject Hero(string name, int order)
    {
        // Any name starting with "Block", such as BlockB, makes a block hero; every other name
        // makes a gun hero.
        bool block = name.StartsWith("Block");
        GameObject root = Obj(name, tag: block ? "x" : "Hero");
        root.AddComponent<PhotonView>();
        root.AddComponent<CircleCollider2D>().radius = 1;
        Obj("Body", root).AddComponent<SpriteRenderer>().sprite = Art(name);
        Hero_Control hero = root.AddComponent<Hero_Control>();
        hero.hero_order = order;
        hero.hero_type = block ? Scr_Type.heroType.block : Scr_Type.heroType.gun;
        hero.hero_hp = hero.hero_hpmax = 30;
        hero.hero_delay = 1;
        hero.eff_bome = hero.effDie = Spark;
        // Block heroes keep an empty muzzle array rather than null.
        hero.MakeGun = new Transform[0];
        if (!block)
        {
            GameObject gun = Obj("Gun", root);
            // Two muzzles one unit ahead of the Gun child, 0.3 above and 0.3 below its centre.
            hero.MakeGun = new[] { Obj("Muzzle0", gun, x: 1, y: 0.3f).transform, Obj("Muzzle1", gun, x: 1, y: -0.3f).transform };
            // Relies on Amm, which Register registers before it loads any hero.
            hero.objAmm = (GameObject)Resources.Load("Amm");
        }
        return root;
    }

    static GameObject BuyHero()
    {
        GameObject obj = Obj("BuyHero");
        // Only a Button, an Icon image and a Price label; no script is attached and the button
        // gets no listener.
        obj.AddComponent<Button>();
        Obj("Icon", obj).AddComponent<Image>();
        Label("Price", obj);
        return obj;
    }

    static GameObject BarButton()
    {
        GameObject obj = Obj("BtnHero");
        obj.AddComponent<Button>();
        BtnHero button = obj.AddComponent<BtnHero>();
        button.img_hero = Obj("Icon", obj).AddComponent<Image>();
        button.txt_hero = Label("Key", obj);
        button.txt_box = Label("Box", obj);
        button.img_delay = Obj("Delay", obj).AddComponent<Image>();
        return obj;
    }

    static GameObject Dice()
    {
        GameObject obj = Obj("Dice", tag: "Dice");
        // Unlike the 2D prefabs, the die gets a 3D Rigidbody and no collider.
        obj.AddComponent<Rigidbody>();
        obj.AddComponent<Scr_Dice>();
        return obj;
    }
}
