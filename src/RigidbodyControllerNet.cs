using UnityEngine;

//## Script attaché au joueur: il le fait marcher avec les axes Horizontal et Vertical, par son rigidbody

[System.Serializable]
public class RigidbodyControllerNet : MonoBehaviour {
	public float speed = 5;

	public virtual void FixedUpdate () {
		Vector3 targetVelocity = transform.TransformDirection(new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"))) * speed;
		Vector3 velocityChange = targetVelocity - rigidbody.velocity;
		velocityChange.y = 0;
		rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
	}
}
