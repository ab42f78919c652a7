using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class RifleDummy : MonoBehaviour
{
	public RifleDummy ()
	{
	}

	public virtual void Start ()
	{
	}

	public virtual void Update ()
	{
		((UnityEngine.Component)(this)).transform.position = ((Player)(((Component)(((Component)(((UnityEngine.Component)(this)).transform)).transform.parent)).gameObject.GetComponent(typeof(Player)))).riflePos;
		((UnityEngine.Component)(this)).transform.rotation = ((Player)(((Component)(((Component)(((UnityEngine.Component)(this)).transform)).transform.parent)).gameObject.GetComponent(typeof(Player)))).rifleRot;
	}
	
	public virtual void Main ()
	{
	}
}
