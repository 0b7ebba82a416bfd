// Does Unity's part for a scene with a boundary: a sloped ground on the layer "Terrain", a boundary along the
// nodes given as x,y,z arguments, stored and loaded by name as the editor does, its prefabs placed and drawn once.
using System;
using System.Globalization;
using System.Linq;
using BoundaryEditorTools.Runtime;
using UnityEngine;

namespace BoundaryEditorTools.Example
{
	/// <summary>
	/// Builds each prefab with a MeshCollider, so the collider action set on the behaviour has a
	/// collider to act on.
	/// </summary>
	public static class Example
	{
		static BoundaryPrefab Prefab(PostFillType type, Vector3 bounds)
		{
			BoundaryPrefab prefab = ScriptableObject.CreateInstance<BoundaryPrefab>();
			prefab.placementType = type;
			prefab.bounds = bounds;
			prefab.prefabObject = new GameObject(type.ToString());
			prefab.prefabObject.AddComponent<MeshCollider>();
			return prefab;
		}

		public static void Main(string[] args)
		{
			// Names layer 8 "Terrain", which is the behaviour's default collisionLayer, so the
			// ground below is the surface that CollisionLayer height placement finds.
			LayerMask.layerNames[8] = "Terrain";
			GameObject ground = new GameObject("Ground");
			ground.layer = 8;
			Mesh slope = new Mesh();
			// The ground rises from y = -10 at x = -100 to y = 10 at x = 100, so its height is y =
			// x / 10.
			slope.vertices = new[] { new Vector3(-100, -10, -100), new Vector3(-100, -10, 100), new Vector3(100, 10, 100), new Vector3(100, 10, -100) };
			slope.triangles = new[] { 0, 1, 2, 0, 2, 3 };
			ground.AddComponent<MeshCollider>().sharedMesh = slope;

			GameObject gameObject = new GameObject("Fence");
			BoundaryBehavior behaviour = gameObject.AddComponent<BoundaryBehavior>();
			behaviour.boundary = ScriptableObject.CreateInstance<Boundary>();
			// With no arguments, three nodes make a boundary of two segments, which gives six
			// vertices.
			foreach (string arg in args.Length > 0 ? args : new[] { "0,0,0", "10,0,0", "10,0,10" })
			{
				// InvariantCulture makes "2.5" parse the same in every locale. An argument with
				// fewer than three parts throws at xyz[2], and a part that is not a number throws
				// FormatException.
				float[] xyz = arg.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
				BoundaryNode node = ScriptableObject.CreateInstance<BoundaryNode>();
				node.Initialize(new Vector3(xyz[0], xyz[1], xyz[2]), Quaternion.identity);
				// Each AddNode rebuilds the mesh, and the mesh stays null until there are at least
				// two nodes.
				behaviour.AddNode(node);
			}
			behaviour.boundary.prefabs.Add(Prefab(PostFillType.Post, new Vector3(0.3f, 2, 0.3f)));
			behaviour.boundary.prefabs.Add(Prefab(PostFillType.Fill, new Vector3(0.2f, 1.5f, 2)));
			behaviour.placementType = PrefabPlacementType.PostAndFill;
			behaviour.heightPlacement = HeightPlacement.CollisionLayer;

			// The asset is stored under the path that LoadFromResource("Fence") reads.
			// LoadBoundary then sets nodeListName and builds the mesh components.
			UnityEditor.AssetDatabase.CreateAsset(behaviour.boundary, BoundaryEngine.NODE_LIST_RESOURCE_ROOT + "Fence/Fence.asset");
			BoundaryEngine.LoadBoundary(behaviour, BoundaryEngine.LoadFromResource("Fence"), "Fence");
			behaviour.PlacePrefabs();

			Mesh mesh = behaviour.boundary.mesh;
			Console.WriteLine(null == mesh ? "Mesh: none" : "Mesh: " + mesh.vertexCount + " vertices, " + mesh.triangles.Length / 3 + " triangles");
			MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();
			Console.WriteLine("MeshRenderer: enabled " + renderer.enabled + ", material " + renderer.sharedMaterial.name);
			Console.WriteLine("MeshFilter: mesh " + (gameObject.GetComponent<MeshFilter>().mesh == mesh ? "of the boundary" : "none"));
			Console.WriteLine("MeshCollider: enabled " + gameObject.GetComponent<MeshCollider>().enabled);
			foreach (GameObject placed in behaviour.scenePrefabs)
				Console.WriteLine(placed.name + " at " + placed.transform.position + " rotation " + placed.transform.rotation);

			// Awake cleared drawMesh, and OnDrawGizmos draws only while it is on.
			behaviour.drawMesh = true;
			gameObject.SendMessage("OnDrawGizmos");
		}
	}
}
