/*
 * Draws a persistent menu as a state machine on showMenu, which OnGUI dispatches to one Display
 * method per state, scaled from a 1024x768 layout. Hosting starts a server, registers with the
 * master server and sends a buffered LoadLevel RPC. LoadLevel pauses client network traffic while
 * the "Multi" scene loads, then notifies every object. Joining goes through JoinableGames, which
 * polls PHPMasterServerConnect for hosts. Connection and master-server callbacks switch showMenu
 * to error screens, whose buttons return to state 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Sample_MainMenu : MonoBehaviour
{
	/// <summary>
	/// Parsed with int.Parse on hosting, so non-numeric text throws FormatException.
	/// </summary>
	public string portString = "25000";
	/// <summary>
	/// -1 is disabled, 0 top menu, 1 lobby, 2 host setup, 3 connecting, 4 connect failed, 5 generic
	/// error and 6 master-server error.
	/// </summary>
	private int showMenu = 1;
	/// <summary>
	/// Raised by one on each LoadLevel, so messages from earlier level prefixes are told apart.
	/// </summary>
	private int lastLevelPrefix = 0;
	private int singlePlayerLevel = 1;
	private int networkPlayerLevel = 2;
	private NetworkConnectionError connectionError;
	private string masterserverError = string.Empty;
	/// <summary>
	/// Seconds between host-list queries in JoinableGames.
	/// </summary>
	public float pollingTime = 5;
	private float lastRequested;
	
	private Vector2 scrollPosition;
	
	public virtual void Awake ()
	{
		// When a scene load creates a second copy, the new one resets the surviving menus to the
		// lobby and destroys itself.
		Sample_MainMenu[] menus = (Sample_MainMenu[])FindObjectsOfType(typeof(Sample_MainMenu));

		if (menus.Length > 1)
		{
			foreach (Sample_MainMenu m in menus)
			{
				if (m != gameObject)
				{
					((Sample_MainMenu)m.GetComponent(typeof(Sample_MainMenu))).ResetMenu();
				}
			}

			Destroy(gameObject);
		}

		else
		{
			DontDestroyOnLoad(this);
		}
	}
	
	public virtual void OnGUI ()
	{
		// On a 2048x1536 screen the scale is 2, so Rect(10, 300, ...) is drawn at (20, 600).
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3((Screen.width / 1024.0f), (Screen.height / 768.0f), 1));

		if (showMenu == 0)
		{
			// Returning to the top menu drops any live connection.
			if (Network.peerType != NetworkPeerType.Disconnected)
			{
				Network.Disconnect();
			}

			DisplayTopMenu();
		}

		else if (showMenu == 1)
		{
			DisplayLobbyMenu();
		}

		else if (showMenu == 2)
		{
			DisplayHostMenu();
		}

		else if (showMenu == 3)
		{
			DisplayConnectionAttempt();
		}

		else if (showMenu == 4)
		{
			DisplayConnectionFailed();
		}

		else if (showMenu == 5)
		{
			DisplayCrazyErrorState();
		}

		else if (showMenu == 6)
		{
			DisplayMasterServerFailed();
		}
	}
	
	public virtual void ResetMenu ()
	{
		showMenu = 1;
		enabled = true;
	}
	
	public virtual void DisableMenu ()
	{
		Debug.Log("Disabling menu");
		// -1 matches no branch in OnGUI, and disabling also stops OnGUI calls.
		showMenu = -1;
		enabled = false;
	}

	public virtual void DisplayTopMenu ()
	{
		if (GUI.Button(new Rect(10, 300, 200, 25), "Single Player"))
		{
			Application.LoadLevel(singlePlayerLevel);
			DisableMenu();
		}

		if (GUI.Button(new Rect(10, 350, 200, 25), "Multiplayer"))
		{
			showMenu = 1;
		}
	}

	public virtual void DisplayLobbyMenu ()
	{
		if (GUI.Button(new Rect(10, 300, 200, 25), "Start as Host"))
		{
			showMenu = 2;
		}

		// Window id 1 calls JoinableGames on each GUI pass to fill the window.
		GUI.Window(1, new Rect(300, 50, 600, 600), JoinableGames, "Join a Game");
	}
	
	public virtual void DisplayHostMenu ()
	{
		GUI.Label(new Rect(10, 300, 200, 25), "Game Name");
		PHPMasterServerConnect master = (PHPMasterServerConnect)GetComponent(typeof(PHPMasterServerConnect));
		// TextField returns the edited text each pass, which is stored back into master.gameName.
		master.gameName = GUI.TextField(new Rect(215, 300, 400, 25), master.gameName);

		if (GUI.Button(new Rect(110, 330, 100, 40), "Cancel"))
		{
			showMenu = 1;
		}

		if (GUI.Button(new Rect(325, 330, 100, 40), "Accept"))
		{
			// Allows 32 connections and uses NAT when the machine has no public address.
			Network.InitializeServer(32, int.Parse(portString), !Network.HavePublicAddress());
			MasterServer.RegisterHost(master.gameType, master.gameName, string.Empty);
			// Buffered, so clients connecting later also run LoadLevel, with a prefix one above
			// the last.
			networkView.RPC("LoadLevel", RPCMode.AllBuffered, networkPlayerLevel, lastLevelPrefix + 1);
		}
	}

	public virtual void DisplayConnectionAttempt ()
	{
		GUILayout.BeginArea(new Rect(100, 100, 600, 400), string.Empty, "Box");
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.Label("Attemping to connect...");
		GUILayout.Space(10);

		if (GUILayout.Button("Cancel"))
		{
			Network.Disconnect();
			showMenu = 0;
		}

		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
	
	public virtual void DisplayMasterServerFailed ()
	{
		GUILayout.BeginArea(new Rect(100, 100, 600, 400), string.Empty, "Box");
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.Label("Error with masterserver: " + masterserverError);
		GUILayout.Space(10);

		if (GUILayout.Button("Okay"))
		{
			showMenu = 0;
		}

		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}

	public virtual void DisplayCrazyErrorState ()
	{
		GUILayout.BeginArea(new Rect(100, 100, 600, 400), string.Empty, "Box");
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.Label("Mysterious Network Error...");
		GUILayout.Space(10);

		if (GUILayout.Button("Cancel"))
		{
			Network.Disconnect();
			showMenu = 0;
		}

		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
	
	public virtual void DisplayConnectionFailed ()
	{
		GUILayout.BeginArea(new Rect(100, 100, 600, 400), string.Empty, "Box");
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.Label("Error connecting: " + connectionError);
		GUILayout.Space(10);

		if (GUILayout.Button("Okay"))
		{
			showMenu = 0;
		}

		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
	
	[RPC]
	public virtual IEnumerator LoadLevel (int level, int levelPrefix)
	{
		Debug.Log("LOADLEVEL");
		DisableMenu();
		lastLevelPrefix = levelPrefix;

		if (Network.isClient)
		{
			// Pausing client sending and message handling keeps messages for the new level out
			// until it has loaded. The two yields below give the load frames to finish before they
			// resume.
			Network.SetSendingEnabled(0, false);
			Network.isMessageQueueRunning = false;
		}

		Network.SetLevelPrefix(levelPrefix);
		Application.LoadLevel("Multi");
		yield return null;
		yield return null;

		if (Network.isClient)
		{
			Network.isMessageQueueRunning = true;
			Network.SetSendingEnabled(0, true);
		}

		Debug.Log("load level network message sending");

		foreach (GameObject go in (GameObject[])FindObjectsOfType(typeof(GameObject)))
		{
			// DontRequireReceiver lets objects without an OnNetworkLevelLoaded handler be skipped
			// without error.
			go.SendMessage("OnNetworkLevelLoaded", SendMessageOptions.DontRequireReceiver);
		}

		Debug.Log("done sending");
	}

	public virtual void OnConnectedToServer ()
	{
		((MenuGame)GetComponent(typeof(MenuGame))).showM = 1;
		// The game's MenuGame takes over once connected.
		enabled = false;
	}

	public virtual void JoinableGames (int id)
	{
		PHPMasterServerConnect master = (PHPMasterServerConnect)GetComponent(typeof(PHPMasterServerConnect));

		// Queries once per pollingTime: with a request at 12.0 and a pollingTime of 5, the next
		// one goes after 17.0.
		if (Time.realtimeSinceStartup > lastRequested + pollingTime)
		{
			master.StartCoroutine_Auto(master.QueryPHPMasterServer(master.gameType));
			lastRequested = Time.realtimeSinceStartup;
		}

		HostData[] hosts = master.PollHostList();
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);

		// A null or empty list shows the no-games label.
		if (hosts == null || hosts.Length <= 0)
		{
			GUILayout.Label("No games currently available");
		}

		else
		{
			foreach (HostData host in hosts)
			{
				GUILayout.BeginHorizontal();
				string pass = null;
				
				if (host.passwordProtected)
				{
					pass = " - pass - ";
				}

				else
				{
					pass = " - no pass - ";
				}

				// A Ping to the host's first address is created each time the row is drawn.
				Ping ping = new Ping(host.ip[0]);
				GUILayout.Label(host.gameName + pass + host.connectedPlayers + "/" + host.playerLimit + " ping: " + ping.time.ToString(), GUILayout.Width(500));

				if (GUILayout.Button("Join"))
				{
					Debug.Log("Trying to connect to " + host.gameName);
					Network.Connect(host);
					// Hides the menu while connecting, and OnFailedToConnect re-enables it on
					// state 4.
					enabled = false;
				}

				GUILayout.EndHorizontal();
			}
		}

		GUILayout.EndScrollView();
	}

	public virtual void OnFailedToConnect (NetworkConnectionError error)
	{
		connectionError = error;
		showMenu = 4;
		enabled = true;
	}
	public virtual void OnFailedToConnectToMasterServer ()
	{
		// State 5 shows the generic network error screen.
		showMenu = 5;
	}
	public virtual void OnQueryMasterServerFailed ()
	{
		// DisplayMasterServerFailed shows this text in state 6, and the other master-server
		// callbacks set their own.
		masterserverError = "Failed to query masterserver";
		showMenu = 6;
	}
	public virtual void OnUpdateHostFailed ()
	{
		masterserverError = "Failed to update host on masterserver";
		showMenu = 6;
	}
	public virtual void OnRegisterHostFailed ()
	{
		masterserverError = "Failed to register host on masterserver";
		showMenu = 6;
	}
	public virtual void OnUpdatePlayersFailed ()
	{
		masterserverError = "Failed to update masterserver";
		showMenu = 6;
	}
	public virtual void OnUnregisterHostFailed ()
	{
		masterserverError = "Failed to unregister masterserver";
		showMenu = 6;
	}

	public virtual void OnServerInitialized ()
	{
		((MenuGame)GetComponent(typeof(MenuGame))).showM = 1;
		enabled = false;
	}
}
