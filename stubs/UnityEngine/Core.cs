// Stand-in for Unity's UnityEngine core (not the real engine): Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and coroutine yields. Objects live in Engine's lists; messages (Awake, Start,
// Update, OnTriggerEnter, SendMessage...) are called by name through reflection, private ones too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates the core of UnityEngine so game scripts can run outside the engine. Each GameObject
	/// adds itself to Engine.objects when built, and adding components, activating, enabling and
	/// reparenting all report to Engine.Sync so the engine's lists keep up. SendMessage looks a
	/// method up by name through Engine.Call and calls it on each MonoBehaviour that is not
	/// destroyed, but only while the object is active in the hierarchy. A coroutine keeps a stack
	/// of iterators. Run advances it at once to its first yield; after that, Ready checks each
	/// later frame, never the same one, whether the awaited WaitForSeconds, WWW, AsyncOperation or
	/// coroutine has finished. Instantiate goes through Cloner, which builds the whole copied tree
	/// before copying any fields, so references into the tree can be pointed at the copies.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum Space { World = 0, Self = 1 }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	/// <summary>
	/// The type argument is dropped, so AddComponent here never adds the required component, unlike
	/// Unity, which adds it along with the component that asks for it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

	public class Object
	{
		[SerializeField] string m_name = "";
		[NonSerialized] internal bool destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) {
			bool da = Dead(a), db = Dead(b);
			if (da || db) return da && db;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
		public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add(obj); }
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go) go.transform.root.gameObject.keep = true;
		}
		internal Object CloneShallow() { Object o = (Object)MemberwiseClone(); o.destroyed = false; return o; }
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> comps = new List<Component>();
		[NonSerialized] internal bool activeSelfValue = true, keep, asset;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool withTransform) {
			this.name = name;
			Engine.objects.Add(this);
			if (withTransform) AddComponent(typeof(Transform));
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)comps[0]; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy {
			get { Transform p = transform.parent; return activeSelfValue && !asset && (p == null || p.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value) {
			if (activeSelfValue == value) return;
			activeSelfValue = value;
			Engine.Sync(this);
		}

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			Engine.Sync(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent(Type type) {
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return comps.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray(); }
		// Active ones only, this object first, depth first.
		public Component[] GetComponentsInChildren(Type type) {
			List<Component> list = new List<Component>();
			Collect(type, list);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return Array.ConvertAll(GetComponentsInChildren(typeof(T)), c => (T)(object)c); }
		void Collect(Type type, List<Component> list) {
			if (!activeInHierarchy) return;
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) list.Add(c);
			foreach (Transform t in transform) t.gameObject.Collect(type, list);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool found = false;
			if (activeInHierarchy)
				foreach (Component c in comps.ToArray())
					if (c is MonoBehaviour && !c.destroyed) found |= Engine.Call(c, methodName, value);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool active { get { return go.active; } set { go.active = value; } }

		public Renderer renderer { get { return go.renderer; } }
		public Animation animation { get { return go.animation; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Camera camera { get { return go.camera; } }
		public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_enabled = true;
		public bool enabled {
			get { return m_enabled; }
			set { if (m_enabled == value) return; m_enabled = value; Engine.Sync(this); }
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;

		internal bool Ready() {
			if (done || frame >= Time.frameCount) return false;
			if (wait is WaitForSeconds) return Time.time >= until - 1e-4f;
			if (wait is WWW) { ((WWW)wait).WaitDone(); return ((WWW)wait).isDone; }
			if (wait is Coroutine) return ((Coroutine)wait).done;
			if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
			return true;
		}
		internal void Advance() {
			while (stack.Count > 0) {
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); done = true; return; }
				if (done) return;
				if (!more) { stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				wait = y;
				frame = Time.frameCount;
				if (y is WaitForSeconds) until = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
			done = true;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started, isOn;
		[NonSerialized] internal List<Coroutine> routines = new List<Coroutine>();
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return Run(routine); }
		public Coroutine StartCoroutine(string methodName) {
			MethodInfo m = Engine.Find(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			Coroutine co = Run((IEnumerator)m.Invoke(this, null));
			if (co != null) co.method = methodName;
			return co;
		}
		// Stops the coroutines started by that method name.
		public void StopCoroutine(string methodName) {
			foreach (Coroutine co in routines) if (co.method == methodName) co.done = true;
			routines.RemoveAll(co => co.method == methodName);
		}
		Coroutine Run(IEnumerator routine) {
			if (!go.activeInHierarchy) {
				Debug.LogWarning("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = this };
			co.stack.Push(routine);
			co.frame = -1;
			routines.Add(co);
			Engine.routines.Add(co);
			co.Advance();
			return co;
		}
		public void StopAllCoroutines() {
			foreach (Coroutine co in routines) co.done = true;
			routines.Clear();
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return parentT; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = value != null ? value.lossyScale : Vector3.one;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				Engine.Sync(gameObject);
			}
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		Vector3 Local(Vector3 p) { return localPosition + localRotation * Vector3.Scale(localScale, p); }
		public Vector3 TransformPoint(Vector3 p) { p = Local(p); return parentT == null ? p : parentT.TransformPoint(p); }
		public Vector3 InverseTransformPoint(Vector3 p) {
			if (parentT != null) p = parentT.InverseTransformPoint(p);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
		}

		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Matrix4x4 localToWorldMatrix { get { Matrix4x4 m = Matrix4x4.TRS(localPosition, localRotation, localScale); return parentT == null ? m : parentT.localToWorldMatrix * m; } }
		public Matrix4x4 worldToLocalMatrix { get {
			Quaternion r = Quaternion.Inverse(localRotation);
			Matrix4x4 m = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1f / localScale.x, 1f / localScale.y, 1f / localScale.z)) * Matrix4x4.TRS(r * -localPosition, r, Vector3.one);
			return parentT == null ? m : m * parentT.worldToLocalMatrix;
		} }
		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void Rotate(Vector3 axis, float angle, Space relativeTo) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}

	// Instantiate: copies a GameObject tree with its components; references into the tree go to the copies.
	static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion rotation) {
			GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (src == null) return original.CloneShallow();
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			GameObject copy = Make(src.transform, null, map, pairs);
			copy.name = src.name + "(Clone)";
			foreach (Component c in pairs) CopyFields(c, (Component)map[c], map);
			Transform t = copy.transform;
			t.localPosition = position ?? src.transform.position;
			t.localRotation = position.HasValue ? rotation : src.transform.rotation;
			Engine.Sync(copy);
			return (Object)map[original];
		}

		static GameObject Make(Transform src, Transform parent, Dictionary<object, object> map, List<Component> pairs) {
			GameObject g = new GameObject(src.name, false);
			g.tag = src.gameObject.tag;
			g.layer = src.gameObject.layer;
			g.activeSelfValue = src.gameObject.activeSelfValue;
			map[src.gameObject] = g;
			foreach (Component c in src.gameObject.comps) {
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.comps.Add(n);
				map[c] = n;
				pairs.Add(c);
			}
			Transform t = g.transform;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			foreach (Transform child in src.children) Make(child, t, map, pairs);
			return g;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static FieldInfo[] Fields(Type type) {
			FieldInfo[] f;
			if (fieldCache.TryGetValue(type, out f)) return f;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!fi.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(fi.FieldType)) list.Add(fi);
			return fieldCache[type] = list.ToArray();
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map) {
			foreach (FieldInfo f in Fields(from.GetType())) {
				object v = f.GetValue(from);
				object fresh = f.FieldType.IsValueType ? null : f.GetValue(to);
				f.SetValue(to, Value(v, fresh, map));
			}
		}

		static object Value(object v, object fresh, Dictionary<object, object> map) {
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			Type type = v.GetType();
			if (type.IsValueType) {
				if (type.Namespace == "UnityEngine") return v;
				object box = Activator.CreateInstance(type);
				CopyFields(v, box, map);
				return box;
			}
			if (v is Array) {
				Array a = (Array)v, n = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Value(a.GetValue(i), null, map), i);
				return n;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList n = (IList)Activator.CreateInstance(type);
				foreach (object o in (IList)v) n.Add(Value(o, null, map));
				return n;
			}
			// Other plain objects: [Serializable] ones of the game are copied member by member; for the rest the
			// copy keeps what its own initializer made, else it shares the original's object.
			if (!type.IsSerializable || v is IDictionary || type.Namespace != null && type.Namespace.StartsWith("System")) return fresh ?? v;
			if (map.TryGetValue(v, out m)) return m;
			object copy = fresh != null && fresh.GetType() == type ? fresh : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			map[v] = copy;
			CopyFields(v, copy, map);
			return copy;
		}
	}
}
