// Stand-in for Unity's physics (not the real engine): Rigidbody (mass 1) moved by gravity and its velocity
// (an impulse changes it) in the fixed step; Sphere/Box colliders tested for overlap (boxes as the world axis-aligned box around them)
// in the x-y plane only: the game looks along z through an orthographic camera and uses z as draw order;
// OnTriggerEnter/OnTriggerExit sent to both objects when a pair with a trigger starts or stops touching.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Impulse = 1 }

	/// <summary>
	/// Unity's Rigidbody has mass, drag, a kinematic mode and rotation; this one has none of them:
	/// angularVelocity is never changed, and AddForceAtPosition ignores both the position and the
	/// mode, whereas in Unity a push away from the centre of mass also adds spin.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true;

		// An impulse on a body of mass 1 changes its velocity by f.
		public void AddForceAtPosition(Vector3 f, Vector3 position, ForceMode mode) { velocity += f; }
	}

	public class Collider : Component
	{
		[SerializeField] bool m_enabled = true;
		public bool isTrigger;
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		internal virtual void Bounds(out Vector3 center, out Vector3 half, out float radius) { center = transform.position; half = Vector3.zero; radius = -1f; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override void Bounds(out Vector3 c, out Vector3 half, out float r) {
			Vector3 s = transform.lossyScale;
			c = transform.TransformPoint(center);
			r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			half = new Vector3(r, r, r);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override void Bounds(out Vector3 c, out Vector3 half, out float r) {
			c = transform.TransformPoint(center);
			Vector3 h = Vector3.Scale(size, transform.lossyScale) / 2f;
			Quaternion q = transform.rotation;
			Vector3 ax = q * new Vector3(h.x, 0, 0), ay = q * new Vector3(0, h.y, 0), az = q * new Vector3(0, 0, h.z);
			half = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			r = -1f;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Clear() { touching.Clear(); }

		internal static void Simulate(float dt) {
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.comps) {
					Rigidbody rb = c as Rigidbody;
					if (rb != null) {
						if (rb.useGravity) rb.velocity += gravity * dt;
						rb.transform.position += rb.velocity * dt;
					}
					if (c is Collider && ((Collider)c).enabled) colliders.Add((Collider)c);
				}
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					// Unity sends trigger messages only when at least one of the two colliders has
					// a Rigidbody; this stub pairs any two enabled colliders on different objects
					// when either one is a trigger.
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a, b)) now.Add((a, b));
				}
			foreach ((Collider, Collider) p in now)
				if (!touching.Contains(p)) Send("OnTriggerEnter", p.Item1, p.Item2);
			foreach ((Collider, Collider) p in touching)
				if (!now.Contains(p) && Live(p.Item1) && Live(p.Item2)) Send("OnTriggerExit", p.Item1, p.Item2);
			touching = now;
		}

		static bool Live(Collider c) { return c && c.enabled && c.gameObject.activeInHierarchy; }
		static void Send(string message, Collider a, Collider b) {
			if (!Live(a) || !Live(b)) return;
			foreach (Component c in a.gameObject.comps.ToArray()) if (c is MonoBehaviour && !c.destroyed) Engine.Call(c, message, b);
			if (!Live(a) || !Live(b)) return;
			foreach (Component c in b.gameObject.comps.ToArray()) if (c is MonoBehaviour && !c.destroyed) Engine.Call(c, message, a);
		}

		static bool Overlap(Collider a, Collider b) {
			Vector3 ca, ha, cb, hb;
			float ra, rb;
			a.Bounds(out ca, out ha, out ra);
			b.Bounds(out cb, out hb, out rb);
			ca.z = 0; cb.z = 0;
			if (ra >= 0 && rb >= 0) return (ca - cb).sqrMagnitude <= (ra + rb) * (ra + rb);
			if (ra >= 0) return SphereBox(ca, ra, cb, hb);
			if (rb >= 0) return SphereBox(cb, rb, ca, ha);
			return Math.Abs(ca.x - cb.x) <= ha.x + hb.x && Math.Abs(ca.y - cb.y) <= ha.y + hb.y && Math.Abs(ca.z - cb.z) <= ha.z + hb.z;
		}
		static bool SphereBox(Vector3 c, float r, Vector3 bc, Vector3 h) {
			Vector3 d = c - bc;
			Vector3 p = new Vector3(Mathf.Clamp(d.x, -h.x, h.x), Mathf.Clamp(d.y, -h.y, h.y), Mathf.Clamp(d.z, -h.z, h.z));
			return (d - p).sqrMagnitude <= r * r;
		}
	}
}
