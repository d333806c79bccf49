// Stand-in for Unity's rendering, audio, animation, particle and GUI types (not the real engine): plain
// state holders with no device, renderer or GPU behind them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader in this stub, so the result is never null, unlike Unity,
		/// which gives null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
		Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale; name = source.name; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { if (propertyName == "_MainTex") mainTextureOffset = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { if (propertyName == "_MainTex") mainTextureScale = scale; }
	}

	public class Renderer : Component
	{
		[SerializeField] bool m_enabled = true;
		[SerializeField] Material m_material;
		[NonSerialized] bool ownMaterial;
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		// Like Unity, the first read of material gives this renderer its own copy of the one it shares.
		public Material material {
			get {
				if (!ownMaterial && m_material != null) { m_material = new Material(m_material); ownMaterial = true; }
				return m_material;
			}
			set { m_material = value; ownMaterial = true; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones;
	}

	public struct BoneWeight
	{
		public float weight0;
		public int boneIndex0;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public BoneWeight[] boneWeights = new BoneWeight[0];
		public Matrix4x4[] bindposes = new Matrix4x4[0];
		public void CombineMeshes(CombineInstance[] combine) {
			List<Vector3> v = new List<Vector3>(), n = new List<Vector3>();
			List<Vector2> u = new List<Vector2>();
			List<int> t = new List<int>();
			foreach (CombineInstance c in combine) {
				if (c.mesh == null) continue;
				foreach (int i in c.mesh.triangles) t.Add(i + v.Count);
				foreach (Vector3 p in c.mesh.vertices) v.Add(c.transform.MultiplyPoint3x4(p));
				foreach (Vector3 p in c.mesh.normals) n.Add(c.transform.MultiplyVector(p).normalized);
				u.AddRange(c.mesh.uv);
			}
			vertices = v.ToArray(); normals = n.ToArray(); uv = u.ToArray(); triangles = t.ToArray();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		[NonSerialized] bool ownMesh;
		public Mesh mesh {
			get {
				if (!ownMesh) {
					Mesh m = new Mesh();
					if (sharedMesh != null) { m.name = sharedMesh.name; m.vertices = (Vector3[])sharedMesh.vertices.Clone(); m.normals = (Vector3[])sharedMesh.normals.Clone(); m.uv = (Vector2[])sharedMesh.uv.Clone(); m.triangles = (int[])sharedMesh.triangles.Clone(); }
					sharedMesh = m;
					ownMesh = true;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; ownMesh = true; }
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public class AnimationState { }

	// The placeholder art has no clips, so every clip name gives null; nothing is animated.
	public class Animation : Behaviour
	{
		public WrapMode wrapMode;

		public AnimationState this[string name] { get { return null; } }
		public void CrossFade(string animation) { }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		[NonSerialized] float startedAt = -1f;
		public void Play() { startedAt = Time.time; }
		public void Stop() { startedAt = -1f; }
		public void Pause() { startedAt = -1f; }
		public bool isPlaying { get { return startedAt >= 0f && (loop || clip != null && Time.time - startedAt < clip.length); } }
		/// <summary>
		/// This does nothing here, unlike Unity, which creates a temporary object that plays the
		/// clip at the given position.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public static class GUI
	{
		public static Color color = Color.white, contentColor = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class GUIUtility
	{
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) {
			GUI.matrix = Matrix4x4.TRS(new Vector3(pivotPoint.x, pivotPoint.y, 0), Quaternion.identity, new Vector3(scale.x, scale.y, 1))
				* Matrix4x4.TRS(new Vector3(-pivotPoint.x, -pivotPoint.y, 0), Quaternion.identity, Vector3.one) * GUI.matrix;
		}
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) {
			GUI.matrix = Matrix4x4.TRS(new Vector3(pivotPoint.x, pivotPoint.y, 0), Quaternion.Euler(0, 0, angle), Vector3.one)
				* Matrix4x4.TRS(new Vector3(-pivotPoint.x, -pivotPoint.y, 0), Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	// A plain orthographic camera: world x/y from the screen point, the orthographic size and the aspect.
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>
		/// When no enabled camera is tagged MainCamera, this stub falls back to the first enabled
		/// camera it finds, unlike Unity, which gives null in that case.
		/// </summary>
		public static Camera main {
			get {
				Camera first = null;
				foreach (GameObject go in Engine.objects) {
					if (go.destroyed || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c == null || !c.enabled) continue;
					if (go.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}
		// Screen pixels to the camera's viewport rect, -1..1 across it.
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float w = rect.width * Screen.width, h = rect.height * Screen.height;
			float x = ((p.x - rect.x * Screen.width) / w * 2f - 1f) * orthographicSize * w / h, y = ((p.y - rect.y * Screen.height) / h * 2f - 1f) * orthographicSize;
			Transform t = transform;
			return t.position + t.right * x + t.up * y + t.forward * p.z;
		}
		public Vector3 WorldToScreenPoint(Vector3 p) {
			float w = rect.width * Screen.width, h = rect.height * Screen.height;
			Transform t = transform;
			Vector3 d = p - t.position;
			float x = Vector3.Dot(d, t.right) / (orthographicSize * w / h), y = Vector3.Dot(d, t.up) / orthographicSize;
			return new Vector3(rect.x * Screen.width + (x + 1f) / 2f * w, rect.y * Screen.height + (y + 1f) / 2f * h, Vector3.Dot(d, t.forward));
		}
	}
}
