/*
 * Builds a strip mesh from a boundary's paired bottom and top vertices, two triangles per edge
 * between consecutive nodes plus a closing pair when looped. ReverseNormals selects the opposite
 * winding and TwoSided emits both, so the surface faces one way, the other, or both.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BoundaryEditorTools.Runtime
{
	public static class BoundaryMesh
	{
		public static Mesh Create(Boundary boundary)
		{
			// Fewer than three vertices means fewer than two nodes, so there is no edge to fill
			// and null is returned.
			if (boundary.Vertices.Length < 3)
				return null;

			if (boundary.Vertices.Length % 2 > 0)
			{
				Debug.LogError("Mesh must be created with even number of vertices.");
				return null;
			}

			Mesh mesh = new Mesh
			{
				vertices = boundary.Vertices,
				triangles = CalculateTriangles(boundary.Vertices, boundary)
			};

			mesh.RecalculateNormals();
			mesh.RecalculateBounds();

			return mesh;
		}

		public static int[] CalculateTriangles(Vector3[] verts, Boundary boundary)
		{
			if (verts.Length == 0)
				return null;

			List<int> triangles = new List<int>();

			bool alternative = false;

			if (!boundary.ReverseNormals || boundary.TwoSided)
			{
				int startIndex = 0;

				// Edge k uses vertices 2k to 2k+3 as (2k,2k+1,2k+2) and (2k+1,2k+3,2k+2); with
				// three nodes this gives (0,1,2), (1,3,2), (2,3,4), (3,5,4).
				while (triangles.Count / 3 < ((verts.Length / 2 - 1) * 2))
				{
					if (!alternative)
					{
						triangles.Add(startIndex);
						triangles.Add(startIndex + 1);
						triangles.Add(startIndex + 2);
					}
					else
					{
						triangles.Add(startIndex - 1);
						triangles.Add(startIndex + 1);
						triangles.Add(startIndex);
						startIndex -= 2;
					}

					alternative = !alternative;
					startIndex += 2;
				}

				if (boundary.Looped)
				{
					// Closing edge between the last node's vertex pair and the first node's pair.
					triangles.Add(verts.Length - 1);
					triangles.Add(1);
					triangles.Add(0);

					triangles.Add(verts.Length - 1);
					triangles.Add(0);
					triangles.Add(verts.Length - 2);
				}
			}

			if (boundary.ReverseNormals || boundary.TwoSided)
			{
				// startIndex only counts indices added by this pass, and is 0 in both cases that
				// reach here because a reverse-only boundary skips the first pass.
				int startIndex = boundary.TwoSided ? 0 : triangles.Count;
				int vertexStartIndex = verts.Length - 1;

				// Walks edges from the last node back, emitting each forward triangle with
				// reversed winding; for three nodes: (5,3,4), (3,2,4), (3,1,2), (1,0,2).
				while (startIndex / 3 < ((verts.Length / 2 - 1) * 2))
				{
					if (!alternative)
					{
						triangles.Add(vertexStartIndex);
						triangles.Add(vertexStartIndex - 2);
						triangles.Add(vertexStartIndex - 1);
						startIndex += 3;
					}
					else
					{
						triangles.Add(vertexStartIndex);
						triangles.Add(vertexStartIndex - 1);
						triangles.Add(vertexStartIndex + 1);
						startIndex += 3;
						vertexStartIndex += 2;
					}

					alternative = !alternative;
					vertexStartIndex -= 2;
				}

				if (boundary.Looped)
				{
					triangles.Add(verts.Length - 1);
					triangles.Add(0);
					triangles.Add(1);

					triangles.Add(verts.Length - 1);
					triangles.Add(verts.Length - 2);
					triangles.Add(0);
				}
			}

			return triangles.ToArray();
		}
	}
}
