using UnityEngine;
using UnityEngine.UI;

public class Player_Move : Photon.MonoBehaviour
{
    /// <summary>
    /// Holds only player_gold; Start and Update are empty.
    /// </summary>
    public float player_gold;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
