using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class PseudoLookAt : MonoBehaviour
{
	public Transform target;
	public string team;
	
	public PseudoLookAt ()
	{
	}

	public virtual void Start ()
	{
		((UnityEngine.Component)(this)).renderer.enabled = false;
	}

	public virtual void Update ()
	{
		if (((Component)(((Component)(UnityEngine.Camera.main)).transform)).transform.parent == null)
		{
			return;
		}

		if (team == ((Player)(((Component)(((Component)(((Component)(UnityEngine.Camera.main)).transform)).transform.parent)).GetComponent(typeof(Player)))).team)
		{
			((UnityEngine.Component)(this)).renderer.enabled = true;
			((UnityEngine.Component)(this)).transform.position = target.position + new Vector3(0, 2, 0);
			((UnityEngine.Component)(this)).transform.rotation = UnityEngine.Quaternion.LookRotation(((UnityEngine.Component)(this)).transform.position - ((Component)(((Component)(UnityEngine.Camera.main)).transform)).transform.position);
		}

		else
		{
			((UnityEngine.Component)(this)).renderer.enabled = false;
		}
	}
	
	public virtual void Main ()
	{
	}
}
