/*
 * Places prefab instances along a boundary as children of the behavior's transform: post prefabs
 * at every node when placementType is PostAndFill, and fill prefabs packed along each edge toward
 * the next node. Every instance goes through PlacePrefab, which orients it along the edge and can
 * snap it to a collision layer by raycasts, then through PerformColliderAction, and is recorded in
 * scenePrefabs so ClearPrefabs can destroy it before the next placement. Fill prefabs are chosen
 * from an OrderedDictionary of widths that is refiltered after each placement to those still
 * fitting the remaining length.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using UnityEngine;

namespace BoundaryEditorTools.Runtime
{
	public static class BoundaryPrefabs
	{
		public static int PlacePrefabs(BoundaryBehavior trackBoundary)
		{
			var trackBoundaryTransform = trackBoundary.transform;
			var postPrefabs = GetPrefabsOfType(trackBoundary, PostFillType.Post);
			var fillPrefabs = GetPrefabsOfType(trackBoundary, PostFillType.Fill);

			int prefabsCreated = 0;

			// No prefab definitions means nothing to place and 0 is returned.
			if (trackBoundary.boundary.prefabs.Count == 0)
				return 0;

			for (int i = 0; i < trackBoundary.boundary.Nodes.Count; i++)
			{
				BoundaryNode node = null;
				BoundaryNode nextNode = null;
				BoundaryNode prevNode = null;

				node = trackBoundary.boundary.Nodes[i];

				// Neighbours: the next node is i+1, wrapping to the first only when looped; the
				// previous wraps to the last likewise, otherwise the ends of an open chain get
				// null.
				if (i < trackBoundary.boundary.Nodes.Count - 1)
				{
					nextNode = trackBoundary.boundary.Nodes[i + 1];
				}
				else if (trackBoundary.boundary.Looped)
				{
					nextNode = trackBoundary.boundary.Nodes[0];
				}
				else
				{
					nextNode = null;
				}

				if ((i - 1) >= 0)
				{
					prevNode = trackBoundary.boundary.Nodes[i - 1];
				}
				else if (trackBoundary.boundary.Looped)
				{
					prevNode = trackBoundary.boundary.Nodes[trackBoundary.boundary.Nodes.Count - 1];
				}
				else
				{
					prevNode = null;
				}

				if (postPrefabs.Count > 0 && trackBoundary.placementType == PrefabPlacementType.PostAndFill)
				{
					int randPostIndex = UnityEngine.Random.Range(0, postPrefabs.Count);
					BoundaryPrefab obj = postPrefabs[randPostIndex];

					Vector3 forward = Vector3.zero;
					// Heading: at the end of an open chain it runs from the previous node; in
					// between it is (next - node) + (node - prev), i.e. from prev to next; at the
					// start it runs toward the next node; with no neighbours it stays zero.
					if (null == nextNode && null != prevNode)
					{
						forward =
							(trackBoundaryTransform.TransformPoint(node.position) -
							trackBoundaryTransform.TransformPoint(prevNode.position)).normalized;
					}
					else
					{
						if (prevNode != null)
						{
							forward = (trackBoundaryTransform.TransformPoint(nextNode.position) -
								trackBoundaryTransform.TransformPoint(node.position) +
								(trackBoundaryTransform.TransformPoint(node.position) -
								trackBoundaryTransform.TransformPoint(prevNode.position))).normalized;
						}
						else if (null != nextNode)
						{
							forward = (trackBoundaryTransform.TransformPoint(nextNode.position) -
								trackBoundaryTransform.TransformPoint(node.position)).normalized;

						}
					}

					// Posts receive collisionLayer regardless of heightPlacement, so they are
					// ray-snapped whenever it is non-empty; fills are snapped only when
					// heightPlacement is CollisionLayer.
					GameObject newObj = PlacePrefab(obj,
						trackBoundaryTransform.TransformPoint(trackBoundary.boundary.Nodes[i].position), forward,
						trackBoundaryTransform,
						trackBoundary.collisionLayer,
						trackBoundary.followNodeRotation
							? trackBoundaryTransform.TransformDirection(trackBoundary.boundary.Nodes[i].rotation *
																		Vector3.up)
							: Vector3.up);

					PerformColliderAction(newObj, trackBoundary.colliderAction);
					trackBoundary.scenePrefabs.Add(newObj);
					prefabsCreated++;
				}

				// Fill runs only toward an existing next node, so an open chain of N nodes fills
				// N-1 edges and a looped one N.
				if (fillPrefabs != null && fillPrefabs.Count > 0 && null != nextNode)
				{
					var newObjs = PlacePrefabsBetweenNodes(fillPrefabs.ToArray(), node, nextNode, trackBoundary);
					trackBoundary.scenePrefabs.AddRange(newObjs);
					prefabsCreated += newObjs.Length;
				}
			}

			return prefabsCreated;
		}

		public static void ClearPrefabs(BoundaryBehavior trackBoundary, bool editor = false)
		{
			for (int i = 0; i < trackBoundary.scenePrefabs.Count; i++)
			{
				GameObject obj = trackBoundary.scenePrefabs[i];
				if (null != obj)
				{
					UnityEngine.Object.DestroyImmediate(obj);
				}
			}
			trackBoundary.scenePrefabs.Clear();
		}

		private static GameObject PlacePrefab(BoundaryPrefab obj,
			Vector3 worldPos, Vector3 dirToNextNode,
			Transform parent, string collisionLayer, Vector3 up)
		{
			if (null == obj || null == obj.prefabObject)
				return null;

			Vector3 dir = Vector3.zero;
			// Turning the heading -90 degrees about world Y points the prefab's z axis across the
			// edge, so its x extent runs along it, matching BoundaryPrefab.Width for this mode.
			if (obj.placementRotation == PlacementRotation.Width)
			{
				dir = Quaternion.Euler(0, -90, 0) * dirToNextNode;
			}
			else
			{
				dir = dirToNextNode;
			}

			if (obj.rotationFlipped)
				dir = -dir;

			if (collisionLayer != "")
			{
				CalculateTerrainPlacement(obj, ref dir, ref worldPos, collisionLayer, up);
			}


			GameObject newObj = UnityEngine.Object.Instantiate(obj.prefabObject);
			newObj.transform.position = worldPos;
			newObj.transform.rotation = Quaternion.LookRotation(dir, up);

			if (obj.placementRotation == PlacementRotation.Random)
			{
				newObj.transform.Rotate(Vector3.up, UnityEngine.Random.Range(-360, 360));
			}

			// Position and rotation are set in world space before parenting, since assigning
			// parent keeps the world pose.
			newObj.transform.parent = parent;

			if (obj.upwardOrientation == UpwardOrientation.StraightUp)
			{
				// Zeroing local x removes pitch relative to the parent, so the prefab stands
				// upright rather than following the slope.
				Vector3 newRotation = newObj.transform.localEulerAngles;
				newRotation.x = 0;
				newObj.transform.localEulerAngles = newRotation;
			}

			return newObj;
		}

		public static void CalculateTerrainPlacement(BoundaryPrefab obj, ref Vector3 dir, ref Vector3 worldPos,
			string collisionLayer, Vector3 up)
		{
			// Probe rays start 100 units above along up and search 1000 units downward on the one
			// named layer. Sloped mode probes half a width ahead and behind; e.g. width 2 over
			// flat ground at y 0, from (0,5,0) heading +x, hits (1,0,0) and (-1,0,0), giving
			// heading +x and position (0,0,0).
			Vector3 offsetPos = worldPos + dir * (obj.Width / 2) + up * 100;
			Vector3 offsetNeg = worldPos + -dir * (obj.Width / 2) + up * 100;
			RaycastHit rayHit;
			Ray ray;

			if (obj.upwardOrientation == UpwardOrientation.StraightUp)
			{
				ray = new Ray(worldPos + up * 100, -up);
				if (Physics.Raycast(ray, out rayHit, 1000f, 1 << LayerMask.NameToLayer(collisionLayer)))
				{
					worldPos = rayHit.point;
				}
				else
				{
					Debug.Log("Failed to cast ray calculation on layer '" + collisionLayer + "'.");
				}
			}
			else
			{
				ray = new Ray(offsetPos, -up);
				if (Physics.Raycast(ray, out rayHit, 1000f, 1 << LayerMask.NameToLayer(collisionLayer)))
				{
					Vector3 firstHit = rayHit.point;
					ray.origin = offsetNeg;
					if (Physics.Raycast(ray, out rayHit, 1000f, 1 << LayerMask.NameToLayer(collisionLayer)))
					{
						Vector3 secondHit = rayHit.point;
						// The heading tilts to follow the ground between the two hits, and the
						// prefab is set half a width from the rear hit along it.
						dir = (firstHit - secondHit).normalized;
						worldPos = secondHit + dir * (obj.Width / 2);
					}
					else
					{
						Debug.Log("Failed to cast ray calculation on layer '" + collisionLayer + "'.");
					}
				}
			}
		}

		public static GameObject[] PlacePrefabsBetweenNodes(BoundaryPrefab[] objs,
			BoundaryNode node1, BoundaryNode node2, BoundaryBehavior boundary)
		{
			OrderedDictionary prefabSizes = GetPrefabSizes(objs);

			if (objs == null || objs.Length == 0)
				return null;

			return FillBetweenNodes(prefabSizes, node1, node2, boundary).ToArray();
		}

		private static IEnumerable<GameObject> FillBetweenNodes(OrderedDictionary prefabSizes,
			BoundaryNode node1, BoundaryNode node2,
			BoundaryBehavior boundary)
		{
			List<GameObject> objects = new List<GameObject>();
			Vector3 nodeOnePos = boundary.transform.TransformPoint(node1.position);
			Vector3 nodeTwoPos = boundary.transform.TransformPoint(node2.position);

			Vector3 startPos = nodeOnePos;
			// The padding is taken off the budget once for the edge and again after each placed
			// prefab, but startPos advances by width only, so prefabs are packed end to end and
			// gaps come from the final spacing step.
			var dist = Vector3.Distance(nodeOnePos, nodeTwoPos) - boundary.prefabPadding;
			var segmentLength = dist;
			float lengthUsedByObjects = 0;
			Vector3 dir = (nodeTwoPos - nodeOnePos).normalized;

			var sizedObjs = ObjectsThatFit(prefabSizes, dist);

			while (sizedObjs.Count > 0)
			{
				KeyValuePair<BoundaryPrefab, float> nextObj;

				if (boundary.selectionType == PrefabSelectionType.Random)
				{
					nextObj = GetRandomObject(sizedObjs);
				}
				else
				{
					nextObj = GetLargestObject(sizedObjs);
				}
				Vector3 mid = dir * (nextObj.Value * 0.5f);
				// The up vector is blended between the two nodes' ups by how far along the padded
				// segment the prefab's centre lies.
				Vector3 up = boundary.followNodeRotation
					? boundary.transform.TransformDirection(FindUpBetweenNodes(node1, node2, Vector3.Distance(nodeOnePos, startPos + mid) / segmentLength))
					: Vector3.up;

				GameObject newObj = PlacePrefab(nextObj.Key, startPos + mid, dir,
					boundary.gameObject.transform,
					boundary.heightPlacement == HeightPlacement.CollisionLayer ? boundary.collisionLayer : "",
					up);

				PerformColliderAction(newObj, boundary.colliderAction);
				objects.Add(newObj);
				dist -= (nextObj.Value + boundary.prefabPadding);
				startPos = startPos + dir * nextObj.Value;
				// Refiltering the already fitting set is enough because the remaining distance
				// only shrinks.
				sizedObjs = ObjectsThatFit(sizedObjs, dist);
				lengthUsedByObjects += nextObj.Value;
			}

			//Distribute the object across the edge
			var distanceBetween = ((Vector3.Distance(nodeOnePos, nodeTwoPos) - lengthUsedByObjects) / (objects.Count + 1));
			EvenlySpaceObjects(objects, distanceBetween, dir);
			return objects;
		}

		public static void PerformColliderAction(GameObject newObj, PrefabColliderAction colliderAction)
		{
			if (null == newObj)
				return;

			// Only the first collider on the instance's root object is affected.
			Collider col = newObj.GetComponent<Collider>();
			if (null == col)
				return;

			switch (colliderAction)
			{
				case PrefabColliderAction.Delete:
					UnityEngine.Object.DestroyImmediate(col);
					break;
				case PrefabColliderAction.SetToTrigger:
					col.isTrigger = true;
					break;
				default:
					break;
			}
		}

		public static Vector3 FindUpBetweenNodes(BoundaryNode n1, BoundaryNode n2, float lerp)
		{
			Vector3 yDir1 = n1.rotation * Vector3.up;
			Vector3 yDir2 = n2.rotation * Vector3.up;
			// Vector3.Lerp clamps the fraction to 0..1 and the result is not normalized; it is in
			// the behavior's local space and callers transform it to world.
			return Vector3.Lerp(yDir1, yDir2, lerp);
		}

		public static KeyValuePair<BoundaryPrefab, float> GetLargestObject(OrderedDictionary prefabSizes)
		{
			if (null == prefabSizes || prefabSizes.Count == 0)
			{
				Debug.LogError("Given prefab dictionary is empty/null.");
				return new KeyValuePair<BoundaryPrefab, float>();
			}

			// OrderByDescending is stable, so among equal widths the first inserted prefab wins.
			var largestObject =
				(from DictionaryEntry item in prefabSizes
				 orderby item.Value descending
				 select item).FirstOrDefault();
			return new KeyValuePair<BoundaryPrefab, float>(
				(BoundaryPrefab)largestObject.Key,
				(float)largestObject.Value);
		}

		public static void EvenlySpaceObjects(List<GameObject> createdObj, float distanceBetween, Vector3 forward)
		{
			var offset = distanceBetween;
			foreach (var o in createdObj)
			{
				o.transform.position += forward * offset;
				offset += distanceBetween;
			}
		}

		public static OrderedDictionary GetPrefabSizes(BoundaryPrefab[] objs)
		{
			OrderedDictionary prefabToWidth = new OrderedDictionary();
			foreach (BoundaryPrefab prefab in objs)
			{
				prefabToWidth.Add(prefab, prefab.Width);
			}
			return prefabToWidth;
		}

		public static List<BoundaryPrefab> GetPrefabsOfType(BoundaryBehavior trackBoundary, PostFillType type)
		{
			List<BoundaryPrefab> prefabsOfType = new List<BoundaryPrefab>();
			foreach (BoundaryPrefab prefab in trackBoundary.boundary.prefabs)
			{
				if (prefab.placementType == type)
				{
					prefabsOfType.Add(prefab);
				}
			}
			return prefabsOfType;
		}

		public static OrderedDictionary ObjectsThatFit(OrderedDictionary allObjs, float distance)
		{
			OrderedDictionary sizedObjs = new OrderedDictionary();
			foreach (DictionaryEntry pair in allObjs)
			{
				// The test is strict, so a prefab exactly as wide as the remaining distance is
				// left out; zero or negative widths are excluded, which keeps the fill loop
				// shrinking dist each round.
				if ((float)pair.Value < distance && (float)pair.Value > 0)
				{
					sizedObjs.Add(pair.Key, pair.Value);
				}
			}

			return sizedObjs;
		}

		public static KeyValuePair<BoundaryPrefab, float> GetRandomObject(OrderedDictionary allObjs)
		{
			KeyValuePair<BoundaryPrefab, float> randPair = new KeyValuePair<BoundaryPrefab, float>();
			if (allObjs.Count == 0)
			{
				return randPair;
			}

			int rand = UnityEngine.Random.Range(0, allObjs.Count);
			int count = 0;
			foreach (DictionaryEntry pair in allObjs)
			{
				if (count == rand)
				{
					return new KeyValuePair<BoundaryPrefab, float>((BoundaryPrefab)pair.Key, (float)pair.Value);
				}
				count++;
			}

			return randPair;
		}
	}
}
