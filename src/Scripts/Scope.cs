using UnityEngine;

//## Script attaché a un objet dans "Scope", qui sert à stocker les infos pour setter le rifle.

[System.Serializable]
public class Scope : MonoBehaviour {
	public float angle;
	public Rifle rifle;
	public Transform canon;
	
	//## Pour calculé à la raytrace Zero + nombre de mètre pour que la balle passe a zero où il le faut
	public float rangeFinder;
	public Vector2[] ZValue;
	public int Zindex;
	public int Z;
	//## Pour prendre en compte le zoom pour le leveling de la torche
	public float ZoomScope;
	public float range;
	//## L'image affiché en superposition de la caméra (représente la lunette) 
	public GameObject reticle;
	private GameObject reticleSpawn;
	
	//## Fonction executée au début du jeu
	public virtual void Start () {
		// Needs a Rifle on the parent and a child named "Canon". ChangeZ then applies the Zindex
		// set in the inspector.
		rifle = (Rifle)gameObject.transform.parent.gameObject.GetComponent(typeof(Rifle));
		canon = gameObject.transform.parent.transform.FindChild("Canon");
		ChangeZ();
	}

	//## Fonction executée au début à chaque frame
	public virtual void Update () {
		//## Gestion des touches de changement de Z, comprenent 4 Z prédéfinis comme de vrais viseurs + 0 au départ
		if (Input.GetButtonDown("Zeroing+")){
			// Zindex stays within 0 to 4. Values 1 to 4 read ZValue[Zindex - 1], so ZValue needs
			// at least four entries.
			if(Zindex==4){Zindex=4;}
			else{Zindex++;}
			ChangeZ();
		}
		if (Input.GetButtonDown("Zeroing-")){
			if(Zindex==0){Zindex=0;}
			else{Zindex--;}
			ChangeZ();
		}
		
		//## Séléction de la distance dans l'un des 4 Z, et le calcul de l'angle nécessaire sont gérés ici. Z,angle & Zindex sont setés.
		
		
		//## Fonction pour trouver la distance auquel on se trouve: raytrace
		FindRange();
		Debug.DrawRay((transform.position-new Vector3(0,transform.localPosition.y,0)), transform.TransformDirection(Vector3.forward) * 4000, Color.green);
		
	}
	
	//## Fonction pour trouver la distance auquel on se trouve: raytrace
	public virtual void FindRange(){
		RaycastHit hit;
        Vector3 fwd = transform.parent.transform.TransformDirection(Vector3.forward);
        //## Test raytrace
        if (Physics.Raycast (transform.parent.transform.position, fwd, out hit)) 
        {
             Debug.DrawRay((transform.position+new Vector3(0.1f,-transform.localPosition.y,0)), fwd * hit.distance, Color.red);
             // Range is rounded to whole units, and it is 0 when the unlimited ray hits nothing.
             range=Mathf.Round(hit.distance);
        }
        else
        range=0;
	}
	//## Fonction qui gere le changement de Z et de l'angle nécessaire à l'axe x de la lunette
	public virtual void ChangeZ(){
		float angle = 0;
		float dist = 0;
		Vector3 uselessRange;
		// Index 0 means zero distance and a level barrel.
		if(Zindex==0){ Zindex=0; Z=0; angle=0; dist=0;}
		else{
		  // x is the distance, truncated to an int, and y is the barrel pitch in degrees. For
		  // example, (300.7, 0.2) gives Z 300 and pitch 0.2.
		  Z=(int)ZValue[Zindex-1].x ; angle=ZValue[Zindex-1].y;
		  
		  transform.localRotation = Quaternion.identity;
		  uselessRange = transform.TransformDirection(Vector3.forward)*Z + (transform.position-new Vector3(0,transform.localPosition.y,0)) ;
		  dist = Vector3.Angle(uselessRange-transform.position,transform.localPosition);
		}
		// localEulerAngles returns a copy, so it is read, changed and assigned back.
		Vector3 canonAngles = canon.localEulerAngles;
		canonAngles.x=angle;
		canon.localEulerAngles = canonAngles;
	}
	
	
	
	//## Si la lunette est active, on enable la ui de viseur déclaré dans l'inspecteur
	public virtual void SetReticleCam() {
	  if ( ZoomScope != 0 ){
    	// Field of view is 60 / ZoomScope, so a zoom of 4 gives 15. A zoom of 0 keeps the current
    	// field of view.
    	float camZoom = 60/ZoomScope;
		  Camera.mainCamera.fov = camZoom;
      }
		// Each call spawns a new reticle, and only the latest one is kept for RemoveReticleCam to
		// destroy.
		reticleSpawn = (GameObject)Instantiate(reticle);
    ((SettingScope)reticleSpawn.GetComponent( typeof(SettingScope))).scope = this;
    Mouselook.sensitivityCoef = 0.002f;
  }
	//## Si la lunette est désactivée, on detruit la ui et on remet la caméra par défaut
	public virtual void RemoveReticleCam() {
    Camera.mainCamera.fov = 60;
		if ( reticleSpawn ){
			Destroy(reticleSpawn.gameObject);
		}
    Mouselook.sensitivityCoef = 1;
  }
}
