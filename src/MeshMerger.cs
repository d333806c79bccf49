/*
 * Merges meshes into one mesh drawn by a SkinnedMeshRenderer added to this object. Each source
 * transform becomes a bone with full weight on its own vertices, so the merged vertices follow
 * their source objects. The first pass sums array sizes. The second pass copies vertices, normals,
 * uvs and triangles using running counters, then hides each source renderer.
 */
using UnityEngine;

public class MeshMerger : MonoBehaviour {
	
	public MeshFilter[] meshFilters;
	public Material material;
	
	void Start () {
		// If filters not provided use any found in child objects
		if (meshFilters.Length == 0) {
			Component[] filters = GetComponentsInChildren(typeof(MeshFilter));
			meshFilters = new MeshFilter[filters.Length];
			int i = 0;
			foreach(Component filter in filters) {
				meshFilters[i++] = filter as MeshFilter;
			}
		}
		
		// Calculate vertex, normals, triangles, uv quantities
		int vertexQty = 0;
		int normalQty = 0;
		int triangleQty = 0;
		int uvQty = 0;
		foreach(MeshFilter meshFilter in meshFilters) {
			vertexQty += meshFilter.mesh.vertices.Length;
			normalQty += meshFilter.mesh.normals.Length;
			triangleQty += meshFilter.mesh.triangles.Length;
			uvQty += meshFilter.mesh.uv.Length;

			// With no material assigned, the first filter's renderer material is used for the
			// whole merged mesh.
			if(material == null)
			{
				material = meshFilter.gameObject.renderer.material;
			}
		}
		
		// Build vertex, normals and bone weight arrays
		Vector3[] vertices = new Vector3[vertexQty];
		Vector3[] normals = new Vector3[normalQty];
		Transform[] bones = new Transform[meshFilters.Length];
		Matrix4x4[] bindPoses = new Matrix4x4[meshFilters.Length];
		BoneWeight[] boneWeights = new BoneWeight[vertexQty];
		int[] triangles = new int[triangleQty];
		Vector2[] uv = new Vector2[uvQty];
		int vCounter = 0;
		int nCounter = 0;
		int tCounter = 0;
		int uCounter = 0;
		int bCounter = 0;
		foreach(MeshFilter meshFilter in meshFilters) {
			foreach(int i in meshFilter.mesh.triangles) {
				// Indices are shifted by the vertices already copied, so this must run before the
				// vertex loop advances vCounter. For example, after a 24-vertex first mesh, index
				// 0 of the second mesh becomes 24.
				triangles[tCounter++] = i + vCounter;
			}
			bones[bCounter] = meshFilter.transform;
			// An identity bind pose keeps vertices in their source mesh's local space, and the
			// bone's current transform places them in the world.
			bindPoses[bCounter] = Matrix4x4.identity;
			foreach(Vector3 v in meshFilter.mesh.vertices) {
				// Every vertex follows exactly one bone, the transform of the mesh it came from.
				boneWeights[vCounter].weight0 = 1.0f;
				boneWeights[vCounter].boneIndex0 = bCounter;
				vertices[vCounter++] = v;
			}
			foreach(Vector3 n in meshFilter.mesh.normals) {
				normals[nCounter++] = n;
			}
			foreach(Vector2 u in meshFilter.mesh.uv) {
				uv[uCounter++] = u;
			}
			bCounter++;
			// Disable mesh renderer for this child mesh
			MeshRenderer mr = meshFilter.gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			// Source renderers are hidden, but their transforms still drive the merged vertices.
			if(mr) 
				mr.enabled = false;
		}
		
		// Build new mesh
		Mesh mesh = new Mesh();
		mesh.name = gameObject.name;
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.boneWeights = boneWeights;
		mesh.uv = uv;
		mesh.triangles = triangles;
		mesh.bindposes = bindPoses;
		
		// Add SkinnedMeshRenderer and set bone paths
		SkinnedMeshRenderer smr = gameObject.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		smr.sharedMesh = mesh;
		smr.bones = bones;
		
		// Add material
		renderer.material = material;
	}
}
