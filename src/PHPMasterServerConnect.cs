using UnityEngine;
using System.Collections;

//## Script attaché à "Main Camera" avec Sample_MainMenu: il lit la liste des parties sur le master server PHP,
//## et y enregistre la partie tant que le serveur tourne. Un appel qui echoue envoie le message que Sample_MainMenu affiche.

[System.Serializable]
public class PHPMasterServerConnect : MonoBehaviour {
	public string masterServerURL = string.Empty;
	public string gameType = "SniperGame";
	public string gameName = string.Empty;
	//## Secondes entre deux mises a jour de la partie enregistree
	public float updateRate = 60;
	private HostData[] hostList = null;
	private int registeredPort = 0;
	private float lastUpdate = 0;

	public virtual HostData[] PollHostList () {
		return hostList;
	}

	//## Une partie par ligne: nom, ip, port, joueurs, limite, mot de passe, commentaire (separes par des tabulations)
	public virtual IEnumerator QueryPHPMasterServer (string type) {
		WWW www = new WWW(masterServerURL + "QueryMS.php?gameType=" + WWW.EscapeURL(type));
		yield return www;
		if (www.error != null) {
			SendMessage("OnQueryMasterServerFailed");
			yield break;
		}
		string[] rows = www.text.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
		HostData[] list = new HostData[rows.Length];
		for (int i = 0; i < rows.Length; i++) {
			string[] f = rows[i].Split('\t');
			list[i] = new HostData();
			list[i].gameName = f[0];
			list[i].ip = new string[] { f[1] };
			list[i].port = int.Parse(f[2]);
			list[i].connectedPlayers = int.Parse(f[3]);
			list[i].playerLimit = int.Parse(f[4]);
			list[i].passwordProtected = f[5] == "1";
			list[i].comment = f[6];
		}
		hostList = list;
	}

	public virtual IEnumerator CallMasterServer (string page, string failure) {
		WWW www = new WWW(masterServerURL + page);
		yield return www;
		if (www.error != null || www.text != "succeeded")
			SendMessage(failure);
	}

	public virtual void OnServerInitialized () {
		registeredPort = Network.player.port;
		lastUpdate = Time.time;
		StartCoroutine(CallMasterServer("RegisterHost.php?gameType=" + WWW.EscapeURL(gameType) + "&gameName=" + WWW.EscapeURL(gameName) + "&port=" + registeredPort
			+ "&playerLimit=" + Network.maxConnections + "&connectedPlayers=" + (Network.connections.Length + 1), "OnRegisterHostFailed"));
	}

	public virtual void Update () {
		if (registeredPort != 0 && Time.time > lastUpdate + updateRate) {
			lastUpdate = Time.time;
			StartCoroutine(CallMasterServer("UpdateHost.php?port=" + registeredPort, "OnUpdateHostFailed"));
		}
	}

	public virtual void OnPlayerConnected (NetworkPlayer player) {
		UpdatePlayers();
	}

	public virtual void OnPlayerDisconnected (NetworkPlayer player) {
		UpdatePlayers();
	}

	public virtual void UpdatePlayers () {
		StartCoroutine(CallMasterServer("UpdatePlayers.php?port=" + registeredPort + "&connectedPlayers=" + (Network.connections.Length + 1), "OnUpdatePlayersFailed"));
	}

	public virtual void OnDisconnectedFromServer (NetworkDisconnection info) {
		if (registeredPort != 0) {
			StartCoroutine(CallMasterServer("UnregisterHost.php?port=" + registeredPort, "OnUnregisterHostFailed"));
			registeredPort = 0;
		}
	}
}
