/*
 * Shows a marker two units above target only when the local player's team matches team, and turns
 * it to face the main camera each frame.
 */
using System;
using UnityEngine;

[Serializable]
public class PseudoLookAt : MonoBehaviour
{
	public Transform target;
	public string team;

	public virtual void Start ()
	{
		renderer.enabled = false;
	}

	public virtual void Update ()
	{
		// Player.Start parents the main camera to the local player, so a null parent means there
		// is no team to compare yet.
		if (Camera.main.transform.parent == null)
		{
			return;
		}

		if (team == ((Player)Camera.main.transform.parent.GetComponent(typeof(Player))).team)
		{
			renderer.enabled = true;
			transform.position = target.position + new Vector3(0, 2, 0);
			transform.rotation = Quaternion.LookRotation(transform.position - Camera.main.transform.position);
		}

		else
		{
			renderer.enabled = false;
		}
	}
}
