using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the host afresh (the engine's state is static) and plays through its commands.</summary>
public abstract class Play
{
    protected Play() => Game.Boot();

    protected static string Do(string line) => Game.Run(line);

    /// <summary>Lobby, then Play: the offline arena with the local player; AI come only when asked for.</summary>
    protected static Player_Control Arena(bool withAI = false)
    {
        Do("load room_name");
        Do("click Play");
        if (!withAI) Game.Find<Control_Map>("Map").maxAI_Offline = 0;
        Do("wait 0.1");
        return UI_Hero.In.player;
    }

    protected static ScrAmm Fire(GameObject shooter, Vector3 from, float speed)
    {
        GameObject bullet = (GameObject)Object.Instantiate(Resources.Load("Amm"), from, Quaternion.identity);
        bullet.GetComponent<ScrAmm>().player_ref = shooter;
        bullet.GetComponent<Rigidbody2D>().velocity = new Vector2(speed, 0);
        return bullet.GetComponent<ScrAmm>();
    }

    /// <summary>A shooter that has left: destroyed, a frame gone by.</summary>
    protected static GameObject Gone()
    {
        GameObject shooter = new GameObject("Gone");
        Object.Destroy(shooter);
        Do("wait 0.05");
        return shooter;
    }

    protected static AI_Control Bot(Vector3 at) =>
        PhotonNetwork.InstantiateSceneObject("AI001", at, Quaternion.identity, 0, new object[] { "Bot" }).GetComponent<AI_Control>();

    protected static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);
}
