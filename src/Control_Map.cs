/*
 * Sets up a match scene. Start pauses Photon's message queue, picks the AI cap for online or
 * offline mode, starts the AI spawner and scatters 100 boxes, then resumes the queue a second
 * later. The master client adds one scene-owned AI every 2 seconds while fewer Player-tagged
 * objects exist than the cap.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Control_Map : Photon.MonoBehaviour
{
    public int maxAI_Online;
    public int maxAI_Offline;
    private int MaxAI;
    
    void Start()
    {
        PhotonNetwork.isMessageQueueRunning = false;

        if (!PhotonNetwork.offlineMode)
        {
            MaxAI = maxAI_Online;
        }
        else
        {
            MaxAI = maxAI_Offline;
        }

        StartCoroutine("CrePlayer");
        newGame();
    }

    IEnumerator CreBox()
    {
        while (true)
        {
            if (GameObject.FindGameObjectsWithTag("Box").Length < 0)
            {
                Instantiate(Resources.Load("Box"), new Vector3(Random.Range(-100, 100), Random.Range(-100, 100), 0), Quaternion.identity);
            }
            yield return new WaitForSeconds(0.3f);
        }

    }


    void newGame()
    {

        for (int i = 0; i < 100; i++)
        {
            // Plain Instantiate, so each client places its own random boxes within -100 to 99.
            Instantiate(Resources.Load("Box"), new Vector3(Random.Range(-100, 100), Random.Range(-100, 100), 0), Quaternion.identity);
        }

        Invoke("resumeMessageQueue", 1);
    }

    void resumeMessageQueue()
    {
        PhotonNetwork.isMessageQueueRunning = true;
    }

    [PunRPC]
    void C_box(Vector3 po)
    {
        Instantiate(Resources.Load("Box"), po, Quaternion.identity);
    }

    IEnumerator CrePlayer()
    {
        while (true)
        {
           
            if (PhotonNetwork.inRoom && PhotonNetwork.isMasterClient && GameObject.FindGameObjectsWithTag("Player").Length < MaxAI)
            {
                // The name is a fixed prefix plus a number from 100 to 999, read back by
                // AI_Control.Start as data[0].
                object[] instantiationData = new object[] {
                "玩家" + Random.RandomRange(100,1000)
                };
                PhotonNetwork.InstantiateSceneObject("AI001", new Vector3(Random.Range(-80, 80), Random.Range(-80, 80), 0), 
                    Quaternion.identity, 0, instantiationData);
            }

          

            yield return new WaitForSeconds(2);
        }
    }



}
