using UnityEngine;

//## Script attaché à la reticule de lunette sert a setter le logo sous forme de GUITexture

[System.Serializable]
public class SettingScope : MonoBehaviour {
  public float sizeReticule;
  public GUIText rangeT;
  public GUIText zeroT;
  public Texture2D blackText;
  public Color colorText = Color.black;
  public Scope scope;
  //## Au départ, 2 objets sont créés, c'est juste pour la bande noire de gauche et celle de droite
  public virtual void Start () {
    // The reticle needs children named "Range" and "Zero", each with a GUIText.
    rangeT = (GUIText)gameObject.transform.FindChild("Range").transform.gameObject.GetComponent(typeof(GUIText));
    zeroT = (GUIText)gameObject.transform.FindChild("Zero").transform.gameObject.GetComponent(typeof(GUIText));
    GameObject left = new GameObject();
    GameObject right = new GameObject();
    left.transform.parent = transform;
    right.transform.parent = transform;
    left.name = "left";
    right.name = "right";
    left.transform.position = transform.position;
    right.transform.position = transform.position;
    Vector3 leftPos = left.transform.localPosition;
    // The two bands sit one unit to either side of the reticle, in its local space.
    leftPos.x = 1;
    left.transform.localPosition = leftPos;
    Vector3 rightPos = right.transform.localPosition;
    rightPos.x = -1;
    right.transform.localPosition = rightPos;
    left.AddComponent (typeof(GUITexture));
    right.AddComponent (typeof(GUITexture));
    ((GUITexture)left.GetComponent(typeof(GUITexture))).guiTexture.texture = blackText;
    ((GUITexture)left.GetComponent(typeof(GUITexture))).guiTexture.color = colorText;
    ((GUITexture)right.GetComponent(typeof(GUITexture))).guiTexture.texture = blackText;
    ((GUITexture)right.GetComponent(typeof(GUITexture))).guiTexture.color = colorText;
  }
  
  //## A chaque frame, si le ratio de l'écran change, on change la taille de la reticule pour que ça reste carré.
  public virtual void Update () {
    float res = Screen.width;
    float res2 = Screen.height;
    float screenRatio = res/res2;
    Vector3 scale = transform.localScale;
    // x is divided by the aspect ratio so the reticle stays square on screen. For example, 0.5 at
    // 1920x1080 gives 0.281.
    scale.x = (sizeReticule)/screenRatio;
    scale.y = sizeReticule;
    transform.localScale = scale;
    // GUI element positions are viewport coordinates, so 0.5 centres the reticle.
    transform.position = new Vector3(0.5f,0.5f,0.5f);
    // scope is set by Scope.SetReticleCam right after instantiation.
    zeroT.guiText.text = "ZERO\n"+scope.Z;
    rangeT.guiText.text = "RANGE\n"+scope.range;
  }
}
