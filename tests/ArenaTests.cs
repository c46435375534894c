/*
 * Plays the offline arena through the shared Play helpers. Arena() loads the lobby and clicks
 * Play, text commands then hold axes, press keys, push sticks and advance time with "wait", and
 * each test reads back the player, its heroes, shots or boxes. A held value stays in force across
 * later waits until it is set again, so every check depends on waiting long enough for frames to
 * run first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ArenaTests : Play
{
    [Fact]
    public void OfflinePlayJoinsTheLocalRoomAndSpawnsThePlayerInTheArena()
    {
        // Offline play joins a room called "room" and starts the player with 1000 boxes within 100
        // units of the origin on each axis.
        Player_Control player = Arena();

        Assert.Equal("room", PhotonNetwork.room.name);
        Assert.InRange(player.transform.position.x, -100, 100);
        Assert.InRange(player.transform.position.y, -100, 100);
        Assert.Equal(1000, player.player_box);
    }

    [Fact]
    public void OnlineNoRoomIsFoundSoARoomOfEightIsMade()
    {
        // Loading the arena scene directly, without the lobby's offline Play, takes the online
        // path: no room is found, so one for eight players is made under a name other than "room".
        Do("load room_game");

        Assert.Equal(8, PhotonNetwork.room.MaxPlayers);
        Assert.NotEqual("room", PhotonNetwork.room.name);
        Assert.NotNull(UI_Hero.In.player);
    }

    [Fact]
    public void KeysMoveMouseAimsFireAttacksTheCameraFollowsAndHpComesBack()
    {
        Player_Control player = Arena();
        // A player put outside at x = 150 is back at x = 100 within a tenth of a second, so 100 is
        // the edge on that axis.
        player.transform.position = new Vector3(150, 0, 0);
        Do("wait 0.1");
        Assert.Equal(100, player.transform.position.x);

        player.transform.position = Vector3.zero;
        // Hp starts below full so that its regrowth shows: one second brings 50 to 55.
        player.player_hp = 50;
        Do("hold Horizontal 1");
        Do("hold mousey 300");
        Do("hold mousex 800");
        Do("hold Fire1 1");
        Do("wait 1");

        Assert.InRange(player.transform.position.x, 9, 11);
        Assert.InRange(player.angel_move, -10, 10);
        Assert.True(player.anim.GetBool("a_Atk"));
        Assert.InRange(Camera.main.transform.position.x, 5, 11);
        Assert.Equal(55, player.player_hp);
    }

    [Fact]
    public void OnPhonesTheJoysticksMoveAndAim()
    {
        // Booting as Android switches input to the on-screen sticks: Move pushed right moves about
        // 10 units in a second, and Atk pushed up aims at 90 and attacks.
        Game.Boot(RuntimePlatform.Android);
        Player_Control player = Arena();
        player.transform.position = Vector3.zero;

        Do("stick Move 1 0");
        Do("stick Atk 0 1");
        Do("wait 1");

        Assert.InRange(player.transform.position.x, 9, 11);
        Assert.Equal(90, player.angel_move, 1);
        Assert.True(player.anim.GetBool("a_Atk"));
    }

    [Fact]
    public void SummoningSpendsBoxesPutsHeroesInRingOrderAndStartsTheCooldown()
    {
        Player_Control player = Arena();
        BtnHero[] bar = Object.FindObjectsOfType<BtnHero>();
        // The six summon buttons are labelled with the number keys in order, so bar[i] belongs to
        // key Alpha(i+1).
        Assert.Equal(new[] { "Alpha1", "Alpha2", "Alpha3", "Alpha4", "Alpha5", "Alpha6" }, bar.Select(b => b.txt_hero.text));

        Do("key Alpha1");
        Do("key Alpha4");
        Do("wait 1");

        // Alpha1 costs 10 boxes and Alpha4 costs 30, so 1000 - 10 - 30 = 960; only the two buttons
        // used show their cooldown image.
        Assert.Equal(1000 - 10 - 30, player.player_box);
        Assert.Equal(new[] { "Gun3(Clone)", "Gun1(Clone)" }, Enumerable.Range(0, 2).Select(i => player.hero.GetChild(i).gameObject.name));
        Assert.Equal(player.vector3_Cicle[1], player.hero.GetChild(1).localPosition);
        Assert.True(bar[0].img_delay.gameObject.activeSelf && bar[3].img_delay.gameObject.activeSelf && !bar[1].img_delay.gameObject.activeSelf);

        // With 5 boxes, fewer than Alpha1's 10 and while its cooldown still runs, a second press
        // adds no hero and spends nothing.
        player.player_box = 5;
        Do("key Alpha1");
        Assert.Equal(2, player.hero.childCount);
        Assert.Equal(5, player.player_box);
    }

    [Fact]
    public void TheFourthRingHasSixteenEvenSlots()
    {
        Player_Control player = Arena();

        // Slots 24 to 39 form the fourth ring: 16 slots 22.5 degrees apart on radius 13, starting
        // at 45 degrees, with x from sine and y from cosine. Slot 24 is (9.192, 9.192); slot 28,
        // at 135 degrees, is (9.192, -9.192).
        for (int slot = 24; slot < 40; slot++)
        {
            float angle = (45 + (slot - 24) * 22.5f) * Mathf.Deg2Rad;
            Assert.Equal(13 * Mathf.Sin(angle), player.vector3_Cicle[slot].x, 3);
            Assert.Equal(13 * Mathf.Cos(angle), player.vector3_Cicle[slot].y, 3);
        }
    }

    [Fact]
    public void GunHeroesFireAlongTheAimWhileAttacking()
    {
        Player_Control player = Arena();
        Do("key Alpha1");
        Do("hold mousey 300");
        Do("hold mousex 800");
        Do("wait 1");
        // Fire1 is held only after the summoned hero has had a second to appear; then 60 frames of
        // 0.03 s (1.8 s) are sampled.
        Do("hold Fire1 1");
        Dictionary<ScrAmm, float> shots = new Dictionary<ScrAmm, float>();
        for (int frame = 0; frame < 60; frame++)
        {
            Do("wait 0.03");
            // TryAdd keeps each shot's x speed from the first frame it is seen, so a shot counts
            // once however long it lives.
            foreach (ScrAmm shot in Object.FindObjectsOfType<ScrAmm>().Where(a => a.player_ref == player.gameObject))
                shots.TryAdd(shot, shot.GetComponent<Rigidbody2D>().velocity.x);
        }

        Assert.True(shots.Count >= 2);
        Assert.All(shots.Values, speed => Assert.True(speed > 35));
    }

    [Fact]
    public void ShotsOfOtherShootersBreakEachOtherAndShotsOfOneShooterPass()
    {
        Player_Control player = Arena();
        GameObject other = new GameObject("Other");
        // Speed 0 keeps each shot where it is placed: mine and theirs overlap 0.4 apart, and the
        // player's other two overlap each other 10 units higher.
        ScrAmm mine = Fire(player.gameObject, new Vector3(300, 300, 0), 0);
        ScrAmm theirs = Fire(other, new Vector3(300.4f, 300, 0), 0);
        ScrAmm alsoMine = Fire(player.gameObject, new Vector3(300, 310, 0), 0);
        ScrAmm mineToo = Fire(player.gameObject, new Vector3(300.4f, 310, 0), 0);
        mine.hp = 5;
        theirs.hp = 10;

        Do("wait 0.1");

        Assert.True(mine == null);
        Assert.False(theirs == null);
        Assert.Equal(0, theirs.hp);
        Assert.False(alsoMine == null || mineToo == null);
    }

    [Fact]
    public void TheArenaStartsWithAHundredBoxesAndLetsMessagesInAfterASecond()
    {
        Arena();

        Assert.Equal(100, Tagged("Box").Length);
        Assert.False(PhotonNetwork.isMessageQueueRunning);
        Do("wait 1");
        Assert.True(PhotonNetwork.isMessageQueueRunning);
    }

    [Fact]
    public void TenHitsLeaveABoxTheEleventhBreaksItForThirtyBoxesAndItComesBack()
    {
        Player_Control player = Arena();
        // Each shot starts 10 units left of the box at speed 40 and reaches it in about 0.25 s, so
        // 0.4 s per hit gives it time to land.
        GameObject box = (GameObject)Object.Instantiate(Resources.Load("Box"), new Vector3(300, 300, 0), Quaternion.identity);
        Do("wait 0.1");

        for (int hit = 1; hit <= 10; hit++)
        {
            Fire(player.gameObject, new Vector3(290, 300, 0), 40);
            Do("wait 0.4");
        }
        Assert.True(box.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(1000, player.player_box);

        Fire(player.gameObject, new Vector3(290, 300, 0), 40);
        Do("wait 0.4");
        Assert.False(box.GetComponent<BoxCollider2D>().enabled || box.GetComponentInChildren<SpriteRenderer>().enabled);
        Assert.Equal(1030, player.player_box);
        Assert.Equal(2, player.player_score);

        // The broken box is still off 4.9 s after the break and back by 15.4 s.
        Do("wait 4.5");
        Assert.False(box.GetComponent<BoxCollider2D>().enabled);
        Do("wait 10.5");
        Assert.True(box.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void ABlockHeroTakesTheBoxItMeets()
    {
        Player_Control player = Arena();
        // Alpha3 summons a hero tagged "x"; a box placed on it is taken for 10 boxes and 1 score,
        // less than breaking one pays.
        Do("key Alpha3");
        Do("wait 1");
        Transform hero = player.hero.GetChild(0);
        Assert.Equal("x", hero.tag);

        int boxes = player.player_box, score = player.player_score;
        GameObject box = (GameObject)Object.Instantiate(Resources.Load("Box"), hero.position, Quaternion.identity);
        Do("wait 0.1");

        Assert.True(box == null);
        Assert.Equal(boxes + 10, player.player_box);
        Assert.Equal(score + 1, player.player_score);
    }
}
