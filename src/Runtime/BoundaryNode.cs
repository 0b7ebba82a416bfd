/*
 * One boundary point: position and rotation in the owning object's local space.
 */
using UnityEngine;

namespace BoundaryEditorTools.Runtime
{
	public class BoundaryNode : ScriptableObject
	{
		public Vector3 position;
		public Quaternion rotation;

		public void Initialize(Vector3 pos, Quaternion rot)
		{
			this.position = pos;
			this.rotation = rot;
		}
	}
}
