/*
 * Checks that OnDrawGizmos prints nothing while drawMesh is off. With it on, it prints a magenta
 * sphere of NodeRadius at each node's world position, then a green wire mesh and a translucent
 * green mesh at the object's position.
 */
using BoundaryEditorTools.Runtime;
using NUnit.Framework;
using UnityEngine;

namespace BoundaryEditorTools.Tests
{
	// job 5: draw the boundary in the editor
	public class GizmosTests : BoundaryTest
	{
		[Test]
		public void OnDrawGizmosDrawsTheNodesAndTheMeshOnlyWithDrawMeshOn()
		{
			Assert.That(behaviour.drawMesh, Is.False);
			// The nodes go straight onto the Boundary, not through the behaviour. The last check
			// shows the mesh holds six vertices after drawing.
			behaviour.boundary.AddNode(Node(0, 0, 0));
			behaviour.boundary.AddNode(Node(10, 0, 0));
			behaviour.boundary.AddNode(Node(10, 0, 10));

			gameObject.SendMessage("OnDrawGizmos");
			Assert.That(console.ToString(), Is.Empty);

			behaviour.drawMesh = true;
			gameObject.SendMessage("OnDrawGizmos");
			// The spheres are offset by the object's x of 5, but both meshes are drawn at the
			// object's position and rotation.
			string radius = " radius " + BoundaryEngine.NodeRadius + " RGBA(1.000, 0.000, 1.000, 1.000)";
			Assert.That(console.ToString().Split(System.Environment.NewLine, System.StringSplitOptions.RemoveEmptyEntries), Is.EqualTo(new[]
			{
				"[Gizmos] sphere at (5.00, 0.00, 0.00)" + radius,
				"[Gizmos] sphere at (15.00, 0.00, 0.00)" + radius,
				"[Gizmos] sphere at (15.00, 0.00, 10.00)" + radius,
				"[Gizmos] wire mesh of 6 vertices at (5.00, 0.00, 0.00) rotation (0.00, 0.00, 0.00) RGBA(0.000, 1.000, 0.000, 1.000)",
				"[Gizmos] mesh of 6 vertices at (5.00, 0.00, 0.00) rotation (0.00, 0.00, 0.00) RGBA(-0.100, 0.900, -0.100, 0.500)"
			}));
			Assert.That(behaviour.boundary.mesh.vertexCount, Is.EqualTo(6));
		}
	}
}
