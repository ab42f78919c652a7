/*
 * Each frame, copies the parent Player's riflePos and rifleRot, which UpdateRifle RPCs fill, onto
 * this transform.
 */
using System;
using UnityEngine;

[Serializable]
public class RifleDummy : MonoBehaviour
{
	public virtual void Start ()
	{
	}

	public virtual void Update ()
	{
		transform.position = ((Player)transform.parent.gameObject.GetComponent(typeof(Player))).riflePos;
		transform.rotation = ((Player)transform.parent.gameObject.GetComponent(typeof(Player))).rifleRot;
	}
}
