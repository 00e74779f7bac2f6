/*
 * Rotates the particle renderer's mesh toward the current camera each time the object is about to
 * render. Awake swaps in a private copy of the mesh and caches its original vertices, and each
 * render rebuilds the vertices from that cache.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystemRenderer))]
public class WFX_ParticleMeshBillboard : MonoBehaviour {

	private Mesh mesh;
	private Vector3[] vertices;
	private Vector3[] rvertices;

	void Awake () {
		mesh = Instantiate(GetComponent<ParticleSystemRenderer>().mesh);
		GetComponent<ParticleSystemRenderer>().mesh = mesh;
		vertices = new Vector3[mesh.vertices.Length];
		for (int i = 0; i < vertices.Length; i++) {
			vertices[i] = mesh.vertices[i];
		}
		rvertices = new Vector3[vertices.Length];
	}
	
	void OnWillRenderObject(){
		if ((mesh == null) || (Camera.current == null)) return;
		Quaternion rot = Quaternion.LookRotation(Camera.current.transform.forward, Camera.current.transform.up);
		Quaternion rotInverse = Quaternion.Inverse(transform.rotation);
		for (int i = 0; i < rvertices.Length; i++) {
			// Applies the camera's orientation and then undoes the object's own rotation, because
			// mesh vertices are in the object's local space.
			rvertices[i] = (rot * vertices[i]);
			rvertices[i] = (rotInverse * rvertices[i]);
		}
		mesh.vertices = rvertices;				
	}	
}
