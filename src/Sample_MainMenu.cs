using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class Sample_MainMenu : MonoBehaviour
{
	public string portString = "25000";
	private int showMenu = 1;
	private int lastLevelPrefix = 0;
	private int singlePlayerLevel = 1;
	private int networkPlayerLevel = 2;
	private NetworkConnectionError connectionError;
	private string masterserverError = string.Empty;
	public float pollingTime = 5;
	private float lastRequested;
	
	private Vector2 scrollPosition;
	
	public virtual void Awake ()
	{
		var _menus_ = ((Sample_MainMenu[])(UnityEngine.Object.FindObjectsOfType(typeof(Sample_MainMenu))));

		if (((int)(Extensions.get_length(((System.Array)(_menus_))))) > 1)
		{
			foreach (Sample_MainMenu _m_ in _menus_)
			{
				if (((UnityEngine.Object)(_m_)) != ((UnityEngine.Object)(gameObject)))
				{
					((Sample_MainMenu)(((Component)(_m_)).GetComponent(typeof(Sample_MainMenu)))).ResetMenu();
				}
			}

			UnityEngine.Object.Destroy(((UnityEngine.Object)(gameObject)));
		}

		else
		{
			UnityEngine.Object.DontDestroyOnLoad(((UnityEngine.Object)(this)));
		}
	}
	
	public virtual void OnGUI ()
	{
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3((Screen.width / 1024.0f), (Screen.height / 768.0f), 1));

		if (showMenu == 0)
		{
			if (UnityEngine.Network.peerType != NetworkPeerType.Disconnected)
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
		((Behaviour)(this)).enabled = true;
	}
	
	public virtual void DisableMenu ()
	{
		Debug.Log("Disabling menu");
		showMenu = -1;
		((Behaviour)(this)).enabled = false;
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

		GUI.Window(1, new Rect(300, 50, 600, 600), JoinableGames, "Join a Game");
	}
	
	public virtual void DisplayHostMenu ()
	{
		GUI.Label(new Rect(10, 300, 200, 25), "Game Name");
		var _master_ = ((PHPMasterServerConnect)(((Component)(this)).GetComponent(typeof(PHPMasterServerConnect))));
		_master_.gameName = GUI.TextField(new Rect(215, 300, 400, 25), _master_.gameName);

		if (GUI.Button(new Rect(110, 330, 100, 40), "Cancel"))
		{
			showMenu = 1;
		}

		if (GUI.Button(new Rect(325, 330, 100, 40), "Accept"))
		{
			Network.InitializeServer(32, ((int)(UnityBuiltins.parseInt(portString))), !UnityEngine.Network.HavePublicAddress());
			UnityEngine.MasterServer.RegisterHost(_master_.gameType, _master_.gameName, string.Empty);
			((NetworkView)(((Component)(this)).networkView)).RPC("LoadLevel", RPCMode.AllBuffered, networkPlayerLevel, lastLevelPrefix + 1);
		}
	}

	public virtual void DisplayConnectionAttempt ()
	{
		GUILayout.BeginArea(new Rect(100, 100, 600, 400), string.Empty, ((GUIStyle)("Box")));
		GUILayout.BeginHorizontal(new GUILayoutOption[]{});
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical(new GUILayoutOption[]{});
		GUILayout.FlexibleSpace();
		GUILayout.Label("Attemping to connect...", new GUILayoutOption[]{});
		GUILayout.Space(10);

		if (GUILayout.Button("Cancel", new GUILayoutOption[]{}))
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
		GUILayout.BeginArea(new Rect(100, 100, 600, 400), string.Empty, ((GUIStyle)("Box")));
		GUILayout.BeginHorizontal(new GUILayoutOption[]{});
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical(new GUILayoutOption[]{});
		GUILayout.FlexibleSpace();
		GUILayout.Label(RuntimeServices.op_Addition("Error with masterserver: ", masterserverError), new GUILayoutOption[]{});
		GUILayout.Space(10);

		if (GUILayout.Button("Okay", new GUILayoutOption[]{}))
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
		GUILayout.BeginArea(new Rect(100, 100, 600, 400), string.Empty, ((GUIStyle)("Box")));
		GUILayout.BeginHorizontal(new GUILayoutOption[]{});
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical(new GUILayoutOption[]{});
		GUILayout.FlexibleSpace();
		GUILayout.Label("Mysterious Network Error...", new GUILayoutOption[]{});
		GUILayout.Space(10);

		if (GUILayout.Button("Cancel", new GUILayoutOption[]{}))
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
		GUILayout.BeginArea(new Rect(100, 100, 600, 400), string.Empty, ((GUIStyle)("Box")));
		GUILayout.BeginHorizontal(new GUILayoutOption[]{});
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical(new GUILayoutOption[]{});
		GUILayout.FlexibleSpace();
		GUILayout.Label(RuntimeServices.op_Addition("Error connecting: ", ((object)(connectionError))), new GUILayoutOption[]{});
		GUILayout.Space(10);

		if (GUILayout.Button("Okay", new GUILayoutOption[]{}))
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
		lastLevelPrefix = ((int)(levelPrefix));

		if (UnityEngine.Network.isClient)
		{
			Network.SetSendingEnabled(0, false);
			UnityEngine.Network.isMessageQueueRunning = false;
		}

		Network.SetLevelPrefix(((int)(levelPrefix)));
		Application.LoadLevel("Multi");
		yield return null;
		yield return null;

		if (UnityEngine.Network.isClient)
		{
			UnityEngine.Network.isMessageQueueRunning = true;
			Network.SetSendingEnabled(0, true);
		}

		Debug.Log("load level network message sending");

		foreach (GameObject _g_ in ((GameObject[])(UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.GameObject)))))
		{
			((UnityEngine.GameObject)(_g_)).SendMessage("OnNetworkLevelLoaded", SendMessageOptions.DontRequireReceiver);
		}

		Debug.Log("done sending");
	}

	public virtual void OnConnectedToServer ()
	{
		((MenuGame)(((Component)(this)).GetComponent(typeof(MenuGame)))).showM = 1;
		((Behaviour)(this)).enabled = false;
	}

	public virtual void JoinableGames (int id)
	{
		var _master_ = ((PHPMasterServerConnect)(((Component)(this)).GetComponent(typeof(PHPMasterServerConnect))));

		if (Time.realtimeSinceStartup > lastRequested + pollingTime)
		{
			_master_.StartCoroutine_Auto(_master_.QueryPHPMasterServer(_master_.gameType));
			lastRequested = Time.realtimeSinceStartup;
		}

		var _hostData_ = ((HostData[])(_master_.PollHostList()));
		scrollPosition = GUILayout.BeginScrollView(scrollPosition, new GUILayoutOption[]{});

		if (RuntimeServices.EqualityOperator(_hostData_, null) || ((int)(Extensions.get_length(((System.Array)(_hostData_))))) <= 0)
		{
			GUILayout.Label("No games currently available", new GUILayoutOption[]{});
		}

		else
		{
			foreach (HostData _hd_ in _hostData_)
			{
				GUILayout.BeginHorizontal(new GUILayoutOption[]{});
				string _pass_ = null;
				
				if (RuntimeServices.EqualityOperator(_hd_.passwordProtected, 1))
				{
					_pass_ = " - pass - ";
				}

				else
				{
					_pass_ = " - no pass - ";
				}

				Ping _ping_ = new Ping(_hd_.ip[0]);
				GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(_hd_.gameName, _pass_), ((object)(_hd_.connectedPlayers))), "/"), ((object)(_hd_.playerLimit))), " ping: "), _ping_.time.ToString()), new GUILayoutOption[]{GUILayout.Width(500)});

				if (GUILayout.Button("Join", new GUILayoutOption[]{}))
				{
					Debug.Log(RuntimeServices.op_Addition("Trying to connect to ", _hd_.gameName));
					Network.Connect(_hd_);
					((Behaviour)(this)).enabled = false;
				}

				GUILayout.EndHorizontal();
			}
		}

		GUILayout.EndScrollView();
	}

	public virtual void OnFailedToConnect (NetworkConnectionError error)
	{
		connectionError = ((NetworkConnectionError)(error));
		showMenu = 4;
		((Behaviour)(this)).enabled = true;
	}
	public virtual void OnFailedToConnectToMasterServer ()
	{
		showMenu = 5;
	}
	public virtual void OnQueryMasterServerFailed ()
	{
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
		((MenuGame)(((Component)(this)).GetComponent(typeof(MenuGame)))).showM = 1;
		((Behaviour)(this)).enabled = false;
	}
	
	public virtual void Main ()
	{
	}
}
