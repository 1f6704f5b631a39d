/*
 * Visualises the box colliders of child objects. In the editor it draws them as translucent cubes.
 * At start it gives each child a mesh renderer using mat and a single quad covering one face of
 * its box.
 */
using UnityEngine;

public class Fx_ColliView2 : MonoBehaviour {
	public Material mat;
	public Color colorAny = new Color(0.1f, 1.0f, 0, 0.2f);
	
	public void OnDrawGizmos(){
		BoxCollider bc = null;
		
		foreach(Transform t in transform){
			bc = t.GetComponent<BoxCollider>();
			if(bc == null) continue;
			
			Vector3 v = bc.size;
			// Negative box sizes are made positive and written back to the collider, both here and
			// in Start.
			v.x = Mathf.Abs(v.x);
			v.y = Mathf.Abs(v.y);
			v.z = Mathf.Abs(v.z);
			bc.size = v;
			
			Gizmos.color = colorAny;
			Gizmos.matrix = t.localToWorldMatrix;
			Gizmos.DrawCube(bc.center, bc.size);			
		}
	}
	
	public void Start() {
		foreach(Transform t in transform) {
			MeshFilter mf = t.gameObject.GetComponent<MeshFilter>();
			// Mesh components are added before the collider check, so children without a
			// BoxCollider still get them but receive no mesh.
			if(mf == null) mf = t.gameObject.AddComponent(typeof(MeshFilter)) as MeshFilter;
			
			MeshRenderer mr = t.gameObject.GetComponent<MeshRenderer>();
			if(mr == null) mr = t.gameObject.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
			mr.material = mat;
			
			Mesh m = new Mesh();
			m.Clear();
			
			BoxCollider bc = t.GetComponent<BoxCollider>();
			if(bc == null) continue;
			Vector3 v = bc.size;
			v.x = Mathf.Abs(v.x);
			v.y = Mathf.Abs(v.y);
			v.z = Mathf.Abs(v.z);
			bc.size = v;
			Vector3 center = bc.center;
			Vector3 size = bc.size;
			// All four corners lie on the +z face (centre.z plus half the depth), in the child's
			// local space.
			m.vertices = new Vector3[] {
				new Vector3( 0.5f*size.x+center.x,-0.5f*size.y+center.y, 0.5f*size.z+center.z),
				new Vector3( 0.5f*size.x+center.x, 0.5f*size.y+center.y, 0.5f*size.z+center.z),
				new Vector3(-0.5f*size.x+center.x,-0.5f*size.y+center.y, 0.5f*size.z+center.z),
				new Vector3(-0.5f*size.x+center.x, 0.5f*size.y+center.y, 0.5f*size.z+center.z)
			};
			
			// The two triangles, over corners 2,1,0 and 3,1,2, together cover the whole face.
			m.triangles = new int[] { 2, 1, 0, 3, 1, 2};
			m.uv = new Vector2[] { new Vector2(1,1), new Vector2(1,0), new Vector2(0,1), new Vector2(0,0) };
			
			m.RecalculateBounds();
			m.RecalculateNormals();
			m.Optimize();
			
			mf.mesh = m;
		}
	}
}
