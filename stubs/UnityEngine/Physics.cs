// Stand-in for the Unity engine (UnityEngine): colliders, raycasts and rigidbodies as the game's
// scripts use them. Boxes are axis-aligned; a ray that starts inside a box does not hit it.
// RaycastAll gives its hits in no set order, as Unity's does (here, the colliders' order).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider : Component {
		/// <summary>
		/// This never reports a hit in the stub, so only BoxCollider can be struck; Unity's
		/// Collider.Raycast tests the collider's real shape.
		/// </summary>
		public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = default(RaycastHit);
			return false;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = default(RaycastHit);
			Vector3 min = transform.position + center - size / 2, max = min + size;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++) {
				float o = ray.origin[i], d = ray.direction[i];
				if (Math.Abs(d) < 1e-8f) {
					if (o < min[i] || o > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
				if (Math.Min(t1, t2) > near) {
					near = Math.Min(t1, t2);
					axis = i;
				}
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (near > far || near < 0 || near > maxDistance) return false;
			hitInfo.point = ray.origin + ray.direction * near;
			hitInfo.normal[axis] = ray.direction[axis] > 0 ? -1 : 1;
			hitInfo.distance = near;
			hitInfo.collider = this;
			return true;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity = true;

		/// <summary>
		/// Treats mass as one and changes velocity at once; Unity divides by the body's mass and
		/// applies the force at the next physics step.
		/// </summary>
		public void AddForce(Vector3 force) { velocity += force * Time.deltaTime; }
		public void AddTorque(float x, float y, float z) { angularVelocity += new Vector3(x, y, z) * Time.deltaTime; }

		internal void Step(float dt) {
			if (useGravity) velocity += new Vector3(0, -9.81f, 0) * dt;
			transform.position += velocity * dt;
			transform.rotation = Quaternion.Euler(angularVelocity * (dt * Mathf.Rad2Deg)) * transform.rotation;
		}
	}

	public static class Physics {
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask = DefaultRaycastLayers) {
			List<RaycastHit> hits = new List<RaycastHit>();
			RaycastHit hit;
			foreach (Collider c in Host.Components<Collider>()) {
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out hit, maxDistance)) hits.Add(hit);
			}
			return hits.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
			hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}
	}
}
