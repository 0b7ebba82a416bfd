/*
 * Checks how nodes become the boundary mesh. Each node gives two vertices, and a strip of
 * triangles joins neighbouring pairs. ReverseNormals flips the winding, wrapping adds a closing
 * quad and two-sided appends the reversed triangles. A single node builds no mesh at all.
 */
using BoundaryEditorTools.Runtime;
using NUnit.Framework;
using UnityEngine;

namespace BoundaryEditorTools.Tests
{
	// job 1: shape a boundary and build its mesh
	public class BoundaryMeshTests : BoundaryTest
	{
		[Test]
		public void ThreeNodesMakeAStripOfFourTriangles()
		{
			behaviour.Height = 2f;
			behaviour.YOffset = 0.5f;
			behaviour.AddNode(Node(0, 0, 0));
			behaviour.AddNode(Node(10, 0, 0));
			behaviour.AddNode(Node(20, 0, 10));
			Mesh mesh = behaviour.boundary.mesh;

			Assert.That(mesh.vertexCount, Is.EqualTo(6));
			for (int i = 0; i < 3; i++)
			{
				// Each node gives a bottom vertex YOffset below it and a top vertex Height above
				// it, in node coordinates rather than world ones, even though the object sits at x
				// 5. For example, node (10,0,0) gives vertex 2 at y -0.5 and vertex 3 at y 2.
				Near(behaviour.boundary.Nodes[i].position - Vector3.up * 0.5f, mesh.vertices[2 * i]);
				Near(behaviour.boundary.Nodes[i].position + Vector3.up * 2f, mesh.vertices[2 * i + 1]);
			}
			Assert.That(mesh.triangles, Is.EqualTo(new[] { 0, 1, 2, 1, 3, 2, 2, 3, 4, 3, 5, 4 }));
			// With this winding, the first vertex's normal points along -z.
			Assert.That(mesh.normals[0].z, Is.LessThan(-0.9f));

			behaviour.ReverseNormals();
			Assert.That(mesh.triangles, Is.EqualTo(new[] { 5, 3, 4, 3, 2, 4, 3, 1, 2, 1, 0, 2 }));
			Assert.That(mesh.normals[0].z, Is.GreaterThan(0.9f));
			// This second call restores the original winding before the wrapped and two-sided
			// cases.
			behaviour.ReverseNormals();

			behaviour.boundary.SetWrapped(true);
			behaviour.UpdateMesh();
			// Wrapping appends 5,1,0 and 5,0,4, which join the last node's pair (4,5) back to the
			// first (0,1).
			Assert.That(mesh.triangles, Is.EqualTo(new[] { 0, 1, 2, 1, 3, 2, 2, 3, 4, 3, 5, 4, 5, 1, 0, 5, 0, 4 }));

			behaviour.boundary.SetWrapped(false);
			behaviour.boundary.SetTwoSided(true);
			behaviour.UpdateMesh();
			// Two-sided appends the reversed list, the same one ReverseNormals produced, after the
			// forward triangles.
			Assert.That(mesh.triangles, Is.EqualTo(new[] { 0, 1, 2, 1, 3, 2, 2, 3, 4, 3, 5, 4, 5, 3, 4, 3, 2, 4, 3, 1, 2, 1, 0, 2 }));
		}

		[Test]
		public void OneNodeMakesNoMesh()
		{
			behaviour.AddNode(Node(0, 0, 0));
			Assert.That(behaviour.boundary.mesh, Is.Null);
		}
	}
}
