// A stand-in for Unity's engine: objects, the scene's GameObjects, their components and transforms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }
	public class ExecuteInEditMode : Attribute { }

	public class Object
	{
		public string name;
		bool destroyed;

		// a destroyed object counts as null, as in Unity
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			return a && b ? ReferenceEquals(a, b) : !a && !b;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)original.Copy();
		}

		internal virtual Object Copy()
		{
			return (Object)MemberwiseClone();
		}

		// the stand-in is the editor in edit mode, which refuses Destroy and leaves the object
		public static void Destroy(Object obj)
		{
			Debug.LogError("Destroy can't be called in edit mode; use DestroyImmediate.");
		}

		public static void DestroyImmediate(Object obj)
		{
			obj.destroyed = true;
			obj.OnDestroy();
		}

		internal virtual void OnDestroy() { }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new()
		{
			return new T();
		}
	}

	public class GameObject : Object
	{
		// the live GameObjects: the scene
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public int layer;
		public Transform transform;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			// Awake runs for every MonoBehaviour, whether or not its class has ExecuteInEditMode,
			// while Unity's editor in edit mode calls Awake only for scripts marked with it.
			if (component is MonoBehaviour)
				Call(component, "Awake");
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		// calls the method of that name on each of the GameObject's MonoBehaviours
		public void SendMessage(string methodName)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
				Call(behaviour, methodName);
		}

		static void Call(Component component, string methodName)
		{
			MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// A name with no matching method is skipped silently, while Unity's SendMessage by
			// default logs an error that the message has no receiver.
			if (null != method)
				method.Invoke(component, null);
		}

		internal override Object Copy()
		{
			GameObject copy = new GameObject(name + "(Clone)");
			copy.layer = layer;
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component component in components.Where(c => c != transform))
			{
				Component clone = (Component)component.Copy();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			return copy;
		}

		internal override void OnDestroy()
		{
			scene.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal override void OnDestroy()
		{
			gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour { }

	public class Transform : Component
	{
		Transform _parent;
		/// <summary>
		/// These are private fields here, while Unity exposes localPosition and localRotation as
		/// public properties.
		/// </summary>
		Vector3 localPosition = Vector3.zero;
		Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			get { return null == _parent ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = null == _parent ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return null == _parent ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = null == _parent ? value : _parent.rotation.Inverse() * value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		// keeps the world position and rotation
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				// Only position and rotation are restored, unlike Unity, which also adjusts
				// localScale to keep the world scale.
				_parent = value;
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 scaled = new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
			Vector3 inParent = localPosition + localRotation * scaled;
			return null == _parent ? inParent : _parent.TransformPoint(inParent);
		}

		Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 inParent = null == _parent ? point : _parent.InverseTransformPoint(point);
			Vector3 scaled = localRotation.Inverse() * (inParent - localPosition);
			return new Vector3(scaled.x / localScale.x, scaled.y / localScale.y, scaled.z / localScale.z);
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public void Rotate(Vector3 axis, float angle)
		{
			localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		}
	}
}
