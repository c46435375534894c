/*
 * Covers the start scene's settings (sound, effects, rating, frame rate), the arena minimap, the
 * dice board and a projectile's transform matrix. Each test begins in the start scene booted by
 * Play; some boot again for another platform or load another scene.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OtherTests : Play
{
    [Fact]
    public void TheSoundToggleMutesShowsItsButtonAndIsKept()
    {
        // Muting is stored, so it outlasts reloading the start scene; unmuting stores "audio" as
        // 0.
        Do("click Sound");
        Assert.Equal(0, AudioListener.volume);
        Assert.True(Game.Find<Transform>("SoundOff") != null);

        Do("load room_start");
        Assert.Equal(0, AudioListener.volume);
        Do("click Sound");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("audio"));
    }

    [Fact]
    public void EffectsSpawnOnlyWhileTheToggleIsOn()
    {
        Player_Control player = Arena();
        Fire(player.gameObject, new Vector3(300, 300, 0), 0);
        Do("wait 0.1");
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.gameObject.name == "Spark(Clone)");

        // Turning Effects off in the start scene stops the spark that the same shot left before.
        Do("load room_start");
        Do("click Effects");
        player = Arena();
        Fire(player.gameObject, new Vector3(300, 300, 0), 0);
        Do("wait 0.1");
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.gameObject.name == "Spark(Clone)");
    }

    [Fact]
    public void RateOpensTheStoreAddress()
    {
        Game.Boot(RuntimePlatform.IPhonePlayer);
        // The console is captured to read the printed address and restored in finally, so a
        // failing click cannot leave later tests writing into this buffer.
        StringWriter output = new StringWriter();
        TextWriter console = System.Console.Out;
        System.Console.SetOut(output);
        try
        {
            Do("click Rate");
        }
        finally
        {
            System.Console.SetOut(console);
        }
        Assert.Contains("open https://itunes.apple.com/", output.ToString());
    }

    [Fact]
    public void TheStartSetsThirtyFramesASecond()
    {
        // Booting alone runs the start scene, which sets 30 frames a second and vSync off.
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(0, QualitySettings.vSyncCount);
    }

    [Fact]
    public void TheMiniMapCameraDrawsIntoTheRawImage()
    {
        Arena();
        MiniMap map = Game.Find<MiniMap>("MiniMap");

        Assert.NotNull(map.rt);
        Assert.Same(map.rt, map.cam.targetTexture);
        Assert.Same(map.rt, map.rawimage.texture);
    }

    [Fact]
    public void TheDiceAreReadShownAndTheTokenWalksTheirSumRoundTheBoard()
    {
        Do("load room_board");
        Control_Game game = Control_Game.In;
        // Starting on home 15 of 16 makes the walk wrap: a sum of 7 ends on (15 + 7) % 16 = 6.
        game.Num_Home = 15;
        game.player.transform.position = Map_Control.In.home[15].transform.position;
        Do("wait 3");
        Assert.True(game.panel_Roll.activeSelf);

        Do("click Roll");
        Assert.Equal(3, Tagged("Dice").Length);
        // Six seconds let the dice settle before their points are compared with the three UI dice
        // and the shown sum.
        Do("wait 6");
        int[] read = Tagged("Dice").Select(d => d.GetComponent<Scr_Dice>().point).ToArray();
        UIImageDice[] shown = new[] { game.ui_dice1, game.ui_dice2, game.ui_dice3 }.Select(d => d.GetComponent<UIImageDice>()).ToArray();
        Assert.Equal(read, shown.Select(d => d.point));
        Assert.All(shown.Where(d => d.point > 0), d => Assert.Equal("face" + d.point, d.GetComponent<Image>().sprite.name));
        Assert.Equal(read.Sum().ToString(), game.panel_ShowDice.GetComponentInChildren<Text>().text);

        Do("wait 14");
        Assert.Equal((15 + read.Sum()) % 16, game.Num_Home);
        Assert.InRange(Vector3.Distance(Map_Control.In.home[game.Num_Home].transform.position, game.player.transform.position), 0, 0.1f);
        Assert.Empty(Tagged("Dice"));

        // A shake tilts the die sideways as well as turning it.
        Scr_Dice die = ((GameObject)Object.Instantiate(Resources.Load("Dice"), Vector3.zero, Quaternion.identity)).GetComponent<Scr_Dice>();
        Do("wait 0.05");
        // Assert.Contains stops at the first of up to three shakes that tips the die's up more
        // than about 8 degrees from world up (dot below 0.99).
        Assert.Contains(Enumerable.Range(0, 3), shake => { die.Shack(); return Vector3.Dot(die.transform.up, Vector3.up) < 0.99f; });
    }

    [Theory]
    [InlineData(0, 0, 0, 4)]
    [InlineData(180, 0, 0, 6)]
    [InlineData(-90, 0, 0, 1)]
    [InlineData(90, 0, 0, 3)]
    [InlineData(0, 0, 90, 5)]
    [InlineData(0, 0, -90, 2)]
    public void ADieReadsTheFaceThatPointsUp(float x, float y, float z, int face)
    {
        Do("load room_board");
        GameObject die = (GameObject)Object.Instantiate(Resources.Load("Dice"), Vector3.zero, Quaternion.Euler(x, y, z));

        Assert.Equal(face, die.GetComponent<Scr_Dice>().CalcSideUp());
    }

    [Fact]
    public void AProjectilesMatrixTakesItsPositionRotationAndScale()
    {
        // The matrix is translation times rotation times scale: 90 degrees about z with scale 2
        // gives rows (0, -2, 0), (2, 0, 0), (0, 0, 2) in the upper block, the position fills the
        // last column, and the bottom row is 0 0 0 1. Values are rounded to 4 places because cos
        // 90° is not exactly 0 in float.
        ProjectileData shot = new ProjectileData { pos = new Vector3(1, 2, 3), rot = Quaternion.Euler(0, 0, 90), scale = new Vector3(2, 2, 2) };

        Matrix4x4 m = shot.renderData;

        Assert.Equal(new[] { 0f, -2, 0, 1, 2, 0, 0, 2, 0, 0, 2, 3, 0, 0, 0, 1 },
            new[] { m.m00, m.m01, m.m02, m.m03, m.m10, m.m11, m.m12, m.m13, m.m20, m.m21, m.m22, m.m23, m.m30, m.m31, m.m32, m.m33 }.Select(v => (float)System.Math.Round(v, 4)));
    }
}
