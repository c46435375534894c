/*
 * Checks the lobby scene: first-start defaults, buying heroes with gold, syncing to a signed-in
 * Combu account, choosing a server, naming, and the Play, Back and TestGame buttons. The shop is
 * read through Prices(), whose i-th entry the tests take as hero i's price.
 */
using System.Linq;
using Combu;
using UnityEngine;
using Xunit;

public class LobbyTests : Play
{
    /// <summary>
    /// Owned heroes show an empty price, so the array still has one entry per hero.
    /// </summary>
    static string[] Prices() =>
        Object.FindObjectsOfType<UnityEngine.UI.Text>().Where(t => t.gameObject.name == "Price").Select(t => t.text).ToArray();

    [Fact]
    public void FirstStartGivesGoldFreeHeroesAShopAndHidesTheServers()
    {
        // A first start gives 500 gold, heroes 0 to 5 free, a name of 玩家 and three digits, server
        // eu, and the connecting and server panels hidden.
        Do("load room_name");

        Assert.Contains("Canvas/Gold: 500G", Do("show"));
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 0, 0 }, Enumerable.Range(0, 8).Select(i => PlayerPrefs.GetInt("hero" + i)));
        Assert.Matches("^玩家[0-9]{3}$", Connect_Lobby.In.inputName.text);
        Assert.Equal("eu", Connect_Lobby.In.dropboxSV.captionText.text);
        Assert.Equal(new[] { "", "", "", "", "", "", "300G", "800G" }, Prices());
        Assert.False(Connect_Lobby.In.panel_connecting.activeSelf || Connect_Lobby.In.obj_server0.activeSelf || Connect_Lobby.In.obj_server1.activeSelf);
    }

    [Fact]
    public void BuyingTakesTheGoldOnlyWhenThereIsEnough()
    {
        Do("load room_name");

        // The seventh BuyHero button buys hero6 for 300 (500 - 300 = 200); the eighth asks 800,
        // more than is left, and changes nothing.
        Do("click BuyHero(Clone) 7");
        Assert.Equal(1, PlayerPrefs.GetInt("hero6"));
        Assert.Equal(200, PlayerPrefs.GetInt("gold"));
        Assert.Equal("", Prices()[6]);

        Do("click BuyHero(Clone) 8");
        Assert.Equal(0, PlayerPrefs.GetInt("hero7"));
        Assert.Equal(200, PlayerPrefs.GetInt("gold"));
        Assert.Equal("800G", Prices()[7]);
        Assert.Equal(8, Prices().Length);
    }

    [Fact]
    public void SignedInPlayingPushesGoldAndBoughtHeroesToTheAccount()
    {
        // For a signed-in Playing user, gold and bought heroes go into appCustomData: 500, then
        // 200 after the buy, then 300 once an exit with score 1000 adds a tenth.
        CombuManager.isInitialized = true;
        CombuManager.localUser = new User { state = UserState.Playing };
        Do("load room_name");
        Assert.Equal(500, CombuManager.localUser.appCustomData["gold"]);

        Do("click BuyHero(Clone) 7");
        Assert.Equal(1, CombuManager.localUser.appCustomData["hero6"]);
        Assert.Equal(200, CombuManager.localUser.appCustomData["gold"]);

        Do("click Play");
        Do("wait 0.1");
        UI_Hero.In.player.player_score = 1000;
        UI_Hero.In.panel_end.active = true;
        Do("wait 0.1");
        Do("click Exit");
        Assert.Equal(300, CombuManager.localUser.appCustomData["gold"]);
    }

    [Fact]
    public void AServerChoiceIsStoredAndTheLobbyLoadsAgain()
    {
        Do("load room_name");
        Connect_Lobby first = Connect_Lobby.In;

        // Choosing the second server stores "us" and reloads the lobby, destroying the first
        // instance.
        Do("pick Server 1");
        Do("wait 0.1");

        Assert.Equal("us", PlayerPrefs.GetString("server"));
        Assert.True(first == null);
        Assert.Equal("us", Connect_Lobby.In.dropboxSV.captionText.text);
    }

    /// <summary>
    /// An empty name is replaced by a generated 玩家 name; either way it is saved, used as the
    /// network nickname and given to the arena player.
    /// </summary>
    [Theory]
    [InlineData("", "^玩家[0-9]{3}$")]
    [InlineData("Ann", "^Ann$")]
    public void PlaySavesTheNameAndOpensTheArena(string typed, string saved)
    {
        Do("load room_name");
        Do("type Name " + typed);

        Do("click Play");
        Do("wait 0.1");

        Assert.Matches(saved, PlayerPrefs.GetString("name"));
        Assert.Equal(PlayerPrefs.GetString("name"), PhotonNetwork.player.NickName);
        Assert.True(Connect_Lobby.In == null);
        Assert.Equal(PhotonNetwork.player.NickName, UI_Hero.In.player.player_name);
    }

    [Fact]
    public void BackDisconnectsAndGoesToTheStart()
    {
        Do("load room_name");

        // Back leaves offline mode and loads the start scene, recognised by its Sound button.
        Do("click Back");
        Do("wait 0.1");

        Assert.True(Connect_Lobby.In == null);
        Assert.False(PhotonNetwork.offlineMode);
        Assert.NotNull(Game.Find<scr_audioMute>("Sound"));
    }

    [Fact]
    public void TheTestGameSpawnsAtTheOriginWithoutTheBoxStart()
    {
        Do("load room_name");
        Do("click TestGame");
        Do("click Play");
        Do("wait 0.1");

        Assert.Equal(Vector3.zero, UI_Hero.In.player.transform.position);
        Assert.Equal(0, UI_Hero.In.player.player_box);
    }
}
