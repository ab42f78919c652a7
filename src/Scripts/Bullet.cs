using UnityEngine;

//## Script attaché à "Bullet", qui gere les phases de creation et de deplacement du projectile pendant que l'effet est actif, ainsi qu'une verification des impacts

[System.Serializable]
public class Bullet : MonoBehaviour {
	public GameObject player;

	public float lifeTime = 0f;
	public string bName;
	public float muzzleVelocity; //## Vitesse de sortie du canon
	public float speedSound = 343; //## Vitesse du son
	
	public float zero; //## Vitesse au moment du tir
	public float velocity; //## Vitesse actuelle
	public float energy;
	public float mach; //## Vitesse du son en fonction de la vitesse actuelle

	public float coefDrag; //## coefficient de correction du drag

	public AnimationCurve G7Drag;
	
	private Color colorE;
	private Color colorV;
	
	public bool drawE;
	public bool drawV;

	public GameObject lineP;

	public virtual void Start () {
	  // With the default lifeTime of 0, the bullet is destroyed at the end of its first frame.
	  Destroy(gameObject,lifeTime);
	}
	
	
	//## Fonction de tir de la balle
	public virtual void Fire(float InitialV) {
	  // Launch speed is (muzzleVelocity + InitialV * (1.22 - 6.45 * mass)) * 0.5. For example,
	  // 800, 100 and 0.01 give (800 + 115.55) * 0.5 = 457.8.
	  float InitialZV = (muzzleVelocity+(InitialV*((-6.45f*(rigidbody.mass)) +1.22f)))*0.5f;
	  rigidbody.constraints=RigidbodyConstraints.None; //## Relachement des contraintes de mouvement
	  // VelocityChange ignores mass, so InitialZV is added straight to the velocity.
	  rigidbody.AddForce(transform.TransformDirection(Vector3.forward)*InitialZV,ForceMode.VelocityChange); //## Pour forcer la balle à avancer
	  Debug.Log("Fire "+bName+" @ iV : "+InitialZV+" with rifle @ v : "+InitialV);
	  rigidbody.useGravity=true;
		// Drag is read once from the curve at x = 2 and is not updated in flight.
		rigidbody.drag=GetDrag(2);
	  // The first step is tested at once, using the launch speed.
	  CheckCollision(transform,InitialZV);
	}
	
	
	//## Fonction de mise a jour a chaque frame
	public virtual void FixedUpdate() {
		//## Une fois le coup parti, on actualise les informations, et on regarde vers le centre de gravité du projectile
		velocity=rigidbody.velocity.magnitude;
		// Kinetic energy: 0.01 kg at 800 gives 3200.
		energy = 0.5f*rigidbody.mass*Mathf.Pow(velocity,2);
		mach = velocity/speedSound;
		
		// Facing along the velocity makes the raycasts in CheckCollision follow the trajectory.
		transform.LookAt(transform.position+rigidbody.velocity);
		
	if(mach<=5){colorV=new Color (0, 0, 0.5f);}
	if(mach<1.2f){colorV=new Color (0, 0, 1);}
	if(mach<0.8f){colorV=new Color(0, 0.5f, 1);}
	if(mach>=0.8f){colorV=new Color(0, 1, 1);}

	// Each later test overrides the one before, so the smallest threshold the energy fits decides
	// the colour. For example, 800 gives (1, 0.5, 0).
	if(energy>15000){colorE=Color.black;}
	if(energy<=10000){colorE=Color.red;}
	if(energy<=5000){colorE=new Color(0.8f,0.1f,0);}
	if(energy<=2000){colorE=new Color(1, 0.3f, 0);}
	if(energy<=1000){colorE=new Color(1, 0.5f, 0);}
	if(energy<=500){colorE=new Color(1, 0.7f, 0);}
	if(energy<=100){colorE=new Color(1, 1, 0);}
	if(energy<=50){colorE=Color.white;}
	if(energy<50){colorE=Color.grey;}
	
	// At 30 or less, nothing is drawn and no hits are checked.
	if(energy > 30) {
  		Debug.DrawRay(transform.position, transform.forward * velocity*Time.fixedDeltaTime, colorE, 40);
  		if(Rifle.showE){
  		DrawLineGL.DrawLine(transform.position, transform.position + transform.forward * velocity*Time.fixedDeltaTime, colorE, 40);
		}
		if(Rifle.showV){
			DrawLineGL.DrawLine(transform.position, transform.position + transform.forward * velocity*Time.fixedDeltaTime, colorV, 40);
		}
		CheckCollision(transform,velocity);
	}
	}
	
	
	//## Fonction de test de collision: on compare la vitesse au moment du tir avec la vitesse du projectile selon le temps écoulé depuis la dernière frame
	public virtual void CheckCollision( Transform tr, float v ){
	    // Without an assigned player, no hit is processed.
	    if (player){
		    RaycastHit[] hit = null;
		    // The ray covers one physics step of travel, so nothing between steps is skipped. For
		    // example, 800 * 0.02 s = 16 units.
		    hit = Physics.RaycastAll( tr.position , tr.forward, v*Time.fixedDeltaTime );
		    
		    float mag = 0.5f*rigidbody.mass*Mathf.Pow(v,2);
	
		    for (int i = 0; i < hit.Length; i++) {
			    if
				  (hit[i].rigidbody)
				{
		        if(hit[i].rigidbody.tag!="Player"){
		          // Only the server pushes non-player bodies, using the kinetic energy as the
		          // force.
		          if(Network.isServer){
		            hit[i].rigidbody.AddForceAtPosition(tr.forward*mag,hit[i].point);
		          }
			    }
			    else if(player.networkView.isMine && (((Player)hit[i].rigidbody.gameObject.GetComponent(typeof(Player))).team!=((Player)player.GetComponent(typeof(Player))).team ) && (!((Player)hit[i].rigidbody.gameObject.GetComponent(typeof(Player))).isShot)){
					((Player)player.GetComponent(typeof(Player))).game.SetScore(((Player)player.GetComponent(typeof(Player))).pName, ((Player)hit[i].rigidbody.gameObject.GetComponent(typeof(Player))).pName);
					((Player)hit[i].rigidbody.gameObject.GetComponent(typeof(Player))).networkView.RPC("IsShot", RPCMode.OthersBuffered,tr.forward*mag, hit[i].point);
				}
		    }
		    else if(hit[i].collider){
		      // Non-rigidbody colliders tagged "Level" stop the bullet.
		      if(hit[i].collider.tag=="Level"){
		        Destroy(gameObject);
		      }
		    }
		    }
	  	}
	}
	
	
	//## Fonction de calcul de coefficient de drag selon le G7DragCurve
	public virtual float GetDrag( float x )
	{
	    float y = G7Drag.Evaluate(x);
	    y*=coefDrag;
		return y;
	}
}
