/*
 * Checks PlacePrefabs, which replaces any earlier instances with new ones parented to the
 * GameObject. Posts go at nodes, fills spread along segments, and Efficient selection takes the
 * largest fills first. Fills turn with the placement settings, from one node's rotation to the
 * next and with the object's rotation. The tests also cover collider actions and dropping fills
 * onto a collision layer.
 */
using System.Linq;
using BoundaryEditorTools.Runtime;
using NUnit.Framework;
using UnityEngine;

namespace BoundaryEditorTools.Tests
{
	// jobs 6 and 7: place prefabs along the boundary and onto the ground
	public class PrefabTests : BoundaryTest
	{
		/// <summary>
		/// The prefab is a width-by-1-by-width box with a MeshCollider, and it is added to the
		/// boundary's prefab list.
		/// </summary>
		BoundaryPrefab Prefab(PostFillType type, float width)
		{
			BoundaryPrefab prefab = ScriptableObject.CreateInstance<BoundaryPrefab>();
			prefab.placementType = type;
			prefab.bounds = new Vector3(width, 1, width);
			prefab.prefabObject = new GameObject(type + " " + width);
			prefab.prefabObject.AddComponent<MeshCollider>();
			behaviour.boundary.prefabs.Add(prefab);
			return prefab;
		}

		void Nodes(params BoundaryNode[] nodes)
		{
			foreach (BoundaryNode node in nodes)
				behaviour.AddNode(node);
		}

		[Test]
		public void PostsAtTheNodesAndFillsSpreadEvenlyInsideEachSegment()
		{
			Nodes(Node(0, 0, 0), Node(10, 0, 0), Node(20, 0, 0));
			Prefab(PostFillType.Post, 1);
			Prefab(PostFillType.Fill, 2);
			behaviour.placementType = PrefabPlacementType.PostAndFill;
			behaviour.prefabPadding = 1;
			// The nodes sit at world x 5, 15 and 25. With padding 1, each 10-long segment gets
			// three fills of width 2, centred 3 apart, and a post stands at every node.
			behaviour.PlacePrefabs();
			Assert.That(behaviour.scenePrefabs.Select(p => p.name.Split(' ')[0] + p.transform.position.x),
				Is.EqualTo(new[] { "Post5", "Fill7", "Fill10", "Fill13", "Post15", "Fill17", "Fill20", "Fill23", "Post25" }));
			Assert.That(behaviour.scenePrefabs.All(p => p.transform.parent == gameObject.transform), Is.True);

			GameObject[] first = behaviour.scenePrefabs.ToArray();
			behaviour.placementType = PrefabPlacementType.BestFit;
			behaviour.boundary.SetWrapped(true);
			behaviour.PlacePrefabs();
			// A destroyed Unity object converts to false, so this shows that every instance from
			// the first placement was destroyed.
			Assert.That(first.Any(p => p), Is.False);
			Assert.That(behaviour.scenePrefabs, Has.Count.EqualTo(12));

			// one node takes a post and no fills
			behaviour.boundary.Nodes.RemoveRange(1, 2);
			behaviour.placementType = PrefabPlacementType.PostAndFill;
			behaviour.boundary.SetWrapped(false);
			behaviour.PlacePrefabs();
			Assert.That(behaviour.scenePrefabs.Select(p => p.name + p.transform.position), Is.EqualTo(new[] { "Post 1(Clone)(5.00, 0.00, 0.00)" }));
		}

		[Test]
		public void EfficientTakesTheLargestThatFitsFirst()
		{
			Nodes(Node(0, 0, 0), Node(10, 0, 0));
			Prefab(PostFillType.Fill, 1);
			Prefab(PostFillType.Fill, 3);
			behaviour.selectionType = PrefabSelectionType.Efficient;
			behaviour.PlacePrefabs();
			// On the 10-long segment, the width-3 fill is taken three times and no width-1 fill is
			// used.
			Assert.That(behaviour.scenePrefabs.Select(p => p.name), Is.EqualTo(Enumerable.Repeat("Fill 3(Clone)", 3)));
		}

		[Test]
		public void TurningAndKeepingUpright()
		{
			Nodes(Node(0, 0, 0), Node(10, 0, 0));
			BoundaryPrefab fill = Prefab(PostFillType.Fill, 4);
			// Each case gives where the fill's local forward (+z) points: Length runs along the
			// segment (+x), flipped Length runs back along it (-x), and Width runs across it (+z).
			foreach (var (rotation, flipped, forward) in new[] { (PlacementRotation.Length, false, new Vector3(1, 0, 0)),
				(PlacementRotation.Length, true, new Vector3(-1, 0, 0)), (PlacementRotation.Width, false, new Vector3(0, 0, 1)) })
			{
				fill.placementRotation = rotation;
				fill.rotationFlipped = flipped;
				behaviour.PlacePrefabs();
				Near(forward, behaviour.scenePrefabs[0].transform.rotation * new Vector3(0, 0, 1));
			}

			// uphill, a fill that is kept upright does not lean back
			behaviour.boundary.Nodes[1].position = new Vector3(10, 5, 0);
			fill.upwardOrientation = UpwardOrientation.StraightUp;
			behaviour.PlacePrefabs();
			Assert.That(behaviour.scenePrefabs[0].transform.localEulerAngles.x, Is.EqualTo(0));
		}

