using UnityEngine;

//## Script ajouté par Player au joueur local: il envoie sa position aux autres, Network.sendRate fois par seconde

[System.Serializable]
public class PlayerLocal : MonoBehaviour {
	private float lastSend = 0;

	public virtual void FixedUpdate () {
		if (Time.time - lastSend >= 1 / Network.sendRate) {
			lastSend = Time.time;
			networkView.RPC("sP", RPCMode.Others, transform.position, transform.rotation);
		}
	}
}
