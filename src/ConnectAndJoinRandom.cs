/*
 * Runs the room lifecycle of a match. Start joins a random room online or creates one offline, a
 * failed random join creates an eight-player room, and joining spawns the local Player. Leaving a
 * room schedules a return to the room_name scene, and a disconnect picks a scene by internet
 * reachability. Btn_Exit turns the shown score into saved gold before leaving.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using Combu;
using System;

public class ConnectAndJoinRandom : Photon.MonoBehaviour
{
	private bool ConnectInUpdate = false;
	public bool AutoConnect = true;

	public static ConnectAndJoinRandom instance;

	public static ConnectAndJoinRandom In
    {
        get { return instance; }
    }

	private void exitGame()
	{
		PhotonNetwork.Disconnect();
	}

	public void Start()
	{
		instance = this;

		PhotonNetwork.BackgroundTimeout = 5;
		if (!PhotonNetwork.offlineMode)
		{
			PhotonNetwork.JoinRandomRoom();
		}
        else
        {
			PhotonNetwork.CreateRoom("room");
		}
	}

	private void Update()
	{
		if (!ConnectInUpdate && !PhotonNetwork.connected)
		{
			ConnectInUpdate = true;
		}
	}

	public virtual void OnJoinedLobby()
	{

	}

	public virtual void OnPhotonRandomJoinFailed()
	{
		RoomOptions ro = new RoomOptions();
		ro.MaxPlayers = 8;
		// A null name lets the server generate the room name.
		PhotonNetwork.CreateRoom(null, ro, null);
	}

	public virtual void OnFailedToConnectToPhoton(DisconnectCause cause)
	{
		Debug.LogError("Cause: " + cause);
	}

	public void OnLeftRoom()
	{
		// The guard stops repeated callbacks from stacking more than one scene change.
		if (!IsInvoking("goto_RmExit"))
		{
			Invoke("goto_RmExit", 2);
		}
		AdsShow();
		Debug.Log("OnLeftRoom");
	}

	public void OnDisconnectedFromPhoton()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Application.LoadLevel("room_start");

		}
		else
		{
			Application.LoadLevel("room_name");
		}
	}

	public void goto_RmExit()
	{
		PhotonNetwork.LoadLevel("room_name");
	}

	private void OnApplicationPause()
	{
		if (PhotonNetwork.isMasterClient && PhotonNetwork.otherPlayers.Length > 0)
		{
			// Hands master-client duty to the next player before this app pauses.
			PhotonNetwork.SetMasterClient(PhotonNetwork.player.GetNext());
		}

		Debug.Log("Pause");
	}

	public void saveHttps()
	{
		if (CombuManager.isInitialized)
		{
			if (CombuManager.localUser.state.ToString() == "Playing")
			{
				CombuManager.localUser.appCustomData["gold"] = PlayerPrefs.GetInt("gold");
				CombuManager.localUser.Update((success, error) => {
					if (success)
					{
						Debug.Log("Saved");
					}
					else
					{
						Debug.Log("Failed: " + error);
					}
				});
			}
		}
	}

	public void Btn_Exit()
	{
		// Gold earned is a tenth of the displayed score, capped at 300: e.g. 1200 gives 120 and
		// 4500 gives 300. int.Parse throws if the text isn't a whole number.
		int score = int.Parse(UI_Hero.In.txt_score.text) / 10;

		if (score >= 300)
		{
			PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") + 300);
		}
		else
		{
			PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") + score);
		}

		saveHttps();

		if (!PhotonNetwork.offlineMode)
		{
			PhotonNetwork.LeaveRoom(true);
		}
        else
        {
			// Offline, all networked objects are destroyed before leaving.
			PhotonNetwork.DestroyAll();
			PhotonNetwork.LeaveRoom(true);
		}

	}

	public void AdsShow()
	{
		if (PlayerPrefs.GetInt("test") % 2 == 0)
		{

		}
		PlayerPrefs.SetInt("test", PlayerPrefs.GetInt("test") + 1);
	}

	public void OnJoinedRoom()
	{
		Vector3 pos = new Vector3(UnityEngine.Random.Range(-200, 200), UnityEngine.Random.Range(-200, 200), 0);
		// AdsShow raises the "test" counter each time a room is left; when it equals 1, the Player
		// spawns at the origin instead of the random spot.
		if (PlayerPrefs.GetInt("test") == 1)
		{
			PhotonNetwork.Instantiate("Player", Vector3.zero, Quaternion.identity, 0);
		}
        else
		{
			PhotonNetwork.Instantiate("Player", pos, Quaternion.identity, 0);
		}
	}
}
