// Stand-in for the Unity engine: colliders as axis-aligned boxes, rigidbodies, the character controller and the nav agent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }
		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
		internal Vector3 Min { get { return transform.TransformPoint(center) - Extents; } }
		internal Vector3 Max { get { return transform.TransformPoint(center) + Extents; } }
		internal Vector3 Extents { get { Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
		public Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Extents * 2f); } }
		internal bool Overlaps(Collider o) { Vector3 a = Min, b = Max, c = o.Min, d = o.Max; return a.x < d.x && c.x < b.x && a.y < d.y && c.y < b.y && a.z < d.z && c.z < b.z; }
		public Vector3 ClosestPointOnBounds(Vector3 p)
		{
			Vector3 a = Min, b = Max;
			return new Vector3(Mathf.Clamp(p.x, a.x, b.x), Mathf.Clamp(p.y, a.y, b.y), Mathf.Clamp(p.z, a.z, b.z));
		}
	}

	public class BoxCollider : Collider { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool useGravity = true, isKinematic;
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (mode == ForceMode.Impulse) velocity += force / mass;
			else if (mode == ForceMode.VelocityChange) velocity += force;
			else velocity += (mode == ForceMode.Force ? force / mass : force) * Time.fixedDeltaTime;
		}
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier)
		{
			Vector3 d = transform.position - position;
			float falloff = radius <= 0 ? 1 : Math.Max(0f, 1 - d.magnitude / radius);
			// Unlike Unity, which moves the explosion point down by upwardsModifier, this stub
			// tilts the push direction upward by a tenth of upwardsModifier; radius 0 gives full
			// force at any distance, as in Unity.
			AddForce((d.normalized + Vector3.up * upwardsModifier * 0.1f).normalized * force * falloff, ForceMode.Impulse);
		}
	}

	public class CharacterController : Collider
	{
		/// <summary>
		/// height and radius are ignored here: the box is the 1×2×1 size set in the constructor,
		/// whereas in Unity they shape the capsule.
		/// </summary>
		public float height = 2f, radius = 0.5f, stepOffset = 0.3f;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		public CharacterController() { size = new Vector3(1f, 2f, 1f); }

		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			CollisionFlags flags = CollisionFlags.None;
			isGrounded = false;
			for (int axis = 0; axis < 3; axis++)
			{
				Vector3 step = Vector3.zero;
				step[axis] = motion[axis];
				if (step == Vector3.zero) continue;
				transform.position += step;
				// A blocked axis is undone whole rather than moved up to the contact, and
				// stepOffset is not used for climbing, unlike Unity.
				if (Physics.All().Any(c => !c.isTrigger && c.transform.root != transform.root && Overlaps(c)))
				{
					transform.position -= step;
					if (axis == 1) { flags |= motion.y < 0 ? CollisionFlags.Below : CollisionFlags.Above; isGrounded = motion.y < 0; }
					else flags |= CollisionFlags.Sides;
				}
			}
			velocity = (transform.position - start) / Time.deltaTime;
			return flags;
		}
		/// <summary>
		/// Unlike Unity, which ignores speed.y and applies accumulating gravity, this stub adds
		/// speed.y and a fixed gravity step each call.
		/// </summary>
		public bool SimpleMove(Vector3 speed) { Move((speed + Physics.gravity) * Time.deltaTime); return isGrounded; }
	}

	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static IEnumerable<Collider> All()
		{
			return EngineHost.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.Live).ToArray();
		}

		internal static void Simulate(float dt)
		{
			foreach (GameObject go in EngineHost.Live().Where(g => g.activeInHierarchy).ToArray())
			{
				foreach (Rigidbody rb in go.GetComponents<Rigidbody>())
					if (!rb.isKinematic)
					{
						if (rb.useGravity) rb.velocity += gravity * dt;
						rb.transform.position += rb.velocity * dt;
					}
				foreach (AI.NavMeshAgent agent in go.GetComponents<AI.NavMeshAgent>()) agent.Walk(dt);
			}
			Collider[] all = All().ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.transform.root == b.transform.root || !a.Overlaps(b)) continue;
					now.Add((a, b));
					// Only Enter messages are sent here; Unity also sends Stay and Exit.
					if (touching.Contains((a, b))) continue;
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (a.isTrigger || b.isTrigger)
					{
						if (ra != null || rb != null || a is CharacterController || b is CharacterController)
						{
							Tell(a, "OnTriggerEnter", b);
							Tell(b, "OnTriggerEnter", a);
						}
					}
					else if (ra != null && !ra.isKinematic || rb != null && !rb.isKinematic)
					{
						Vector3 rel = (ra != null ? ra.velocity : Vector3.zero) - (rb != null ? rb.velocity : Vector3.zero);
						Vector3 p = b.ClosestPointOnBounds(a.transform.position);
						Tell(a, "OnCollisionEnter", Hit(b, a, p, rel));
						Tell(b, "OnCollisionEnter", Hit(a, b, p, rel));
					}
				}
			touching.Clear();
			touching.UnionWith(now);
		}

		static Collision Hit(Collider other, Collider self, Vector3 p, Vector3 rel)
		{
			return new Collision { collider = other, relativeVelocity = rel, contacts = new[] { new ContactPoint { point = p, normal = (self.transform.position - p).normalized, thisCollider = self, otherCollider = other } } };
		}

		static void Tell(Collider c, string message, object arg)
		{
			if (!c.Live) return;
			EngineHost.Send(c.gameObject, message, arg);
			Rigidbody rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != c.gameObject) EngineHost.Send(rb.gameObject, message, arg);
		}

		static bool Intersect(Collider c, Vector3 origin, Vector3 dir, out float distance)
		{
			distance = 0;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			Vector3 min = c.Min, max = c.Max;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-8f) { if (origin[i] < min[i] || origin[i] > max[i]) return false; continue; }
				float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			// As in Unity, a ray that starts inside a collider does not hit it.
			if (far < Math.Max(near, 0) || near < 0) return false;
			distance = Math.Max(near, 0);
			return true;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
		{
			hit = default(RaycastHit);
			Vector3 dir = direction.normalized;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in All())
				if (Intersect(c, origin, dir, out float d) && d <= best)
				{
					best = d;
					found = true;
					// The normal is the reversed ray direction, not the box face normal that Unity
					// reports.
					hit = new RaycastHit { collider = c, distance = d, point = origin + dir * d, normal = -dir };
				}
			return found;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity) { return Raycast(origin, direction, out _, maxDistance); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) { return Raycast(start, end - start, out hit, (end - start).magnitude); }
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			// A single ray from the capsule's middle stands in for Unity's swept capsule.
			return Raycast((point1 + point2) * 0.5f, direction, out hit, maxDistance + radius);
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return All().Where(c => (c.ClosestPointOnBounds(position) - position).magnitude <= radius).ToArray();
		}
	}
}