		[Test]
		public void FillsTurnFromTheFirstNodesUpToTheSeconds()
		{
			BoundaryNode turned = Node(10, 0, 0);
			// The second node is turned 60 degrees about x. The four fills' up vectors then fall
			// in y from near 1 toward cos 60 = 0.5, each differently, so the turn changes from
			// fill to fill.
			turned.rotation = Quaternion.AngleAxis(60, new Vector3(1, 0, 0));
			Nodes(Node(0, 0, 0), turned);
			Prefab(PostFillType.Fill, 2);
			behaviour.PlacePrefabs();
			float[] heights = behaviour.scenePrefabs.Select(p => (p.transform.rotation * Vector3.up).y).ToArray();
			Assert.That(heights, Has.Length.EqualTo(4).And.Ordered.Descending.And.All.InRange(0.5f, 1f));
			Assert.That(heights.Distinct().Count(), Is.EqualTo(4));

			// on a turned boundary they turn with it
			Vector3[] angles = behaviour.scenePrefabs.Select(p => p.transform.localEulerAngles).ToArray();
			// Turning the whole object 90 degrees about x leaves the fills' local angles
			// unchanged, so their rotations are set relative to the parent.
			gameObject.transform.rotation = Quaternion.AngleAxis(90, new Vector3(1, 0, 0));
			behaviour.PlacePrefabs();
			for (int i = 0; i < angles.Length; i++)
				Near(angles[i], behaviour.scenePrefabs[i].transform.localEulerAngles);
		}

		[Test]
		public void CollidersAreDeletedMadeTriggersOrKept()
		{
			Nodes(Node(0, 0, 0), Node(10, 0, 0));
			Prefab(PostFillType.Fill, 4);
			// SetToTrigger makes each placed collider a trigger, None leaves it solid, and Delete
			// removes it.
			foreach (var (action, trigger) in new[] { (PrefabColliderAction.SetToTrigger, true), (PrefabColliderAction.None, false) })
			{
				behaviour.colliderAction = action;
				behaviour.PlacePrefabs();
				Assert.That(behaviour.scenePrefabs.All(p => p.GetComponent<Collider>().isTrigger == trigger), Is.True);
			}
			behaviour.colliderAction = PrefabColliderAction.Delete;
			behaviour.PlacePrefabs();
			Assert.That(behaviour.scenePrefabs.All(p => null == p.GetComponent<Collider>()), Is.True);
		}

		[Test]
		public void FillsStandOnTheTerrainLayer()
		{
			// ground at y = x / 2 on the layer named "Terrain"; the path runs 3 above it
			LayerMask.layerNames[8] = "Terrain";
			GameObject ground = new GameObject("Ground");
			ground.layer = 8;
			Mesh mesh = new Mesh();
			mesh.vertices = new[] { new Vector3(-50, -25, -50), new Vector3(-50, -25, 50), new Vector3(50, 25, 50), new Vector3(50, 25, -50) };
			mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
			ground.AddComponent<MeshCollider>().sharedMesh = mesh;
			// Counting the object's x of 5, the nodes sit at world x 5 and 15, with y 5.5 and
			// 10.5: 3 above ground heights of 2.5 and 7.5.
			Nodes(Node(0, 5.5f, 0), Node(10, 10.5f, 0));
			BoundaryPrefab fill = Prefab(PostFillType.Fill, 2);
			behaviour.heightPlacement = HeightPlacement.CollisionLayer;

			// FollowPath points the first fill up the 1-in-2 slope as (2,1,0) normalized, while
			// StraightUp keeps it level along +x.
			foreach (var (orientation, forward) in new[] { (UpwardOrientation.FollowPath, new Vector3(2, 1, 0).normalized),
				(UpwardOrientation.StraightUp, new Vector3(1, 0, 0)) })
			{
				fill.upwardOrientation = orientation;
				behaviour.PlacePrefabs();
				Assert.That(behaviour.scenePrefabs, Has.Count.EqualTo(5));
				foreach (GameObject placed in behaviour.scenePrefabs)
					Assert.That(placed.transform.position.y, Is.EqualTo(placed.transform.position.x / 2).Within(1e-3));
				Near(forward, behaviour.scenePrefabs[0].transform.rotation * new Vector3(0, 0, 1));
			}

			// Without the ground the ray hits nothing, so the fills stay on the path 3 above y = x
			// / 2 and a message is logged.
			Object.DestroyImmediate(ground);
			behaviour.PlacePrefabs();
			Assert.That(behaviour.scenePrefabs.All(p => p.transform.position.y - p.transform.position.x / 2 > 2.99f), Is.True);
			Assert.That(console.ToString(), Does.Contain("[Log] Failed to cast ray calculation on layer 'Terrain'."));
		}
	}
}
