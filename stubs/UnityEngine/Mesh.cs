// A stand-in for Unity's engine: meshes, their components, layers and raycasts against mesh colliders.
using System;

namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector3[] normals { get; private set; } = new Vector3[0];

		public int vertexCount
		{
			get { return vertices.Length; }
		}

		public void Clear()
		{
			vertices = new Vector3[0];
			triangles = new int[0];
			normals = new Vector3[0];
		}

		// each vertex's normal: the sum of the normals of the triangles it is in, normalized
		public void RecalculateNormals()
		{
			Vector3[] sums = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 a = vertices[triangles[i]];
				Vector3 face = Vector3.Cross(vertices[triangles[i + 1]] - a, vertices[triangles[i + 2]] - a).normalized;
				for (int j = i; j < i + 3; j++)
					sums[triangles[j]] = sums[triangles[j]] + face;
			}
			normals = Array.ConvertAll(sums, n => n.normalized);
		}

		// the stand-in keeps no bounds: nothing reads them
		public void RecalculateBounds() { }
	}

	public class Material : Object { }

	public class MeshRenderer : Behaviour
	{
		public Material sharedMaterial;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class LayerMask
	{
		// Unity's built-in layers; the host's part names user layers 8 to 31, as a Unity project's settings do
		public static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

		public static int NameToLayer(string name)
		{
			return string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(layerNames, name);
		}
	}

	public static class Physics
	{
		// the nearest hit on a triangle of an enabled MeshCollider of a live GameObject on a layer in layerMask
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			bool hit = false;
			foreach (GameObject gameObject in GameObject.scene)
			{
				MeshCollider collider = gameObject.GetComponent<MeshCollider>();
				if (0 == (layerMask & (1 << gameObject.layer)) || null == collider || !collider.enabled || null == collider.sharedMesh)
					continue;
				Mesh mesh = collider.sharedMesh;
				for (int i = 0; i + 2 < mesh.triangles.Length; i += 3)
				{
					Vector3 a = gameObject.transform.TransformPoint(mesh.vertices[mesh.triangles[i]]);
					Vector3 b = gameObject.transform.TransformPoint(mesh.vertices[mesh.triangles[i + 1]]);
					Vector3 c = gameObject.transform.TransformPoint(mesh.vertices[mesh.triangles[i + 2]]);
					float distance = Intersect(ray, a, b, c);
					if (distance >= 0 && distance <= nearest)
					{
						nearest = distance;
						hitInfo.point = ray.origin + ray.direction * distance;
						hit = true;
					}
				}
			}
			return hit;
		}

		// how far along the ray it meets the triangle, or -1 (Moller-Trumbore)
		static float Intersect(Ray ray, Vector3 a, Vector3 b, Vector3 c)
		{
			Vector3 edge1 = b - a, edge2 = c - a;
			Vector3 p = Vector3.Cross(ray.direction, edge2);
			float determinant = Vector3.Dot(edge1, p);
			if (MathF.Abs(determinant) < 1e-7f)
				return -1;
			Vector3 s = ray.origin - a;
			float u = Vector3.Dot(s, p) / determinant;
			Vector3 q = Vector3.Cross(s, edge1);
			float v = Vector3.Dot(ray.direction, q) / determinant;
			if (u < 0 || v < 0 || u + v > 1)
				return -1;
			return Vector3.Dot(edge2, q) / determinant;
		}
	}
}
