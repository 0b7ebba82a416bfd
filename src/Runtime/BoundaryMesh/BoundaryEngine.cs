/*custom engine to manage creating 
 * and loading the boundary*/

using System.Collections.Generic;
using UnityEngine;

namespace BoundaryEditorTools.Runtime
{
	public class BoundaryEngine
	{
		/// <summary>
		/// Radius of the sphere gizmo drawn at each node.
		/// </summary>
		public static float NodeRadius = 0.5f;

		/// <summary>
		/// Asset-database path used to build MeshAssetName; NODE_LIST_RESOURCE_FOLDER is the same
		/// folder relative to Resources, for Resources.Load.
		/// </summary>
		public const string NODE_LIST_RESOURCE_ROOT = "Assets/BoundariesAndPrefabs/Resources/BoundaryData/";
		// root folder where mesh objects are located
		public const string NODE_LIST_RESOURCE_FOLDER = "BoundaryData/";

		public static void DrawGizmos(BoundaryBehavior bounds)
		{
			if (bounds.boundary.NumNodes == 0)
				return;

			UnityEngine.Gizmos.color = UnityEngine.Color.magenta;

			foreach (var node in bounds.boundary.Nodes)
			{
				// Node positions are local to the behavior, so they are moved into world space
				// before drawing.
				UnityEngine.Gizmos.DrawSphere(bounds.transform.TransformPoint(node.position), NodeRadius);
			}
		}

		public static Vector3[] GenerateVertices(Boundary bounds)
		{
			List<Vector3> vertices = new List<Vector3>();
			for (int i = 0; i < bounds.Nodes.Count; i++)
			{
				BoundaryNode node = bounds.Nodes[i];

				// Each node yields two vertices: index 2i lies yOffset below the node along its
				// own up axis, 2i+1 lies m_Height above it. Example: a node at the origin with no
				// rotation, yOffset 1 and height 10 gives (0,-1,0) and (0,10,0).
				vertices.Add(node.position + (-(node.rotation * Vector3.up)) * bounds.yOffset);
				vertices.Add(node.position + (node.rotation * Vector3.up) * bounds.m_Height);
			}

			return vertices.ToArray();
		}

		public static Vector3[] ConvertVertexArray(Vector3[] verts)
		{
			List<Vector3> vertices = new List<Vector3>();
			foreach (var vert in verts)
				vertices.Add(vert);
			return vertices.ToArray();
		}

		public static void LoadBoundary(BoundaryBehavior beh, Boundary boundary, string filename)
		{
			if (null == boundary || filename == null || filename == "")
			{
				Debug.LogError("Null boundary object or filename passed to load method.");
				return;
			}

			// Old components are removed first so the rebuilt filter and collider point at the new
			// asset's mesh, and the collider's enabled state carries over.
			beh.DestroyMeshComponents();
			beh.nodeListName = filename;
			beh.boundary = boundary;
			beh.BuildMeshComponents();
		}

		public static Boundary LoadFromResource(string filename)
		{
			// Expects the asset at BoundaryData/name/name under a Resources folder; returns null
			// when none is found.
			return Resources.Load<Boundary>(NODE_LIST_RESOURCE_FOLDER + filename + "/" + filename);
		}
	}
}
