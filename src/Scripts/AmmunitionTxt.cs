using UnityEngine;

//## Script attaché à "Ammunition", qui sert a afficher le nombre de munitions actuelles et du total de munition

[System.Serializable]
public class AmmunitionTxt : MonoBehaviour {

  public virtual void Start () {
  
  }
  
  public virtual void Update () {
    //## On met à jour l'affichage de l'amunition
    transform.position = new Vector3(0.99f,0,0);
    // Shows rounds in the magazine over the reserve, where the reserve is magazines times
    // capacity. For example, 7 rounds and 5 magazines of 10 gives "7/50".
    guiText.text=(((Rifle)gameObject.transform.parent.gameObject.GetComponent(typeof(Rifle))).currentMagCap.ToString()+"/"+(((Rifle)gameObject.transform.parent.gameObject.GetComponent(typeof(Rifle))).currentMagNb * ((Rifle)gameObject.transform.parent.gameObject.GetComponent(typeof(Rifle))).magazineCapacity).ToString());
  }
}