namespace UnityEngine.AI
{
	public struct NavMeshHit { public Vector3 position; public bool hit; }

	// No baked mesh here: the walkable surface is the top of every box on a static object (as Unity bakes Navigation Static ones).
	public static class NavMesh
	{
		public const int AllAreas = -1;
		/// <summary>
		/// areaMask is ignored in this stub.
		/// </summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			// As in Unity, a miss leaves the position at infinity.
			hit = new NavMeshHit { position = Vector3.one * float.PositiveInfinity };
			foreach (Collider c in Physics.All())
			{
				if (c.isTrigger || !c.gameObject.isStatic) continue;
				Vector3 min = c.Min, max = c.Max, p = new Vector3(Mathf.Clamp(sourcePosition.x, min.x, max.x), max.y, Mathf.Clamp(sourcePosition.z, min.z, max.z));
				float d = Vector3.Distance(p, sourcePosition);
				if (d <= maxDistance && (!hit.hit || d < Vector3.Distance(hit.position, sourcePosition))) hit = new NavMeshHit { position = p, hit = true };
			}
			return hit.hit;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, angularSpeed = 120f, stoppingDistance, radius = 0.5f, baseOffset;
		public bool isStopped;
		public bool pathPending { get { return false; } }
		public bool isOnNavMesh { get { return true; } }
		public Vector3 destination;
		bool hasPath;
		public Vector3 steeringTarget { get { return hasPath ? destination : transform.position; } }
		// The agent stands baseOffset above its point on the walkable surface.
		public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position - Vector3.up * baseOffset, destination) : 0f; } }
		public Vector3 velocity { get; private set; }
		public bool SetDestination(Vector3 target)
		{
			if (float.IsInfinity(target.x)) return false;
			// The target goes onto the walkable surface within the agent's offset below it (as Unity projects it onto the mesh).
			destination = NavMesh.SamplePosition(target, out NavMeshHit onSurface, baseOffset, NavMesh.AllAreas) ? onSurface.position : target;
			hasPath = true;
			return true;
		}
		public void Stop() { isStopped = true; }
		public void Resume() { isStopped = false; }
		internal void Walk(float dt)
		{
			velocity = Vector3.zero;
			if (!enabled || isStopped || !hasPath || remainingDistance <= stoppingDistance) return;
			// A straight line toward the target, with angularSpeed unused and no routing around
			// obstacles, unlike Unity's pathing.
			Vector3 next = Vector3.MoveTowards(transform.position, destination + Vector3.up * baseOffset, speed * dt);
			velocity = (next - transform.position) / dt;
			transform.position = next;
		}
	}
}
