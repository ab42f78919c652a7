/*
 * Keeps a scoreboard of networked players, each with a tally against every other player, kept in
 * step on all peers through buffered RPCs. NewPlayer and SetScore broadcast to every peer, and
 * each peer's AddNewPlayer and ManageScore update its own players list. ManageScore then hands the
 * kill to the MessageLog on the same object. While the Score button is held, OnGUI sorts players
 * by score, highest first, and draws one window per team. When a player disconnects, their
 * buffered RPCs are removed and every peer deletes that player's entry and scene objects.
 */
using UnityEngine;

[System.Serializable]
public class Game : MonoBehaviour {

	
	public bool showScore = false;
	public System.Collections.Generic.List<PlayerStats> players = new System.Collections.Generic.List<PlayerStats>();
	private Vector2 scrollPosition1;
	private Vector2 scrollPosition2;

	/// <summary>
	/// Gives lP one ScoreN for each other player already in the list, so it has to run before lP
	/// itself is added.
	/// </summary>
	public virtual void CreateScores (PlayerStats lP) {
     
		foreach (PlayerStats p in players) {
			if (p.Equals(lP) == false) {
				ScoreN s = new ScoreN(p.pName);
                lP.scores.Add(s);
			}
		}
     
	}
 
 	public virtual void Start () {
 
	}
 
	public virtual void Update () {
		// The flag follows the button every frame, so the board shows only while it is held.
		if (Input.GetButton("Score"))
		showScore = true;
		else
		showScore = false;
	}
 	
	public virtual void OnGUI () {
		// Scales GUI laid out for 1024x768 to the real screen; at 2048x1536 every rect is drawn at
		// double size.
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (Screen.width / 1024.0f, Screen.height / 768.0f, 1));
	
		if (showScore) {
			// Comparing b to a sorts in descending order, so scores 3 and 7 come out as 7, 3; the
			// list is re-sorted on every GUI event while the board is shown.
			players.Sort(delegate(PlayerStats a, PlayerStats b) { 
				return b.score.CompareTo(a.score); 
			});
			PlayerScore();
		}
	}
	
	public virtual int SortByScore(PlayerStats a, PlayerStats b) {
		return b.score.CompareTo(a.score);
	}
	
 	public virtual void PlayerScore () {
 		// The two windows need distinct ids; their rects sit side by side in the 1024-wide layout.
 		GUI.Window (1, new Rect(212, 134, 300, 500), id => ScoreBlue(), "BLUE TEAM");
		GUI.Window (2, new Rect(512, 134, 300, 500), id => ScoreRed(), "RED TEAM");
	}
	
	public virtual void ScoreBlue () {
		// The scroll offset is kept in a field so that scrolling persists from frame to frame.
		scrollPosition1 = GUILayout.BeginScrollView(scrollPosition1);
		
		foreach (PlayerStats ps in players) {
			// Exact string match, so a player whose team is neither "Blue" nor "Red" shows in
			// neither window.
			if(ps.team == "Blue")
			{
				GUILayout.BeginHorizontal();
				GUILayout.Label(ps.pName);
				GUILayout.Label(ps.score.ToString());
				GUILayout.EndHorizontal();
			}
		}
		GUILayout.EndScrollView();
	 }
	 
	 public virtual void ScoreRed () {
		scrollPosition2 = GUILayout.BeginScrollView(scrollPosition2);
		
		foreach (PlayerStats ps in players) {
			if(ps.team == "Red")
			{
				GUILayout.BeginHorizontal();
				GUILayout.Label(ps.pName);
				GUILayout.Label(ps.score.ToString());
				GUILayout.EndHorizontal();
			}
		}
		GUILayout.EndScrollView();
	 }
	 
	public virtual void SetScore (string p1, string p2) {
		// AllBuffered runs the call on every peer, the sender included, and replays it to peers
		// who join later, so every copy of the list gets the same kills.
		networkView.RPC("ManageScore", RPCMode.AllBuffered, p1, p2);
	}
	
	[RPC]
	public virtual void ManageScore (string p1, string p2) {
		
		// p1 is the killer and p2 the victim; if no player has the name p1, team stays null and
		// both tallies stay 0.
		string team = null;
		float killer = 0.0f;
		float dead = 0.0f;
		
		foreach (PlayerStats p in players) {
			if (p.pName == p1) {
				p.score = p.score + 1;
				team = p.team;
				// Example: the killer's entry for the victim holds me 2, en 1; me becomes 3 and
				// the feed shows (3-1).
				foreach (ScoreN ss in p.scores) {
					if (ss.enName == p2) {
						ss.me = ss.me + 1;
						killer = ss.me;
						dead = ss.en;
					}
				}
			}
			else if (p.pName == p2)
 			{
				// The victim's entry for the killer gains one en, so the killer's me mirrors the
				// victim's en for each pair.
				foreach (ScoreN ss in p.scores) {
					if (ss.enName == p1) {
						ss.en = ss.en + 1;
					}
				}
			}
		}

		// MessageLog is expected on this same GameObject.
		MessageLog ml = (MessageLog)GetComponent(typeof(MessageLog));
		ml.MessageKill(team, p1, p2, killer, dead);
	}

	public virtual void NewPlayer (string n, string t, NetworkPlayer p) {
		networkView.RPC("AddNewPlayer", RPCMode.AllBuffered, n, t, p);
	}

	[RPC]
	public virtual void AddNewPlayer (string n, string t, NetworkPlayer p) {

		// Scores are built from the existing list before the newcomer joins it, then each existing
		// player gains an entry for the newcomer, so nobody holds an entry for themselves.
		PlayerStats newBie = new PlayerStats(n, t, p);
		CreateScores(newBie);

		foreach (PlayerStats player in players) {
			player.AddScoreN(n);
		}
		players.Add(newBie);
	}
	
	//player disconnect cleanup
	public virtual void OnPlayerDisconnected (NetworkPlayer player) {
		Debug.Log("Clean up after player " + player);
		// Drops the leaving player's buffered RPCs so that later joiners do not replay them.
		Network.RemoveRPCs(player);
		//delete their object!
		networkView.RPC("DeletePlayer", RPCMode.All, player);
	}
	
	[RPC]
	public virtual void DeletePlayer (NetworkPlayer dP) {
		
		// Iterating a ToArray snapshot allows Remove inside the loop.
		foreach (PlayerStats player in players.ToArray()) {
			if (player.playerNet == dP) {
 				string t = null;
 				// Matches the name tag object that MenuGame.SpawnPlayer names pName+"_text".
 				t = player.pName+"_text";
				Destroy(GameObject.Find(t));
				Destroy(GameObject.Find(player.pName));
				players.Remove(player);
			}
		}
	}
}
