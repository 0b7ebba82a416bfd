/*
 * Checks the mesh components that Save, DestroyMeshComponents and LoadBoundary add or remove. The
 * renderer is disabled and uses DefaultBoundaryMat, and both the filter and the collider share the
 * boundary's mesh. The collider's enabled state survives a rebuild. It also checks that a boundary
 * is stored and loaded back by name.
 */
using BoundaryEditorTools.Runtime;
using NUnit.Framework;
using UnityEngine;

namespace BoundaryEditorTools.Tests
{
	// jobs 3 and 4: give the GameObject its mesh components, load a saved boundary by name
	public class MeshComponentTests : BoundaryTest
	{
		void AssertComponents(bool colliderEnabled)
		{
			MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();
			Assert.That(renderer.enabled, Is.False);
			Assert.That(renderer.sharedMaterial.name, Is.EqualTo("DefaultBoundaryMat"));
			Assert.That(gameObject.GetComponent<MeshFilter>().mesh, Is.SameAs(behaviour.boundary.mesh));
			Assert.That(gameObject.GetComponent<MeshCollider>().sharedMesh, Is.SameAs(behaviour.boundary.mesh));
			Assert.That(gameObject.GetComponent<MeshCollider>().enabled, Is.EqualTo(colliderEnabled));
		}

		[Test]
		public void SaveBuildsAndDestroyRemovesTheComponents()
		{
			behaviour.AddNode(Node(0, 0, 0));
			behaviour.AddNode(Node(10, 0, 0));
			// With a blank nodeListName, Save logs an error and adds no components.
			behaviour.Save();
			Assert.That(gameObject.GetComponent<MeshRenderer>(), Is.Null);
			Assert.That(console.ToString(), Does.Contain("[Error] Track has blank NodeListName."));

			behaviour.nodeListName = "Wall";
			behaviour.Save();
			AssertComponents(false);
			// The absence of this message shows the default material was found among the Resources
			// files.
			Assert.That(console.ToString(), Does.Not.Contain("Failed to load default boundary material"));

			// After the collider is enabled and the components destroyed, ColliderEnabled keeps
			// true, so the next Save builds the collider enabled.
			gameObject.GetComponent<MeshCollider>().enabled = true;
			behaviour.DestroyMeshComponents();
			AssertNoMeshComponents();
			Assert.That(behaviour.ColliderEnabled, Is.True);
			behaviour.Save();
			AssertComponents(true);
		}

		[Test]
		public void LoadASavedBoundaryByName()
		{
			Boundary saved = ScriptableObject.CreateInstance<Boundary>();
			saved.AddNode(Node(0, 0, 0));
			saved.AddNode(Node(0, 0, 10));
			saved.mesh = BoundaryMesh.Create(saved);
			// Stored below the resource root under Fence/, the asset comes back from
			// LoadFromResource("Fence") as the same object, while an unknown name gives null.
			UnityEditor.AssetDatabase.CreateAsset(saved, BoundaryEngine.NODE_LIST_RESOURCE_ROOT + "Fence/Fence.asset");

			Boundary loaded = BoundaryEngine.LoadFromResource("Fence");
			Assert.That(loaded, Is.SameAs(saved));
			Assert.That(BoundaryEngine.LoadFromResource("Unknown"), Is.Null);

			Boundary before = behaviour.boundary;
			// A null boundary or an empty name leaves the boundary, the name and the components as
			// they were.
			BoundaryEngine.LoadBoundary(behaviour, null, "Fence");
			BoundaryEngine.LoadBoundary(behaviour, loaded, "");
			Assert.That(behaviour.boundary, Is.SameAs(before));
			Assert.That(behaviour.nodeListName, Is.Empty);
			Assert.That(gameObject.GetComponent<MeshFilter>(), Is.Null);

			BoundaryEngine.LoadBoundary(behaviour, loaded, "Fence");
			Assert.That(behaviour.boundary, Is.SameAs(saved));
			Assert.That(behaviour.nodeListName, Is.EqualTo("Fence"));
			AssertComponents(false);
		}
	}
}
