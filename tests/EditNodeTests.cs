/*
 * Checks inserting, deleting and clearing nodes, and that the mesh keeps two vertices per node
 * through each edit. It also checks that Clear removes the mesh components, whether or not a mesh
 * was ever built.
 */
using BoundaryEditorTools.Runtime;
using NUnit.Framework;
using UnityEngine;

namespace BoundaryEditorTools.Tests
{
	// job 2: edit the nodes
	public class EditNodeTests : BoundaryTest
	{
		/// <summary>
		/// Each call starts a fresh Boundary with four nodes on the x axis at 0, 10, 20 and 30.
		/// This lets one test run several cases and reuse the same inserted node.
		/// </summary>
		BoundaryNode[] FourNodes()
		{
			behaviour.boundary = ScriptableObject.CreateInstance<Boundary>();
			BoundaryNode[] nodes = { Node(0, 0, 0), Node(10, 0, 0), Node(20, 0, 0), Node(30, 0, 0) };
			foreach (BoundaryNode node in nodes)
				behaviour.AddNode(node);
			return nodes;
		}

		[Test]
		public void InsertNodeGoesBetweenItsNeighbours()
		{
			BoundaryNode x = Node(5, 0, 0);
			BoundaryNode[] n = FourNodes();
			behaviour.InsertNode(x, n[0], n[1]);
			Assert.That(behaviour.boundary.Nodes, Is.EqualTo(new[] { n[0], x, n[1], n[2], n[3] }));
			Assert.That(behaviour.boundary.mesh.vertexCount, Is.EqualTo(10));

			n = FourNodes();
			behaviour.InsertNode(x, n[2], n[3]);
			Assert.That(behaviour.boundary.Nodes, Is.EqualTo(new[] { n[0], n[1], n[2], x, n[3] }));

			// the segment that closes a looped boundary
			n = FourNodes();
			// The first and last nodes bound the segment that closes a loop, so the new node goes
			// after the last node, not between indices 0 and 3.
			behaviour.InsertNode(x, n[0], n[3]);
			Assert.That(behaviour.boundary.Nodes, Is.EqualTo(new[] { n[0], n[1], n[2], n[3], x }));
		}

		[Test]
		public void DeleteNodeAndClear()
		{
			BoundaryNode[] n = FourNodes();
			behaviour.DeleteNode(n[1]);
			Assert.That(behaviour.boundary.Nodes, Is.EqualTo(new[] { n[0], n[2], n[3] }));
			// Once the node at 10 is gone, vertex 2, the bottom of the new second node, lies at x
			// 20.
			Assert.That(behaviour.boundary.mesh.vertices[2].x, Is.EqualTo(20f));
			Assert.That(behaviour.boundary.mesh.vertexCount, Is.EqualTo(6));

			behaviour.nodeListName = "Wall";
			// Save needs a name and adds the mesh components, so Clear here has components to
			// remove along with the nodes and the mesh vertices.
			behaviour.Save();
			behaviour.Clear();
			Assert.That(behaviour.NumberOfNodes, Is.EqualTo(0));
			Assert.That(behaviour.boundary.mesh.vertexCount, Is.EqualTo(0));
			AssertNoMeshComponents();

			// a boundary that never had a mesh
			behaviour.boundary = ScriptableObject.CreateInstance<Boundary>();
			// A single node builds no mesh. Clear must still leave no mesh components behind.
			behaviour.AddNode(Node(0, 0, 0));
			behaviour.Save();
			behaviour.Clear();
			AssertNoMeshComponents();
		}
	}
}
