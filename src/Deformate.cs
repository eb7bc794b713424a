/*
 * Dents a mesh where a non-enemy projectile strikes. Each vertex of MeshObject's mesh that lies
 * within radiusDeformate of a contact point is pushed, and the mesh is written back only if some
 * vertex moved.
 */
using UnityEngine;

public class Deformate : MonoBehaviour
{
	public GameObject MeshObject;
	private Mesh mesh;
	public float radiusDeformate = 0.2f;
	public float multiply = 0.05f;
	private void Start () {
		// Reading MeshFilter.mesh gives this renderer its own mesh instance, so these edits do not
		// change other objects that share the asset.
		mesh = MeshObject.GetComponent<MeshFilter>().mesh;
	}
	
	void OnCollisionEnter (Collision collision) {
		GameObject c = collision.gameObject;
		
		if (c.CompareTag("Projectile"))
		{
			if (c.GetComponent<Projectile>().isEnemy())
			{
				return;
			}
			bool deformate = false;
			
			Vector3[] vertices = mesh.vertices;
			for(int i=0;i<vertices.Length;i++){
                for(int j=0;j<collision.contacts.Length;j++){
                    Vector3 newP=MeshObject.transform.InverseTransformPoint(collision.contacts[j].point);
                    Vector3 dir=-newP;
                    float dist=Vector3.Distance(newP,vertices[i]);
                    if(dist<radiusDeformate){
						// The push points toward the mesh origin and grows as the vertex nears the
						// contact. With radius 0.2, distance 0.1 and multiply 0.05, the offset is
						// dir*0.005.
						Vector3 f=dir*(radiusDeformate-dist)*multiply;
                        vertices[i]+=f;
                        deformate=true;
                    }
                }
            }
 
            // Normals and bounds are recalculated only after a change, so lighting and culling
            // follow the moved vertices.
            if(deformate){
                mesh.vertices=vertices;
                mesh.RecalculateNormals();
                mesh.RecalculateBounds();
            }
		}
	}
}
