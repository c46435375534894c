/*
 * Checks fights in the arena: AI bots joining, summoning and aiming, shots hurting AI, heroes and
 * the player, what a kill pays the shooter's owner, the ranking board, the end panel and its exit,
 * master hand-over and the AI's network state. Kills are staged by setting a target's hp low and
 * placing a stationary shot on it with Fire, then waiting a tenth of a second. A shooter made by
 * Gone() is already destroyed, which gives the path where no one is paid.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : Play
{
    [Fact]
    public void AIComeUpToTheLimitSummonFromTheirBoxesAndLockTheNearestPlayer()
    {
        // The raised hp keeps AI attacks from ending the test, and standing 10 units from the
        // first AI makes it the target that AI locks.
        Player_Control player = Arena(withAI: true);
        player.player_hp = 100000;
        AI_Control ai = Object.FindObjectsOfType<AI_Control>().First();
        int boxes = ai.player_box;
        player.transform.position = ai.transform.position + new Vector3(10, 0, 0);

        Do("wait 4.5");
        Assert.True(ai.hero.childCount > 0);
        // Summoning costs boxes, so after 4.5 s the AI holds no more than it started with.
        Assert.True(ai.player_box < boxes + 1);
        Assert.Equal("Player", ai.lock_tranform.tag);
        Assert.True(ai.anim.GetBool("a_Atk"));

        // Over 12 seconds the number of Player-tagged objects must reach 6 and never pass it.
        int most = 0;
        for (int second = 0; second < 12; second++)
        {
            Do("wait 1");
            most = System.Math.Max(most, Tagged("Player").Length);
        }
        Assert.Equal(6, most);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AKilledAIRewardsTheShootersOwnerAndTakesItsHeroes(bool shooterGone)
    {
        Player_Control player = Arena();
        AI_Control ai = Bot(new Vector3(300, 300, 0));
        Do("wait 2");
        Transform[] heroes = Enumerable.Range(0, ai.hero.childCount).Select(i => ai.hero.GetChild(i)).ToArray();
        Assert.NotEmpty(heroes);
        // Hp 15 needs two hits: the first leaves 5, so one shot does 10, and the second kills.
        ai.player_hp = 15;

        Fire(player.gameObject, ai.transform.position, 0);
        Do("wait 0.1");
        Assert.Equal(5, ai.player_hp);

        Fire(shooterGone ? Gone() : player.gameObject, ai.transform.position, 0);
        Do("wait 0.1");
        Assert.True(ai == null);
        Assert.All(heroes, hero => Assert.True(hero == null));
        // A kill by a shooter already gone pays nobody; otherwise the player gets 10 boxes and 10
        // score.
        Assert.Equal(shooterGone ? 1000 : 1000 + 10, player.player_box);
        Assert.Equal(shooterGone ? 0 : 10, player.player_score);
    }

    [Fact]
    public void ShotsHurtHeroesOfOtherLeaders()
    {
        Player_Control player = Arena();
        Do("key Alpha1");
        Do("wait 1");
        Hero_Control hero = player.hero.GetChild(0).GetComponent<Hero_Control>();

        // Both shots land together on the player's own hero; the expected 20 counts only the hit
        // from Other, since the owner's shot does not hurt it.
        Fire(new GameObject("Other"), hero.transform.position, 0);
        Fire(player.gameObject, hero.transform.position, 0);
        Do("wait 0.1");

        Assert.Equal(20, hero.hero_hp);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AKilledPlayerSeesTheEndPanelRewardsTheAIAndLeavesAfter45Seconds(bool shooterGone)
    {
        Player_Control player = Arena();
        AI_Control ai = Bot(new Vector3(300, 300, 0));
        Do("wait 0.1");
        int score = ai.player_score;
        player.player_hp = 10;

        Fire(shooterGone ? Gone() : ai.gameObject, player.transform.position, 0);
        Do("wait 0.1");

        Assert.True(player == null);
        Assert.True(UI_Hero.In.panel_end.activeSelf);
        Assert.Equal(shooterGone ? score : score + 50, ai.player_score);
        // The panel keeps the arena for about 45 s: the lobby is not back after 44 s but is after
        // 45.5.
        Do("wait 44");
        Assert.True(Connect_Lobby.In == null);
        Do("wait 1.5");
        Assert.False(Connect_Lobby.In == null);
    }

    [Fact]
    public void TheBoardListsPlayersAndAIByScoreWithMasterAndLocalMarks()
    {
        Player_Control player = Arena(withAI: true);
        player.player_hp = 100000;
        player.player_score = 5000;
        // Seven seconds let the board refresh. Bob's line has a leading space where the marks
        // would go, and the local master's is prefixed "♔ ⭐". Scores are parsed after the last " -
        // " and must be descending, with AI filling five lines.
        Do("join Bob");
        PhotonNetwork.otherPlayers[0].SetScore(7000);
        Do("wait 7");

        string[] board = Enumerable.Range(1, 5).Select(i => Game.Find<UnityEngine.UI.Text>("Rank" + i).text).ToArray();
        Assert.Equal(" Bob - 7000", board[0]);
        Assert.Equal("♔ ⭐" + player.player_name + " - 5000", board[1]);
        int[] scores = board.Where(line => line != "").Select(line => int.Parse(line.Split(" - ").Last())).ToArray();
        Assert.Equal(scores.OrderByDescending(s => s), scores);
        Assert.Equal(5, scores.Length);
    }

    [Theory]
    [InlineData(4570, 800)]
    [InlineData(1230, 623)]
    public void ExitTurnsATenthOfTheScoreIntoGoldUpTo300AndGoesToTheLobby(int score, int gold)
    {
        Player_Control player = Arena();
        Do("wait 4.3");
        player.player_score = score;
        UI_Hero.In.panel_end.active = true;
        Do("wait 0.1");

        Do("click Exit");
        Assert.Equal(gold, PlayerPrefs.GetInt("gold"));
        Assert.False(PhotonNetwork.inRoom);
        Do("wait 1.6");
        Assert.Equal("ConnectedToMaster", Game.Find<UnityEngine.UI.Text>("Rank1").text);
        Do("wait 0.5");
        Assert.Contains("Canvas/Gold: " + gold + "G", Do("show"));
    }

    [Fact]
    public void TheMasterClosesAPlayerWithNoObjectAndHandsOverOnPause()
    {
        Player_Control player = Arena();
        player.player_hp = 100000;
        Do("join Bob");
        // As master, the player closes Bob, who has no player object, within 20.5 s; pausing later
        // hands the master role to Carl.
        player.gameObject.SendMessage("setMaster");
        Do("wait 20.5");
        Assert.Single(PhotonNetwork.playerList);

        Do("join Carl");
        Do("pause");
        Assert.False(PhotonNetwork.isMasterClient);
        Assert.True(PhotonNetwork.otherPlayers[0].IsMasterClient);
    }

    [Fact]
    public void AIStateIsWrittenAndReadBackInOrder()
    {
        Arena();
        AI_Control sender = Bot(new Vector3(300, 300, 0)), receiver = Bot(new Vector3(-300, 300, 0));
        Do("wait 0.1");
        sender.player_hp = 42;
        sender.player_score = 7;

        // The written stream's bytes feed a reading stream for a second AI, so fields must be read
        // in the order they were written.
        PhotonStream written = new PhotonStream(true, null);
        sender.OnPhotonSerializeView(written, new PhotonMessageInfo());
        receiver.OnPhotonSerializeView(new PhotonStream(false, written.ToArray()), new PhotonMessageInfo());

        Assert.Equal(42, receiver.player_hp);
        Assert.Equal(7, receiver.player_score);
    }
}
