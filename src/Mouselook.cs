using UnityEngine;

//## Script attaché au joueur (axe MouseX: il tourne le joueur) et a la camera (axe MouseY: il incline la camera)

[System.Serializable]
public class Mouselook : MonoBehaviour {
	public enum RotationAxes { MouseX, MouseY }
	public RotationAxes axes = RotationAxes.MouseX;
	//## Changee avec KeypadPlus et KeypadMinus (Player)
	public static float sensitivity = 5;
	//## Reduit dans la lunette (Scope)
	public static float sensitivityCoef = 1;
	public float minimumY = -60;
	public float maximumY = 60;
	public float rotationX = 0;
	public float rotationY = 0;

	public virtual void Update () {
		if (axes == RotationAxes.MouseX) {
			rotationX += Input.GetAxis("Mouse X") * sensitivity * sensitivityCoef;
			transform.localEulerAngles = new Vector3(0, rotationX, 0);
		} else {
			rotationY += Input.GetAxis("Mouse Y") * sensitivity * sensitivityCoef;
			rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
			transform.localEulerAngles = new Vector3(-rotationY, 0, 0);
		}
	}
}
