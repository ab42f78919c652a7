using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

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
	public bool instance;
	public bool isShot;
	public float deathTime;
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
		((UnityEngine.Object)(this)).name = pName;
		
		if (((NetworkView)(((Component)(this)).networkView)).isMine)
		{
			((Component)(this)).gameObject.AddComponent(typeof(PlayerLocal));
			((Component)(UnityEngine.Camera.main)).transform.parent = ((UnityEngine.Component)(this)).transform;
			((Component)(UnityEngine.Camera.main)).transform.rotation = ((UnityEngine.Component)(this)).transform.rotation;
			game = ((Game)(GameObject.Find("Game").GetComponent(typeof(Game))));
			game.NewPlayer(pName, team, UnityEngine.Network.player);
			instance = false;
		}

		else
		{
			((Behaviour)(((RigidbodyControllerNet)(((Component)(this)).gameObject.GetComponent(typeof(RigidbodyControllerNet)))))).enabled = false;
			playerNet = ((PlayerNet)(((Component)(this)).gameObject.AddComponent(typeof(PlayerNet))));
			instance = true;
		}
	}

	public virtual void FixedUpdate ()
	{
		if (((NetworkView)(((Component)(this)).networkView)).isMine && isShot)
		{
			if (dTimer < deathTime)
			{
				dTimer = dTimer + (UnityEngine.Time.deltaTime * 1);
			}

			else
			{
				dTimer = 0;
				((NetworkView)(((Component)(this)).networkView)).RPC("SetShot", RPCMode.AllBuffered, false);
				((MenuGame)(((Component)(UnityEngine.Camera.main)).gameObject.GetComponent(typeof(MenuGame)))).showM = 2;
				UnityEngine.Camera.main.cullingMask = ((int)(maskNothing));
				((Behaviour)(((RigidbodyControllerNet)(((Component)(this)).GetComponent(typeof(RigidbodyControllerNet)))))).enabled = true;
			}
		}
	}

	public virtual void Update ()
	{
		if (UnityEngine.Input.GetKeyDown(KeyCode.F4) && instance == false)
		{
			((NetworkView)(((Component)(this)).networkView)).RPC("IsShot", RPCMode.All, new Vector3(0, 5, (-3)) * 2000, ((UnityEngine.Component)(this)).transform.position);
		}

		if (UnityEngine.Input.GetKeyDown(KeyCode.KeypadPlus) && instance == false)
		{
			Mouselook.sensitivity += 1;
		}

		if (UnityEngine.Input.GetKeyDown(KeyCode.KeypadMinus) && instance == false)
		{
			Mouselook.sensitivity -= 1;
		}
	}

	public virtual void UpdateRiflePos (Transform r)
	{
		((NetworkView)(((Component)(this)).networkView)).RPC("UpdateRifle", RPCMode.All, r.position, r.rotation);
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
		
		if (((NetworkView)(((Component)(this)).networkView)).isMine)
		{
			if (((bool)(((UnityEngine.Object)(rifle)))))
			{
				if (((bool)(((UnityEngine.Object)(((Rifle)(rifle.GetComponent(typeof(Rifle)))).cross)))))
				{
					UnityEngine.Object.Destroy(((UnityEngine.Object)(((Rifle)(rifle.GetComponent(typeof(Rifle)))).cross)));
				}

				((Rifle)(rifle.GetComponent(typeof(Rifle)))).scope.SendMessage("RemoveReticleCam");
			}

			Screen.showCursor = true;
			((Behaviour)(((RigidbodyControllerNet)(((Component)(this)).GetComponent(typeof(RigidbodyControllerNet)))))).enabled = false;
			((Behaviour)(((Mouselook)(((Component)(this)).GetComponent(typeof(Mouselook)))))).enabled = false;
			((Behaviour)(((Mouselook)(((Component)(UnityEngine.Camera.main)).GetComponent(typeof(Mouselook)))))).enabled = false;
			((UnityEngine.Component)(this)).rigidbody.freezeRotation = false;
			((UnityEngine.Component)(this)).rigidbody.AddForceAtPosition(f, pos);
		}
		
		yield return new WaitForSeconds(0.1f);
		UnityEngine.Object.Destroy(((UnityEngine.Object)(rifle)));
	}

	[RPC]
	public virtual void UpdateRifle (Vector3 pos, Quaternion rot)
	{
		riflePos = ((Vector3)(pos));
		rifleRot = ((Quaternion)(rot));
	}

	[RPC]
	public virtual void FireBullet (Vector3 pos, Quaternion rot, float iniV)
	{
		GameObject _b_ = ((GameObject)(UnityEngine.Object.Instantiate(bullet, pos, rot)));
		((UnityEngine.Object)(_b_)).name = ((Bullet)(_b_.GetComponent(typeof(Bullet)))).bName;
		((Bullet)(_b_.GetComponent(typeof(Bullet)))).player = ((GameObject)(((UnityEngine.Component)(this)).gameObject));
		((Bullet)(_b_.GetComponent(typeof(Bullet)))).Fire(iniV);
	}

	[RPC]
	public virtual void sP (Vector3 pos, Quaternion rot, NetworkMessageInfo info)
	{
		if (!((bool)(((UnityEngine.Object)(playerNet)))))
		{
			return;
		}

		if (((NetworkView)(((Component)(this)).networkView)).stateSynchronization != NetworkStateSynchronization.Off)
		{
			Debug.Log(RuntimeServices.op_Addition("sP NvN: ", ((UnityEngine.Object)(((UnityEngine.Component)(this)).gameObject)).name));
		}

		else
		{
			playerNet.rpcPing = ((float)(UnityEngine.Network.time - info.timestamp));

			if (playerNet.states[0] != null && playerNet.states[0].t >= info.timestamp)
			{
				Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("sP OoO: ", ((object)(playerNet.states[0].t))), " * "), ((object)(Time.time))));
			}

			else
			{
				var _i_ = ((int)(Extensions.get_length(((System.Array)(playerNet.states))))) - 1;

				for (; _i_ > 0; _i_--)
				{
					playerNet.states[_i_] = ((State)(playerNet.states[_i_ - 1]));
				}

				playerNet.states[0] = new State(pos, rot, ((float)(info.timestamp)), 0, 0);
				float _timePing_ = ((float)(UnityEngine.Network.time - playerNet.states[0].t));
				playerNet.jitter = ((float)(Mathf.Lerp(playerNet.jitter, Mathf.Abs(playerNet.ping - _timePing_), 1 / UnityEngine.Network.sendRate)));
				playerNet.ping = ((float)(Mathf.Lerp(playerNet.ping, _timePing_, 1 / UnityEngine.Network.sendRate)));
			}
		}
	}

	[RPC]
	public virtual void sT (float time, NetworkMessageInfo info)
	{
		if (!((bool)(((UnityEngine.Object)(playerNet)))) && ((NetworkView)(((Component)(this)).networkView)).isMine == false)
		{
			return;
		}

		if (time > 0)
		{
			playerNet.calcPing = ((float)(Mathf.Lerp(playerNet.calcPing, (Time.time - playerNet.lastPing) / (playerNet.wePinged ? 1 : 2), 0.5f)));
			playerNet.wePinged = false;
		}

		else
		{
			if (((NetworkView)(((Component)(this)).networkView)).isMine)
			{
				((NetworkView)(((Component)(this)).networkView)).RPC("sT", RPCMode.Others, 1.0f);
			}

			else
			{
				playerNet.lastPing = ((float)(Time.time));
				playerNet.wePinged = info.sender == UnityEngine.Network.player;
			}
		}
	}
	
	public virtual void Main ()
	{
	}
}
