// Stand-in for the Unity engine's scene objects: Object (Instantiate, Destroy, destroyed objects
// compare equal to null, a destroyed GameObject set active throws MissingReferenceException),
// GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object
		{
			return Clone(original, null, false, null);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return Clone(original, parent, worldPositionStays, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Clone(original, null, false, new Pose(position, rotation));
		}

		/// <summary>Destroys the object after the current frame's updates, or t seconds later.</summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj)
			{
				Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			}
		}

		static T Clone<T>(T original, Transform parent, bool worldPositionStays, Pose? pose) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneObject(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			if (pose.HasValue)
			{
				copy.transform.position = pose.Value.position;
				copy.transform.rotation = pose.Value.rotation;
			}
			else if (parent != null)
			{
				copy.transform.SetParent(parent, worldPositionStays);
			}
			Engine.Awaken(copy);
			return (T)map[original];
		}

		static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, source.transform.GetType());
			map[source] = copy;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelf = source.activeSelf;
			Transform from = source.transform;
			Transform to = copy.transform;
			map[from] = to;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			if (from is RectTransform rect)
			{
				((RectTransform)to).anchoredPosition = rect.anchoredPosition;
				((RectTransform)to).pivot = rect.pivot;
			}
			foreach (Component component in source.components)
			{
				if (!(component is Transform))
				{
					var clone = (Component)Activator.CreateInstance(component.GetType(), true);
					clone.gameObject = copy;
					copy.components.Add(clone);
					map[component] = clone;
				}
			}
			foreach (Transform child in from.children)
			{
				CloneObject(child.gameObject, map).transform.SetParent(to, false);
			}
			return copy;
		}

		/// <summary>
		/// Copies what Unity serializes: every field of the engine's own components, and the public
		/// or [SerializeField] fields of scripts. References into the cloned hierarchy are remapped.
		/// </summary>
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
			{
				bool engineType = type.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Readonly fields pass this test and are copied here, though Unity does not
					// serialize readonly fields.
					bool serialized = (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
						&& !field.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(field.FieldType);
					if (engineType || serialized)
					{
						field.SetValue(to, Remap(field.GetValue(from), map));
					}
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object reference)
			{
				Object mapped;
				return map.TryGetValue(reference, out mapped) ? mapped : value;
			}
			if (value is Array array && !array.GetType().GetElementType().IsValueType)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				}
				return copy;
			}
			// Lists and other values that are not Objects or arrays come back as the same
			// reference, so the clone shares them with the original, unlike Unity, which gives the
			// clone its own copies of serialized lists and serializable class instances.
			return value;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public bool activeSelf { get; internal set; } = true;

		public Transform transform { get; private set; }
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		/// <summary>A RectTransform among the types replaces the Transform, as for UI objects.</summary>
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
			foreach (Type type in types)
			{
				if (type != typeof(RectTransform) && type != typeof(Transform))
				{
					AddComponent(type);
				}
			}
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (destroyed)
			{
				throw new MissingReferenceException("The GameObject '" + name + "' has been destroyed but is still used.");
			}
			activeSelf = value;
			if (value)
			{
				Engine.Awaken(this);
			}
			else
			{
				Engine.coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
			}
		}

		/// <summary>The base Component type is no component: an error is logged and null returned.</summary>
		public Component AddComponent(Type type)
		{
			if (type == typeof(Component))
			{
				Debug.LogError("AddComponent cannot add the base type Component to '" + name + "'.");
				return null;
			}
			var component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			Engine.Awaken(this);
			return component;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T found)
				{
					return found;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
		}

		/// <summary>
		/// A tag that is not defined gives null here, and an empty array from
		/// FindGameObjectsWithTag, unlike Unity, which throws a UnityException for an undefined
		/// tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.Find(o => o.tag == tag && o.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

		/// <summary>Components of the type on this object and its active children.</summary>
		public Component[] GetComponentsInChildren(Type type)
		{
			var found = new List<Component>();
			Collect(transform, type, found);
			return found.ToArray();
		}

		static void Collect(Transform t, Type type, List<Component> found)
		{
			if (t.gameObject.activeInHierarchy)
			{
				found.AddRange(t.gameObject.components.FindAll(c => type.IsInstanceOfType(c)));
				foreach (Transform child in t.children)
				{
					Collect(child, type, found);
				}
			}
		}
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub, so changing it calls no OnEnable or OnDisable, unlike
		/// Unity's enabled property.
		/// </summary>
		public bool enabled = true;

		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = Engine.FindMessage(GetType(), methodName, 0);
			return StartCoroutine((IEnumerator)method.Invoke(this, null));
		}

		/// <summary>Runs the routine to its first yield now; the frame loop resumes it.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine { owner = this, routine = routine };
			if (Engine.Advance(coroutine))
			{
				Engine.coroutines.Add(coroutine);
			}
			return coroutine;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int afterFrame;
		internal float untilTime;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HeaderAttribute : Attribute
	{
		/// <summary>
		/// The text is dropped in this stub, as is the tooltip's below; Unity keeps them in the
		/// attributes' header and tooltip fields.
		/// </summary>
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The types are ignored in this stub, so AddComponent adds no required components, unlike
		/// Unity, which adds any that are missing along with the script.
		/// </summary>
		public RequireComponent(Type type) { }
		public RequireComponent(Type type, Type type2) { }
	}
}
