/*
 * Describes one placeable prefab: post or fill role, how it turns relative to the edge, and its
 * unscaled bounds, which Height and Width scale by the prefab root's local scale, or by 1 when no
 * prefab is set.
 */
using UnityEngine;

namespace BoundaryEditorTools.Runtime
{
	public class BoundaryPrefab : ScriptableObject
	{
		public PostFillType placementType;
		public PlacementRotation placementRotation;
		public UpwardOrientation upwardOrientation;
		public bool rotationFlipped = false;
		public Vector3 bounds = new Vector3(1, 1, 1);

		public float Height
		{
			get
			{
				return bounds.y * (null != prefabObject ? prefabObject.transform.localScale.y : 1f);
			}
		}

		public float Width
		{
			get
			{
				var width = 0f;

				// Width is the extent along the edge: z for Length, x for Width, the larger for
				// Random so any spin fits; e.g. bounds (2,1,4) at scale 1 give 4, 2 and 4.
				switch (placementRotation)
				{
					case PlacementRotation.Length:
						width = bounds.z * (null != prefabObject ? prefabObject.transform.localScale.z : 1f);
						break;
					case PlacementRotation.Width:
						width = bounds.x * (null != prefabObject ? prefabObject.transform.localScale.x : 1f);
						break;
					case PlacementRotation.Random:
						width = Mathf.Max(bounds.z * (null != prefabObject ? prefabObject.transform.localScale.z : 1f),
							bounds.x * (null != prefabObject ? prefabObject.transform.localScale.x : 1f));
						break;
					default:
						width = 1f;
						break;
				}

				return width;
			}
		}

		public GameObject prefabObject;
	}
}
