/*
 * Holds the editable data for one boundary asset: the ordered nodes, the looped, two-sided and
 * reverse-normals flags that triangle generation reads, the offset and height used to extrude
 * vertices, the prefab definitions and the generated mesh. Vertices are cached and only built on
 * first read, so code that changes nodes, height or offset must call UpdateVertices, or ClearNodes
 * which empties the cache, before reading them again.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BoundaryEditorTools.Runtime
{
	public class Boundary : ScriptableObject
	{
		public Boundary()
		{
		}

		[SerializeField]
		[HideInInspector]
		public List<BoundaryNode> Nodes = new List<BoundaryNode>();
		[SerializeField]
		private bool _looped = false;
		[SerializeField]
		private bool _twoSided = false;

		public bool ReverseNormals = false;
		public bool DrawNodes = true;
		public float yOffset = 0f;
		public float m_Height = 10f;

		[SerializeField]
		[HideInInspector]
		private Vector3[] _vertices;

		[SerializeField]
		[HideInInspector]
		public List<BoundaryPrefab> prefabs = new List<BoundaryPrefab>();

		public Color editorMeshColor = UnityEngine.Color.green;

		[SerializeField]
		public Mesh mesh = null;

		public bool Looped
		{
			get { return _looped; }
		}

		public bool TwoSided
		{
			get { return _twoSided; }
		}

		public int NumNodes
		{
			get { return Nodes.Count; }
		}

		public Vector3[] Vertices
		{
			get
			{
				if (_vertices == null)
				{
					_vertices = BoundaryEngine.GenerateVertices(this);
				}

				return _vertices;
			}
		}

		public void UpdateVertices()
		{
			_vertices = BoundaryEngine.GenerateVertices(this);
		}

		public BoundaryNode LastNode()
		{
			if (Nodes.Count == 0)
				return null;
			return Nodes[Nodes.Count - 1];
		}

		public void SetWrapped(bool wrap)
		{
			_looped = wrap;
		}

		public void SetTwoSided(bool twoSided)
		{
			_twoSided = twoSided;
		}

		public void ClearNodes()
		{
			Nodes = new List<BoundaryNode>();
			_vertices = null;
			// The mesh object itself is kept and only emptied, so components already referencing
			// it stay attached.
			if (null != mesh)
				mesh.Clear();
		}

		public void AddNode(BoundaryNode newNode)
		{
			if (null == newNode)
			{
				Debug.LogError("Null TrackNode passed to AddNode().");
				return;
			}

			Nodes.Add(newNode);
		}
	}
}
