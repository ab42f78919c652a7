/*
 * Runs the in-game join flow as a GUI state machine in showM: 1 asks for a name and team, 2 for a
 * rifle, 3 for a spawn point, and 0 draws nothing. Picking a team broadcasts SpawnPlayer, which
 * every peer runs to build the player object, its name tag and its team colours. Picking a spawn
 * point broadcasts SpawnRifle and moves the local player into place. All of this reads from the
 * ListPrefabs object that Update looks up by name, so it must be found first. Losing the server
 * loads the "Menu_Co" scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuGame : MonoBehaviour {

 
	public string playerName = null;
 	public string playerTeam = null;
	public ListPrefabs listPrefabs = null;
	public string rifleSelected = null;

	public int showM = 0;
 
 
	public virtual void Start () {
 
		showM = 0;
 
	}
 
	public virtual void Update () {
		 // The name lookup repeats each frame until the object exists; after that the first check
		 // short-circuits it.
		 if (!listPrefabs && GameObject.Find("ListPrefabs"))
			listPrefabs = (ListPrefabs)GameObject.Find("ListPrefabs").GetComponent(typeof(ListPrefabs));
	}
 	
	public virtual void OnGUI () {
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (Screen.width / 1024.0f, Screen.height / 768.0f, 1));
	
		if (showM == 1)
			ShowSelectTeam();
		else if (showM == 2)
			ShowSelectRiffle();
		else if (showM == 3)
			ShowSelectSpawnPoint();
	}
	
 	
	public virtual void ShowSelectTeam () {
		GUI.Label(new Rect(387, 250, 50, 25), "Name: ");
		playerName = GUI.TextField(new Rect(442, 250, 200, 25), playerName);
 		// Buttons are ignored while the name is empty; the name is later passed to GameObject.Find
 		// to locate this player's object.
 		if (GUI.Button(new Rect(312, 350, 200, 25), "JOIN BLUE") && playerName != string.Empty)
 		{
			showM = 2;
			playerTeam = "Blue";
			// The sender allocates the view id so every peer gives its copy the same one, and
			// buffering lets later joiners create this player too.
			networkView.RPC("SpawnPlayer", RPCMode.AllBuffered, Network.AllocateViewID(), playerName, playerTeam, Network.player);
 		}
		if (GUI.Button(new Rect(512, 350, 200, 25), "JOIN RED") && playerName != string.Empty)
 		{
			showM = 2;
			playerTeam = "Red";
			networkView.RPC("SpawnPlayer", RPCMode.AllBuffered, Network.AllocateViewID(), playerName, playerTeam, Network.player);
 		}
	}
	
	public virtual void ShowSelectRiffle () {
		// Each button stores the short key that SpawnRifle matches; the CheyTac button stores
		// "M200".
		if (GUI.Button(new Rect(412, 300, 200, 25), "Barrett M82"))
		{
			rifleSelected = "M82";
			showM = 3;
		}
		if (GUI.Button(new Rect(412, 325, 200, 25), "CheyTac M200 Intervention"))
		{
			rifleSelected = "M200";
			showM = 3;
		}
		if (GUI.Button(new Rect(412, 350, 200, 25), "Barrett M99"))
		{
			rifleSelected = "M99";
			showM = 3;
		}
	}
	
	public virtual void ShowSelectSpawnPoint () {
		if (GUI.Button(new Rect(437, 300, 150, 25), "Island"))
		{
			// Broadcast to every peer; each one waits half a second before attaching the rifle.
			networkView.RPC("SpawnRifle", RPCMode.AllBuffered, playerName, rifleSelected);
			SpawnPosition("Island");
			showM = 0;
 			// Restores the full camera culling mask once the player has spawned.
 			Camera.main.cullingMask = listPrefabs.maskEverything;
		}
	}
 
	public virtual void Init () {
		networkView.RPC("SpawnPlayer", RPCMode.AllBuffered, Network.AllocateViewID(), playerName, playerTeam, Network.player);
	}
	
	/// <summary>
	/// Only the Island place with the Blue or Red team selects a spawn transform.
	/// </summary>
	public virtual void SpawnPosition (string place) {
 
		Transform st = null;
 
		if (playerTeam == "Blue")
		{
			if (place == "Island") 
				st = listPrefabs.spawnBlueIsland;
		}
		else if (playerTeam == "Red")
		{		
			if (place == "Island") 
				st = listPrefabs.spawnRedIsland;
		}
 		GameObject p = GameObject.Find(playerName);
 		// Copies the spawn's yaw into Mouselook.rotationX so the player faces the spawn's
 		// direction.
 		p.transform.position = st.position;
		((Mouselook)p.GetComponent(typeof(Mouselook))).rotationX = st.rotation.eulerAngles.y;
 
		((Mouselook)Camera.main.GetComponent(typeof(Mouselook))).enabled = true;
		((Mouselook)p.GetComponent(typeof(Mouselook))).enabled = true;
	}
	
	
 
	[RPC]
	public virtual void SpawnPlayer(NetworkViewID pViewID, string pName, string pTeam, NetworkPlayer networkPlayer) {
		// The player is created 100 units below the origin and stays there until SpawnPosition
		// moves the local player.
		GameObject player = (GameObject)Instantiate(listPrefabs.player, new Vector3(0, -100, 0), Quaternion.identity);
		// Setting the shared view id ties this copy to the sender's network view.
		player.networkView.viewID = pViewID;
		player.AddComponent(typeof(Player));
		((Player)player.GetComponent(typeof(Player))).pName = pName;
		((Player)player.GetComponent(typeof(Player))).team = pTeam;
 		((Player)player.GetComponent(typeof(Player))).maskEverything = listPrefabs.maskEverything;
		((Player)player.GetComponent(typeof(Player))).maskNothing = listPrefabs.maskNothing;
 		// Only remote players get a floating name tag; on the joining peer playerName equals
 		// pName, so none is made.
 		if (playerName != pName) 
		{
			GameObject pseudo = (GameObject)Instantiate(listPrefabs.pseudo);
			((PseudoLookAt)pseudo.GetComponent(typeof(PseudoLookAt))).target = player.transform;
			((PseudoLookAt)pseudo.GetComponent(typeof(PseudoLookAt))).team = pTeam;
			((TextMesh)pseudo.GetComponent(typeof(TextMesh))).text = pName;
			pseudo.name = pName+"_text";
		}
 
		// Only direct children are visited; each one with a renderer takes its team's material,
		// and any other team string leaves the material unchanged.
		foreach(Transform t in player.transform)
		{
			if (t.renderer) {
				if (pTeam == "Blue")
					t.renderer.material = listPrefabs.matBlue;
				else if (pTeam == "Red")
 					t.renderer.material = listPrefabs.matRed;
			}
		}
	}
	
	[RPC]
	public virtual IEnumerator SpawnRifle(string pName, string rName) {
		yield return new WaitForSeconds(0.5f);
		
		GameObject p = GameObject.Find(pName);
		GameObject r = null;

		// If the Player's instance flag is false, a full rifle with a crosshair is built under the
		// camera at RiflePos; otherwise a dummy rifle is parented to the player root.
		if (!((Player)p.GetComponent(typeof(Player))).instance) {
			GameObject cross = (GameObject)Instantiate(listPrefabs.cross);
			
			if (rName == "M82")
				r = (GameObject)Instantiate(listPrefabs.BarrettM82);
			else if (rName == "M99")
				r = (GameObject)Instantiate(listPrefabs.BarrettM99);
			else if (rName == "M200")
				r = (GameObject)Instantiate(listPrefabs.CheyTacIntervention);
			// The rifle takes RiflePos's pose and is then parented to the camera, so it follows
			// the view.
			r.transform.position = p.transform.FindChild("Main Camera/RiflePos").position;
			r.transform.rotation = p.transform.FindChild("Main Camera/RiflePos").rotation;
			r.transform.parent = p.transform.FindChild("Main Camera");
			((Rifle)r.GetComponent(typeof(Rifle))).cross = cross;
 		} else {
			r = (GameObject)Instantiate(listPrefabs.RifleDummy);
			r.transform.parent = p.transform;
		}
		r.name = "Rifle";
		((Player)p.GetComponent(typeof(Player))).rifle = r;
 		
		// The bullet is read from the prefab's Rifle component, so dummy rifles get the same
		// bullet as full ones.
		if (rName == "M82")
 			((Player)p.GetComponent(typeof(Player))).bullet = ((Rifle)listPrefabs.BarrettM82.GetComponent(typeof(Rifle))).bullet;
		else if (rName == "M99")
 			((Player)p.GetComponent(typeof(Player))).bullet = ((Rifle)listPrefabs.BarrettM99.GetComponent(typeof(Rifle))).bullet;
		else if (rName == "M200")
 			((Player)p.GetComponent(typeof(Player))).bullet = ((Rifle)listPrefabs.CheyTacIntervention.GetComponent(typeof(Rifle))).bullet;
		
	}
	
 	public virtual void OnDisconnectedFromServer () {
		Application.LoadLevel("Menu_Co");
 	} 
}
