using UnityEngine;

/**
 * Combine multiple mesh into one for one time drawcall
 */
[RequireComponent (typeof(MeshFilter))]
[RequireComponent (typeof(MeshRenderer))]
public class CombineMeshes : MonoBehaviour {

	// Use this for initialization
	void Start () {
		 // The list includes this object's own MeshFilter, so its mesh is folded in, and the loop
		 // deactivates this object too.
		 MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
		 CombineInstance[] combine = new CombineInstance[meshFilters.Length];

        for (var i = 0; i < meshFilters.Length; i++ ) {
            combine[i].mesh = meshFilters[i].sharedMesh;
            // Vertices are baked into this object's local space, since the combined mesh is drawn
            // through its transform.
            combine[i].transform = transform.worldToLocalMatrix * meshFilters[i].transform.localToWorldMatrix;
            meshFilters[i].gameObject.active = false;
        }
        transform.GetComponent< MeshFilter >().mesh = new Mesh();
        transform.GetComponent< MeshFilter >().mesh.CombineMeshes(combine);
        // This turns the object back on after the loop switched it off.
        transform.gameObject.active = true;
	
	}
}
