/*
 * Runs one networked player object on every peer. Start splits behaviour: the owning peer adds
 * local control, takes the main camera and registers with Game, while remote copies turn off
 * RigidbodyControllerNet and add PlayerNet. The IsShot RPC starts a death: the owner loses control
 * and is knocked over by a force, then FixedUpdate counts dTimer to deathTime and broadcasts
 * SetShot to end it. The sP and sT RPCs fill PlayerNet's state buffer and its ping estimates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Player : MonoBehaviour
{
	public string team;
	public string pName;
	public GameObject bullet;
	public PlayerNet playerNet;
	public Vector3 velocity;
	public Game game;
	public Vector3 riflePos;
	public Quaternion rifleRot;
	/// <summary>
	/// False on the owning peer and true on remote copies, so Update reacts to keys only for the
	/// local player.
	/// </summary>
	public bool instance;
	public bool isShot;
	public float deathTime;
	/// <summary>
	/// Grows only on the owner while isShot is set, and is reset to 0 once it reaches deathTime.
	/// </summary>
	public float dTimer;
	public bool isTP;
	public GameObject rifle;
	public LayerMask maskEverything;
	public LayerMask maskNothing;
	
	public Player ()
	{
		deathTime = 10;
	}

	public virtual void Start ()
	{
		name = pName;
		
		// networkView.isMine is true only on the peer that instantiated this object.
		if (networkView.isMine)
		{
			gameObject.AddComponent(typeof(PlayerLocal));
			Camera.main.transform.parent = transform;
			Camera.main.transform.rotation = transform.rotation;
			// Game is found by object name, and NewPlayer records this player's name, team and
			// NetworkPlayer.
			game = (Game)GameObject.Find("Game").GetComponent(typeof(Game));
			game.NewPlayer(pName, team, Network.player);
			instance = false;
		}

		else
		{
			((RigidbodyControllerNet)gameObject.GetComponent(typeof(RigidbodyControllerNet))).enabled = false;
			// Only remote copies get PlayerNet, which is why sP returns early on the owner.
			playerNet = (PlayerNet)gameObject.AddComponent(typeof(PlayerNet));
			instance = true;
		}
	}

	public virtual void FixedUpdate ()
	{
		if (networkView.isMine && isShot)
		{
			if (dTimer < deathTime)
			{
				// Inside FixedUpdate, Time.deltaTime is the fixed step, so a 0.02 s step and
				// deathTime 10 need about 500 steps.
				dTimer = dTimer + (Time.deltaTime * 1);
			}

			else
			{
				dTimer = 0;
				// AllBuffered also clears the shot state on peers that join later.
				networkView.RPC("SetShot", RPCMode.AllBuffered, false);
				((MenuGame)Camera.main.gameObject.GetComponent(typeof(MenuGame))).showM = 2;
				// The camera renders nothing while MenuGame shows state 2.
				Camera.main.cullingMask = maskNothing;
				((RigidbodyControllerNet)GetComponent(typeof(RigidbodyControllerNet))).enabled = true;
			}
		}
	}

	public virtual void Update ()
	{
		if (Input.GetKeyDown(KeyCode.F4) && instance == false)
		{
			// Knocks down the local player on all peers with force (0, 5, -3) * 2000 = (0, 10000,
			// -6000), applied at its own position.
			networkView.RPC("IsShot", RPCMode.All, new Vector3(0, 5, -3) * 2000, transform.position);
		}

		if (Input.GetKeyDown(KeyCode.KeypadPlus) && instance == false)
		{
			// Mouselook.sensitivity is static, so every Mouselook shares the change.
			Mouselook.sensitivity += 1;
		}

		if (Input.GetKeyDown(KeyCode.KeypadMinus) && instance == false)
		{
			Mouselook.sensitivity -= 1;
		}
	}

	public virtual void UpdateRiflePos (Transform r)
	{
		// Sent to all peers, including this one, and RifleDummy then copies riflePos and rifleRot.
		networkView.RPC("UpdateRifle", RPCMode.All, r.position, r.rotation);
	}

	[RPC]
	public virtual void SetShot (bool s)
	{
		isShot = false;
	}

	[RPC]
	public virtual IEnumerator IsShot (Vector3 f, Vector3 pos)
	{
		isShot = true;
		
		if (networkView.isMine)
		{
			if (rifle)
			{
				if (((Rifle)rifle.GetComponent(typeof(Rifle))).cross)
				{
					Destroy(((Rifle)rifle.GetComponent(typeof(Rifle))).cross);
				}

				((Rifle)rifle.GetComponent(typeof(Rifle))).scope.SendMessage("RemoveReticleCam");
			}

			Screen.showCursor = true;
			((RigidbodyControllerNet)GetComponent(typeof(RigidbodyControllerNet))).enabled = false;
			((Mouselook)GetComponent(typeof(Mouselook))).enabled = false;
			((Mouselook)Camera.main.GetComponent(typeof(Mouselook))).enabled = false;
			// Unfreezing rotation lets the force at pos topple the body.
			rigidbody.freezeRotation = false;
			rigidbody.AddForceAtPosition(f, pos);
		}
		
		// Every peer waits 0.1 s and then destroys its copy of the rifle.
		yield return new WaitForSeconds(0.1f);
		Destroy(rifle);
	}

	[RPC]
	public virtual void UpdateRifle (Vector3 pos, Quaternion rot)
	{
		riflePos = pos;
		rifleRot = rot;
	}

	[RPC]
	public virtual void FireBullet (Vector3 pos, Quaternion rot, float iniV)
	{
		GameObject b = (GameObject)Instantiate(bullet, pos, rot);
		// The clone takes its name from Bullet.bName and records this object as its shooter before
		// Fire launches it with iniV.
		b.name = ((Bullet)b.GetComponent(typeof(Bullet))).bName;
		((Bullet)b.GetComponent(typeof(Bullet))).player = gameObject;
		((Bullet)b.GetComponent(typeof(Bullet))).Fire(iniV);
	}

	[RPC]
	public virtual void sP (Vector3 pos, Quaternion rot, NetworkMessageInfo info)
	{
		if (!playerNet)
		{
			return;
		}

		// Pose RPCs are applied only when state synchronization is Off, and are otherwise logged.
		if (networkView.stateSynchronization != NetworkStateSynchronization.Off)
		{
			Debug.Log("sP NvN: " + gameObject.name);
		}

		else
		{
			playerNet.rpcPing = (float)(Network.time - info.timestamp);

			// A packet whose timestamp is not newer than the newest stored state is dropped as out
			// of order.
			if (playerNet.states[0] != null && playerNet.states[0].t >= info.timestamp)
			{
				Debug.Log("sP OoO: " + playerNet.states[0].t + " * " + Time.time);
			}

			else
			{
				// Shifts the buffer down one slot and drops the oldest, so for length 3, [a,b,c]
				// becomes [new,a,b].
				int i = playerNet.states.Length - 1;

				for (; i > 0; i--)
				{
					playerNet.states[i] = playerNet.states[i - 1];
				}

				playerNet.states[0] = new State(pos, rot, (float)info.timestamp, 0, 0);
				float timePing = (float)(Network.time - playerNet.states[0].t);
				// Smoothing with factor 1/sendRate (at 15, each sample moves about 6.7%). Jitter
				// compares the sample against ping before ping is updated.
				playerNet.jitter = Mathf.Lerp(playerNet.jitter, Mathf.Abs(playerNet.ping - timePing), 1 / Network.sendRate);
				playerNet.ping = Mathf.Lerp(playerNet.ping, timePing, 1 / Network.sendRate);
			}
		}
	}

	[RPC]
	public virtual void sT (float time, NetworkMessageInfo info)
	{
		if (!playerNet && networkView.isMine == false)
		{
			return;
		}

		// A positive time marks a reply, and zero or less marks a ping request.
		if (time > 0)
		{
			// Uses the elapsed time whole if this peer sent the request and halves it otherwise,
			// then blends 50/50: previous 0.2 and elapsed 0.3 without wePinged give 0.15, and the
			// result is 0.175.
			playerNet.calcPing = Mathf.Lerp(playerNet.calcPing, (Time.time - playerNet.lastPing) / (playerNet.wePinged ? 1 : 2), 0.5f);
			playerNet.wePinged = false;
		}

		else
		{
			if (networkView.isMine)
			{
				// The owner answers the request to the other peers with time 1.0.
				networkView.RPC("sT", RPCMode.Others, 1.0f);
			}

			else
			{
				playerNet.lastPing = Time.time;
				playerNet.wePinged = info.sender == Network.player;
			}
		}
	}
}
