using UnityEngine;

//##Ce script est utilise pour faire bouger (onduler) la mer dans la map

[System.Serializable]
public class CrumpleMesh : MonoBehaviour {
    public CrumpleMesh() {
        scale = 1;
        speed = 1;
    }
    
    public float scale;
    public float speed;
    public bool recalculateNormals;
    private Vector3[] baseVertices;
    private Perlin noise;
    
    //## Appel des fonction Perlin qui generent des ondulations
    public virtual void Start() {
        noise = new Perlin();
    }

    public virtual void FixedUpdate() {
        // Reading .mesh gives this object its own mesh instance, so the shared asset is left
        // unchanged.
        Mesh mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
        
        // The rest vertices are captured once, and each step offsets from them, so waves never
        // build up.
        if (baseVertices == null)
            baseVertices = mesh.vertices;
            
        Vector3[] vertices = new Vector3[baseVertices.Length];
        float time = Time.time * speed + 0.1365143f;
        float time2 = Time.time * speed + 1.21688f;
        float time3 = Time.time * speed + 2.5564f;
        //## Pour chaque sommet du "mesh" ("tissu" du niveau), la composante en Y est deplacee pour donner l'impression de vagues
        for (int i = 0; i < vertices.Length; i++)
        {
            Vector3 vertex = baseVertices[i];
            
           // The height offset is noise * scale, sampled at time plus position, so neighbouring
           // vertices move together.
           vertex.y += noise.Noise(time2 + vertex.x, time2 + vertex.y, time2+vertex.z) * scale;
            
            vertices[i] = vertex;
        }
        mesh.vertices = vertices;   
        if (recalculateNormals)
            mesh.RecalculateNormals();                
        mesh.RecalculateBounds();
        ((MeshCollider)GetComponent(typeof(MeshCollider))).sharedMesh = null;
        ((MeshCollider)GetComponent(typeof(MeshCollider))).sharedMesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
    }
}
