/*
 * Holds the prefabs, team materials, spawn transforms and camera layer masks set in the inspector.
 * MenuGame finds this object by the name "ListPrefabs" and reads these values to build players,
 * rifles and spawns.
 */
using UnityEngine;

[System.Serializable]
public class ListPrefabs : MonoBehaviour {

	public GameObject player = null;

	public GameObject pseudo = null;

	public Material matRed = null;
 
	public Material matBlue = null;
 
	public GameObject BarrettM82 = null;

	public GameObject BarrettM99 = null;
	
	public GameObject CheyTacIntervention = null;

	public GameObject RifleDummy = null;
	
	public GameObject cross = null;

 
	public Transform spawnBlueIsland = null;
 
	public Transform spawnRedIsland = null;
	
	public LayerMask maskEverything;
	
	public LayerMask maskNothing;
 
 	public virtual void Start () {
 
	}
 
	public virtual void Update () {
 		
	}
}
