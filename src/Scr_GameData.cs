/*
 * Settings asset that holds the verPhoton string, a hero prefab with box, gold and delay values
 * for each hero, key bindings and colors, all reached through the lazily loaded In accessor.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "GameSetting")]
public class Scr_GameData : ScriptableObject
{
    public static Scr_GameData instance;
    [SerializeField]
    public string verPhoton;
    [SerializeField]
    public List<herogame_data> hero_data = new List<herogame_data>();
    public KeyCode[] KeyHero;
    public Color[] color;

    [System.Serializable]
    public class herogame_data
    {
        public GameObject objHero;
        [Space, Header("สร้างใช้ไรบ้าง"), Range(0, 200)] public int box;
        [Range(0, 10000)] public int gold;
        [Range(0, 10)] public float delay;

    }

    public static Scr_GameData In
    {
        get
        {
            if (instance == null)
            {
                // On first access this loads the GameSetting asset from Resources and caches it,
                // and the value stays null if no asset of this type is found.
                instance = Resources.Load("GameSetting") as Scr_GameData;
            }

            return instance;
        }
    }
}
