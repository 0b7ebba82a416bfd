/*
 * Scene component that ties a Boundary asset to a GameObject: it proxies the asset's height,
 * offset and color, edits its node list and keeps the asset's mesh in step through UpdateMesh
 * after each add, delete or insert. Save and BuildMeshComponents attach a disabled renderer, a
 * filter and a collider that share that mesh, while DestroyMeshComponents removes them but keeps
 * the collider's enabled state in ColliderEnabled so the next build restores it. Gizmos draw the
 * nodes and, when drawMesh is set, the mesh outline and a translucent fill; the prefab placement
 * settings are read by BoundaryPrefabs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace BoundaryEditorTools.Runtime
{
	[ExecuteInEditMode]
	public class BoundaryBehavior : MonoBehaviour
	{
		#region properties and members

		public Boundary boundary; // boundary object data
		[HideInInspector]
		public string nodeListName = ""; // mesh filename
		[HideInInspector]
		public bool editHandles = false; // draw edit handles
		[HideInInspector]
		public bool drawMesh = false; // should the mesh be displayed
		[HideInInspector]
		public bool drawRotateHandles = false; // are the rotation handles shown
		[HideInInspector]
		public float Height
		{
			get
			{
				// Returns 0 when no asset is assigned; the setter then does nothing.
				return null != boundary ? boundary.m_Height : 0f;
			}
			set
			{
				if (null != boundary)
				{
					boundary.m_Height = value;
				}
			}
		}
		[HideInInspector]
		public float YOffset
		{
			get
			{
				return null != boundary ? boundary.yOffset : 0f;
			}
			set
			{
				if (null != boundary)
				{
					boundary.yOffset = value;
				}
			}
		}
		public PrefabPlacementType placementType;
		public HeightPlacement heightPlacement;
		public PrefabSelectionType selectionType = PrefabSelectionType.Random;
		public PrefabColliderAction colliderAction;
		public bool ColliderEnabled = false;
		public float prefabPadding;
		[SerializeField]
		public List<GameObject> scenePrefabs = new List<GameObject>();
		public bool followNodeRotation = true;
		public string collisionLayer = "Terrain";
		[HideInInspector]
		private MeshRenderer meshRenderer;
		public Color m_Color
		{
			get { return boundary.editorMeshColor; }
			set { boundary.editorMeshColor = value; }
		}

		#endregion
		void Awake()
		{
			// Each time the component wakes, including in edit mode, the mesh gizmo starts hidden.
			drawMesh = false;
		}
		public int NumberOfNodes
		{
			get
			{
				if (null != boundary)
					return boundary.NumNodes;
				else
					return 0;
			}
		}

		public string MeshAssetName
		{
			get
			{
				// Example: a nodeListName of Ring gives an asset path ending in
				// BoundaryData/Ring/Ring_Mesh.asset.
				return BoundaryEngine.NODE_LIST_RESOURCE_ROOT + nodeListName + "/" +
					   nodeListName + "_Mesh.asset";
			}
		}

		#region draw gizmos
		void OnDrawGizmos()
		{
			if (null == boundary) { return; }
			var currentGizmosColor = UnityEngine.Gizmos.color;
			if (drawMesh && boundary)
			{
				BoundaryEngine.DrawGizmos(this);
				// Builds the mesh lazily the first time it is drawn; it stays null while the asset
				// has fewer than two nodes.
				if (null == boundary.mesh) { UpdateMesh(); }
				if (null != boundary.mesh && boundary.mesh.vertexCount > 0)
				{
					var outlineColor = m_Color;
					outlineColor.a = 1f;
					UnityEngine.Gizmos.color = outlineColor;
					UnityEngine.Gizmos.DrawWireMesh(boundary.mesh, transform.position, transform.rotation);

					// The fill is half transparent and 0.1 darker on each channel than the opaque
					// outline.
					var col = m_Color;
					col.a = 0.5f;
					col.r -= 0.1f;
					col.g -= 0.1f;
					col.b -= 0.1f;
					UnityEngine.Gizmos.color = col;
					UnityEngine.Gizmos.DrawMesh(boundary.mesh, transform.position, transform.rotation);
				}
			}

			UnityEngine.Gizmos.color = currentGizmosColor;
		}
		#endregion


		public void PlacePrefabs()
		{
			BoundaryPrefabs.ClearPrefabs(this);
			BoundaryPrefabs.PlacePrefabs(this);
		}

		public void AddNode(BoundaryNode newNode)
		{
			if (null != boundary)
			{
				boundary.AddNode(newNode);
				UpdateMesh();
			}
		}

		public void DeleteNode(BoundaryNode removeNode)
		{
			if (null == boundary || null == removeNode)
				return;
			boundary.Nodes.Remove(removeNode);
			UpdateMesh();
		}

		public void InsertNode(BoundaryNode insertNode, BoundaryNode node1, BoundaryNode node2)
		{
			int index1 = boundary.Nodes.IndexOf(node1);
			int index2 = boundary.Nodes.IndexOf(node2);
			// Inserting at the higher of the two indices puts the new node between adjacent
			// neighbours, e.g. between indices 1 and 2 of [A,B,C,D] gives [A,B,X,C,D].
			int insertIndex = index1 < index2 ? index2 : index1;

			// When node1 is first and node2 last the edge is the one closing a loop, so the node
			// is appended after the last node instead.
			if (index1 == 0 && index2 == boundary.Nodes.Count - 1)
			{
				AddNode(insertNode);
			}
			else
			{
				boundary.Nodes.Insert(insertIndex, insertNode);
				UpdateMesh();
			}
		}

		public void Save()
		{
			if (null == boundary)
				return;

			if (nodeListName == "")
			{
				Debug.LogError("Track has blank NodeListName.");
				return;
			}

			//save collider state
			var collider = GetComponent<MeshCollider>();
			if (null != collider)
			{
				// Remembers whether the collider was enabled so BuildMeshComponents reapplies it.
				ColliderEnabled = collider.enabled;
			}

			BuildMeshComponents();
		}

		public void BuildMeshComponents()
		{
			// add mesh renderer, filter, and collider
			meshRenderer = gameObject.GetComponent<MeshRenderer>();
			if (null == meshRenderer)
				meshRenderer = gameObject.AddComponent<MeshRenderer>();
			meshRenderer.enabled = false;

			//create mesh filter component
			MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
			if (null == meshFilter)
				meshFilter = gameObject.AddComponent<MeshFilter>();
			meshFilter.mesh = boundary.mesh;

			// create a mesh collider using the boundary mesh
			MeshCollider meshCollider = gameObject.GetComponent<MeshCollider>();
			if (null == meshCollider)
			{
				meshCollider = gameObject.AddComponent<MeshCollider>();
				meshCollider.enabled = false;
			}
			meshCollider.sharedMesh = boundary.mesh;
			meshCollider.enabled = this.ColliderEnabled;

			// assign a default material to the mesh renderer
			try
			{
				Material material = Resources.Load<Material>("DefaultBoundaryMat");
				if (null == material)
				{
					Debug.LogWarning("Failed to load default boundary material");
					return;
				}
				meshRenderer.sharedMaterial = material;
			}
			catch (Exception e)
			{
				Debug.LogWarning(e.Message);
			}
		}

		public void Clear()
		{
			boundary.ClearNodes();
			DestroyMeshComponents();
		}

		public void DestroyMeshComponents()
		{
			// destroy the mesh collider
			MeshCollider collider = gameObject.GetComponent<MeshCollider>();
			if (null != collider)
			{
				// Stored before destruction so a later BuildMeshComponents restores the same
				// state.
				ColliderEnabled = collider.enabled;
				DestroyImmediate(collider);
			}

			// destroy the mesh filter
			MeshFilter filter = gameObject.GetComponent<MeshFilter>();
			if (null != filter)
			{
				DestroyImmediate(filter);
			}

			// destroy the mesh renderer
			MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();
			if (null != renderer)
			{
				DestroyImmediate(renderer);
			}
		}

		public void UpdateMesh()
		{
			// Vertices are regenerated first so both the update path and BoundaryMesh.Create see
			// the current nodes.
			boundary.UpdateVertices();
			if (boundary.mesh != null)
			{
				// Clearing before assigning keeps the old triangle indices from referring past a
				// shorter new vertex array.
				boundary.mesh.Clear();
				boundary.mesh.vertices = boundary.Vertices;
				boundary.mesh.triangles = BoundaryMesh.CalculateTriangles(boundary.mesh.vertices, boundary);
			}
			else
			{
				// Create returns null for fewer than two nodes, leaving the mesh unset until more
				// are added.
				boundary.mesh = BoundaryMesh.Create(boundary);
			}

			if (null != boundary.mesh)
			{
				boundary.mesh.RecalculateNormals();
			}
		}

		public void ReverseNormals()
		{
			if (null == boundary || null == boundary.mesh)
				return;

			// Only the triangle winding is rebuilt; vertices are unchanged, and normals are
			// recalculated to match the new winding.
			boundary.ReverseNormals = !boundary.ReverseNormals;
			boundary.mesh.triangles = BoundaryMesh.CalculateTriangles(boundary.mesh.vertices, boundary);
			boundary.mesh.RecalculateNormals();
		}
	}
}
