// Stand-in for the Unity engine (UnityEngine): rigidbodies that integrate their velocity, box colliders
// for raycasts (a MeshCollider is the box of its mesh), and meshes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	/// <summary>
	/// RigidbodyConstraints has only None here and Step never reads the constraints field, unlike
	/// Unity, whose enum has per-axis freeze flags that the engine applies.
	/// </summary>
	public enum RigidbodyConstraints { None }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool useGravity = true, freezeRotation;
		public RigidbodyConstraints constraints;
		Vector3 angularVelocity, velocityChange, spinChange;

		// Applied at the next physics step, as in Unity.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			float dt = Time.fixedDeltaTime;
			velocityChange += mode == ForceMode.Force ? force * (dt / mass) : mode == ForceMode.Acceleration ? force * dt : mode == ForceMode.Impulse ? force / mass : force;
		}

		// The inertia is taken as the mass on a one-metre arm.
		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			AddForce(force, ForceMode.Force);
			spinChange += Vector3.Cross(position - transform.position, force) * (Time.fixedDeltaTime / mass);
		}

		internal void Step()
		{
			float dt = Time.fixedDeltaTime;
			velocity += velocityChange;
			if (useGravity) velocity += Physics.gravity * dt;
			velocity *= Mathf.Clamp01(1 - drag * dt);
			transform.position += velocity * dt;
			if (!freezeRotation)
			{
				angularVelocity = (angularVelocity + spinChange) * Mathf.Clamp01(1 - angularDrag * dt);
				if (angularVelocity.sqrMagnitude > 0)
					transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
			}
			velocityChange = spinChange = Vector3.zero;
		}
	}

	public struct Bounds
	{
		public Vector3 min, max;
	}

	public class Collider : Component
	{
		internal virtual Bounds? Box => null;

		// Where a ray from outside enters the box, in world units along the ray.
		internal float? Enter(Vector3 origin, Vector3 direction)
		{
			if (!(Box is Bounds b)) return null;
			Vector3 o = transform.InverseTransformPoint(origin), d = transform.InverseTransformPoint(origin + direction) - o;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { b.min.x, b.min.y, b.min.z }, maxs = { b.max.x, b.max.y, b.max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(ds[i]) < 1e-9f)
				{
					if (os[i] < mins[i] || os[i] > maxs[i]) return null;
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				enter = System.Math.Max(enter, System.Math.Min(t1, t2));
				exit = System.Math.Min(exit, System.Math.Max(t1, t2));
			}
			return enter >= 0 && enter <= exit ? enter : (float?)null;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Bounds? Box => new Bounds { min = center - size / 2, max = center + size / 2 };
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		internal override Bounds? Box => sharedMesh?.bounds;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;

		public Rigidbody rigidbody
		{
			get
			{
				for (Transform t = collider.transform; t != null; t = t.parent)
					if (t.rigidbody) return t.rigidbody;
				return null;
			}
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
		{
			direction = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject g in GameInstance.Current.Active())
				foreach (Collider c in g.components.OfType<Collider>())
					if (c.Enter(origin, direction) is float t && t <= distance)
						hits.Add(new RaycastHit { point = origin + direction * t, distance = t, collider = c });
			return hits.ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			hit = RaycastAll(origin, direction, float.PositiveInfinity).OrderBy(h => h.distance).FirstOrDefault();
			return hit.collider != null;
		}
	}

	public class Mesh : Object
	{
		/// <summary>
		/// vertices is a plain field here, so reading it gives the mesh's own array; in Unity each
		/// read of Mesh.vertices returns a new copy.
		/// </summary>
		public Vector3[] vertices = new Vector3[0];
		public Bounds bounds;

		// The stand-in draws nothing, so it keeps no normals.
		public void RecalculateNormals() { }

		public void RecalculateBounds()
		{
			bounds = new Bounds { min = vertices[0], max = vertices[0] };
			foreach (Vector3 v in vertices)
			{
				bounds.min = new Vector3(System.Math.Min(bounds.min.x, v.x), System.Math.Min(bounds.min.y, v.y), System.Math.Min(bounds.min.z, v.z));
				bounds.max = new Vector3(System.Math.Max(bounds.max.x, v.x), System.Math.Max(bounds.max.y, v.y), System.Math.Max(bounds.max.z, v.z));
			}
		}
	}

	public class MeshFilter : Component
	{
		/// <summary>
		/// mesh is a plain field here; in Unity the first read of MeshFilter.mesh duplicates an
		/// assigned mesh and returns that copy.
		/// </summary>
		public Mesh mesh;
	}
}
