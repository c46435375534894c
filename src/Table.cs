/*
 * Refreshes a scoreboard every 3 seconds. In a room, it gathers each Photon player's score,
 * tagging the master with a crown and the local player with a star, and adds AI_Control bots found
 * on Player-tagged objects. It then sorts the entries by score and writes the best ones into text
 * rows. Outside a room, the first row shows the connection state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class Table : MonoBehaviour
{
    public GameObject[] info_player_obj;
    public int top;
    // Use this for initialization
    void Start()
    {
        StartCoroutine("Load_Score");
    }
    /// <summary>
    /// Started once from Start and loops for the component's lifetime.
    /// </summary>
    IEnumerator Load_Score()
    {
        while(true)
        {
            if (PhotonNetwork.inRoom)
            {
                List<Table_score> list_score_room = new List<Table_score>();
                foreach (var player in PhotonNetwork.playerList)
                {
                    int score = player.GetScore();
                    string master = player.IsMasterClient ? "♔" : "";
                    string local = player.IsLocal ? "⭐" : "";
                    // The format yields "♔ ⭐Name" for a local master; players who are not master
                    // start with a space.
                    string name = string.Format("{0} {1}", master, local + player.NickName);


                    list_score_room.Add(new Table_score() { info_player = name, score = score });

                }

                GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
                for (int i = 0; i < players.Length; i++)
                {
                    if (players[i].GetComponent<AI_Control>() != null)
                    {
                        int score = players[i].transform.GetComponent<AI_Control>().player_score;
                        string name = players[i].transform.GetComponent<AI_Control>().player_name;
                        list_score_room.Add(new Table_score() { info_player = name, score = score });
                    }
                }



                // Highest score first; players with equal scores keep their gathering order, since
                // OrderByDescending is stable.
                var sortedList = list_score_room.OrderByDescending(s => s.score);

                int ln = 0;
                // Fills at most top rows, so top must not exceed info_player_obj.Length. With 5
                // entries, top 3 and 8 rows, rows 0 to 2 get text and ln ends at 3.
                for (; ln < sortedList.Count(); ln++)
                {
                    if (ln == top)
                    {
                        break;
                    }
                    info_player_obj[ln].GetComponent<Text>().text = string.Format("{0} - {1}", sortedList.ElementAt(ln).info_player, sortedList.ElementAt(ln).score);
                }
                // Clears every row after the last filled one, so entries that have left do not
                // linger.
                for (; ln < info_player_obj.Length; ln++)
                {
                    info_player_obj[ln].GetComponent<Text>().text = string.Empty;
                }
            }
            else
            {
                info_player_obj[0].GetComponent<Text>().text = PhotonNetwork.connectionStateDetailed.ToString();
            }

            yield return new WaitForSeconds(3);
        }
    }
    public struct Table_score
    {
        public string info_player;
        public int score;
    }
}
