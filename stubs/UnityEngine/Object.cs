// Stand-in for the Unity engine: objects, game objects, components and messages (not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public class Object
	{
		static int count;
		internal readonly int id = ++count;
		bool destroyedFlag;
		string objectName = "";

		internal virtual bool destroyed
		{
			get { return destroyedFlag; }
			set { destroyedFlag = value; }
		}

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// Unity's ==: a destroyed object equals null
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if(aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static Object Instantiate(Object original)
		{
			// Any Object other than a GameObject makes this cast throw in this stub, while Unity
			// also accepts a component, clones its game object and returns the copied component.
			Transform t = ((GameObject)original).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		// copies the hierarchy with its components' public fields; references inside it point at the copy
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only public fields of components are copied, and the copies get no awake call,
			// whereas Unity also copies private serialized fields and runs Awake on the new
			// objects.
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = copyObject((GameObject)original, null, copies);
			foreach(KeyValuePair<Object, Object> pair in copies)
			{
				if(pair.Key is Transform || !(pair.Key is Component))
					continue;
				foreach(FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					field.SetValue(pair.Value, copyValue(field.GetValue(pair.Key), copies));
			}
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static GameObject copyObject(GameObject original, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(original.name);
			copy.tag = original.tag;
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			foreach(Component c in original.components)
			{
				if(!(c is Transform))
					copies[c] = copy.addComponent(c.GetType(), false);
			}
			foreach(Transform child in original.transform.children)
				copyObject(child.gameObject, copy.transform, copies);
			return copy;
		}

		static object copyValue(object value, Dictionary<Object, Object> copies)
		{
			Object copy;
			if(value is Object && copies.TryGetValue((Object)value, out copy))
				return copy;
			IList list = value as IList;
			if(list == null)
				return value;
			IList result = value is Array ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(value.GetType());
			for(int i = 0; i < list.Count; i++)
			{
				if(value is Array)
					result[i] = copyValue(list[i], copies);
				else
					result.Add(copyValue(list[i], copies));
			}
			return result;
		}

		// the object goes at the end of the frame
		public static void Destroy(Object obj)
		{
			// Anything but a GameObject is ignored here, whereas Unity's Destroy also removes a
			// single component from its object.
			GameObject go = obj as GameObject;
			if(go != null && !Engine.pending.Contains(go))
				Engine.pending.Add(go);
		}

		/// <summary>
		/// Passing a component throws here on the cast, while Unity keeps that component's game
		/// object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool kept;
		static Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)addComponent(typeof(Transform), false);
			Engine.objects.Add(this);
		}

		internal Component addComponent(Type type, bool awake)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if(awake)
				c.awake();
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)addComponent(typeof(T), true);
		}

		// by class name, as Unity 4 allowed
		public Component AddComponent(string className)
		{
			Type type;
			if(!componentTypes.TryGetValue(className, out type))
				componentTypes[className] = type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == className && t.IsSubclassOf(typeof(Component)));
			if(type == null)
				throw new UnityException("No component class " + className);
			return addComponent(type, true);
		}

		public T GetComponent<T>() where T : Component
		{
			foreach(Component c in components)
			{
				if(c is T)
					return (T)c;
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			return components.OfType<T>().ToArray();
		}

		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that matches nothing, defined or not, gives null here, while Unity throws for
			// a tag that is not defined.
			foreach(GameObject go in Engine.objects)
			{
				if(go.tag == tag && !go.destroyed)
					return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		// gone with its object
		internal override bool destroyed { get { return gameObject.destroyed; } }

		// what Unity does when the component is added (Reset, Awake)
		internal virtual void awake()
		{
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		// self first, then the children, depth first
		public T GetComponentInChildren<T>() where T : Component
		{
			T found = GetComponent<T>();
			foreach(Transform child in transform.children)
			{
				if(found == null)
					found = child.GetComponentInChildren<T>();
			}
			return found;
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Engine.send(new GameObject[] { gameObject }, methodName, new object[0], options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.send(new GameObject[] { gameObject }, methodName, new object[] { value }, options);
		}

		// this object and all below it
		public void BroadcastMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			List<GameObject> targets = new List<GameObject>();
			addTree(transform, targets);
			Engine.send(targets, methodName, new object[0], options);
		}

		static void addTree(Transform t, List<GameObject> targets)
		{
			targets.Add(t.gameObject);
			foreach(Transform child in t.children)
				addTree(child, targets);
		}

		// this object and all above it
		public void SendMessageUpwards(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			List<GameObject> targets = new List<GameObject>();
			for(Transform t = transform; t != null; t = t.parent)
				targets.Add(t.gameObject);
			Engine.send(targets, methodName, new object[0], options);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
	}

	public class Transform : Component
	{
		internal Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		// keeps the world pose
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if(parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if(value != null)
					value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void Rotate(Vector3 axis, float angle)
		{
			localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}
	}
}
