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
				var useMe = bounds;
				return useMe.y * (null != prefabObject ? prefabObject.transform.localScale.y : 1f);
			}
		}

		public float Width
		{
			get
			{
				var useMe = bounds;
				var returnMe = 0f;

				switch (placementRotation)
				{
					case PlacementRotation.Length:
						returnMe = useMe.z * (null != prefabObject ? prefabObject.transform.localScale.z : 1f);
						break;
					case PlacementRotation.Width:
						returnMe = useMe.x * (null != prefabObject ? prefabObject.transform.localScale.x : 1f);
						break;
					case PlacementRotation.Random:
						returnMe = Mathf.Max(useMe.z * (null != prefabObject ? prefabObject.transform.localScale.z : 1f),
							useMe.x * (null != prefabObject ? prefabObject.transform.localScale.x : 1f));
						break;
					default:
						returnMe = 1f;
						break;
				}

				return returnMe;
			}
		}

		public GameObject prefabObject;
	};
}
