/*
 * Gives every fixture the same start. Before each test it sends console output into a
 * StringWriter, so logs and gizmo lines can be asserted. It also places a GameObject at (5,0,0)
 * holding a BoundaryBehavior with a new empty Boundary. The helpers build nodes, check that no
 * mesh components remain, and compare vectors with a tolerance.
 */
using System;
using System.IO;
using BoundaryEditorTools.Runtime;
using NUnit.Framework;
using UnityEngine;

namespace BoundaryEditorTools.Tests
{
	// a GameObject away from the origin with a BoundaryBehavior and an empty Boundary, as the host sets one up
	public abstract class BoundaryTest
	{
		protected GameObject gameObject;
		protected BoundaryBehavior behaviour;
		protected StringWriter console;

		[SetUp]
		public void SetUpBoundary()
		{
			console = new StringWriter();
			Console.SetOut(console);
			gameObject = new GameObject("Boundary");
			// This offset shows up in world positions: a node at (0,0,0) is drawn and gets its
			// prefab at x 5.
			gameObject.transform.position = new Vector3(5, 0, 0);
			behaviour = gameObject.AddComponent<BoundaryBehavior>();
			behaviour.boundary = ScriptableObject.CreateInstance<Boundary>();
		}

		protected static BoundaryNode Node(float x, float y, float z)
		{
			BoundaryNode node = ScriptableObject.CreateInstance<BoundaryNode>();
			node.Initialize(new Vector3(x, y, z), Quaternion.identity);
			return node;
		}

		protected void AssertNoMeshComponents()
		{
			Assert.That(gameObject.GetComponent<MeshRenderer>(), Is.Null);
			Assert.That(gameObject.GetComponent<MeshFilter>(), Is.Null);
			Assert.That(gameObject.GetComponent<MeshCollider>(), Is.Null);
		}

		protected static void Near(Vector3 expected, Vector3 actual)
		{
			// A distance under 0.001 counts as equal, which absorbs float rounding from rotations.
			Assert.That(Vector3.Distance(expected, actual), Is.LessThan(1e-3f), "expected " + expected + ", was " + actual);
		}
	}
}
