using UnityEngine;

//## Script ajouté par Player aux joueurs des autres: il les deplace entre les etats recus (sP),
//## un peu en retard sur Network.time, et mesure le ping (sT)

[System.Serializable]
public class PlayerNet : MonoBehaviour {
	//## Les derniers etats recus, le plus recent en premier
	public State[] states = new State[20];
	public float rpcPing;
	public float jitter;
	public float ping;
	public float calcPing;
	public float lastPing;
	public bool wePinged;
	public float interpolationBackTime = 0.1f;
	public float pingRate = 1;
	private float lastPingSent = 0;

	public virtual void Update () {
		//## Le proprietaire du joueur repond au ping par sT(1)
		if (Time.time - lastPingSent > pingRate) {
			lastPingSent = Time.time;
			networkView.RPC("sT", RPCMode.All, 0.0f);
		}
		if (states[0] == null)
			return;
		double interpolationTime = Network.time - interpolationBackTime - ping - jitter;
		if (states[0].t > interpolationTime) {
			//## On cherche les deux etats qui entourent le temps d'interpolation
			for (int i = 0; i < states.Length; i++) {
				if (states[i].t <= interpolationTime || i == states.Length - 1 || states[i + 1] == null) {
					State rhs = states[i > 0 ? i - 1 : 0];
					State lhs = states[i];
					float length = rhs.t - lhs.t;
					float t = 0;
					if (length > 0.0001f)
						t = (float)((interpolationTime - lhs.t) / length);
					transform.position = Vector3.Lerp(lhs.p, rhs.p, t);
					transform.rotation = Quaternion.Slerp(lhs.r, rhs.r, t);
					return;
				}
			}
		} else {
			transform.position = states[0].p;
			transform.rotation = states[0].r;
		}
	}
}

//## Un etat recu par sP: position, rotation et temps d'envoi
[System.Serializable]
public class State {
	public Vector3 p;
	public Quaternion r;
	public float t;
	public float ping;
	public float jitter;

	public State (Vector3 p, Quaternion r, float t, float ping, float jitter) {
		this.p = p;
		this.r = r;
		this.t = t;
		this.ping = ping;
		this.jitter = jitter;
	}
}
