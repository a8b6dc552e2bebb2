// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceId = 1;

		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal bool destroyQueued;
		[NonSerialized] readonly int instanceId = nextInstanceId++;
		[NonSerialized] string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value ?? ""; }
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null), bNull = ReferenceEquals(b, null);
			if (aNull && bNull) return true;
			if (bNull) return a.destroyed;
			if (aNull) return b.destroyed;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (other == null) return destroyed;
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() { return instanceId; }

		/// <summary>Destroys the object at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj) || obj.destroyQueued) return;
			obj.destroyQueued = true;
			EngineLoop.QueueDestroy(obj);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Cloner.Clone(original, parent);
		}

		internal Object ShallowCopy()
		{
			// MemberwiseClone also copies the readonly instanceId, so the copy has the same hash
			// code as the original. Reference-type fields are shared with the original, whereas
			// Unity's Instantiate gives the copy a new instance id and rebuilds its serialized
			// data.
			var copy = (Object)MemberwiseClone();
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool selfActive = true;
		[NonSerialized] internal bool registered;
		[NonSerialized] readonly RectTransform rectTransform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool register)
		{
			this.name = name;
			// Every GameObject here gets a RectTransform, while Unity gives plain GameObjects a
			// Transform and uses a RectTransform only for UI objects. A check such as transform is
			// RectTransform is therefore always true in this stub.
			rectTransform = new RectTransform();
			rectTransform.AttachTo(this);
			components.Add(rectTransform);
			if (register)
			{
				EngineLoop.Register(this);
				EngineLoop.RegisterComponent(rectTransform);
			}
		}

		public Transform transform { get { return rectTransform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return selfActive; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = rectTransform; t != null; t = t.parentTransform)
					if (!t.gameObject.selfActive) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (destroyed || selfActive == value) return;
			bool before = activeInHierarchy;
			selfActive = value;
			bool after = activeInHierarchy;
			if (before != after) Lifecycle.HierarchyActiveChanged(this, after);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
				throw new ArgumentException("AddComponent: not a component type: " + componentType);
			if (typeof(Transform).IsAssignableFrom(componentType))
				return rectTransform;
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null)
					AddComponent(req.m_Type0);
			var component = (Component)Activator.CreateInstance(componentType, true);
			component.AttachTo(this);
			components.Add(component);
			if (registered) EngineLoop.RegisterComponent(component);
			if (registered && activeInHierarchy) Lifecycle.Activate(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T t) return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			list.AddRange(GetComponents<T>());
			foreach (Transform child in rectTransform.children)
				child.gameObject.CollectInChildren(list, includeInactive);
		}
	}

	public class Component : Object
	{
		[NonSerialized] GameObject owner;

		internal void AttachTo(GameObject go) { owner = go; }

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner != null ? owner.transform : null; } }

		public override string name
		{
			get { return owner != null ? owner.name : base.name; }
			set { if (owner != null) owner.name = value; else base.name = value; }
		}

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

		// Engine bookkeeping of the player loop.
		[NonSerialized] internal bool awakeCalled;
		[NonSerialized] internal bool enableCalled;
		[NonSerialized] internal bool startCalled;
		[NonSerialized] internal int creationIndex;
	}

	public class Behaviour : Component
	{
		[NonSerialized] bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (destroyed || gameObject == null || !gameObject.registered || !gameObject.activeInHierarchy) return;
				if (value) Lifecycle.Activate(this);
				else Lifecycle.Deactivate(this);
			}
		}

		internal bool enabledRaw { get { return m_Enabled; } set { m_Enabled = value; } }

		public bool isActiveAndEnabled
		{
			get { return m_Enabled && !destroyed && gameObject != null && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform() { }

		/// <summary>
		/// position and rotation simply alias the local values and ignore any parent. In Unity they
		/// are world-space values that combine the position, rotation and scale of every ancestor.
		/// </summary>
		public Vector3 position { get { return localPosition; } set { localPosition = value; } }
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentTransform) return;
			for (Transform t = newParent; t != null; t = t.parentTransform)
				if (t == this) throw new InvalidOperationException("SetParent: the new parent is a child of the transform.");
			GameObject go = gameObject;
			bool before = go.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove(this);
			// worldPositionStays is ignored and the local values are never adjusted. In Unity,
			// when it is true, the local position, rotation and scale are rewritten so the world
			// pose stays the same.
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			bool after = go.activeInHierarchy;
			if (go.registered && before != after) Lifecycle.HierarchyActiveChanged(go, after);
		}

		public void Rotate(Vector3 eulers)
		{
			localRotation = localRotation * Quaternion.Euler(eulers);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		}

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		internal virtual void CopyFrom(Transform other)
		{
			localPosition = other.localPosition;
			localRotation = other.localRotation;
			localScale = other.localScale;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		internal RectTransform() { }

		public Rect rect
		{
			// The size is always sizeDelta, whatever the anchors. In Unity, stretched anchors
			// (anchorMin differing from anchorMax) add the parent's size to sizeDelta. Example:
			// pivot (0.5, 0.5) and sizeDelta (100, 100) give a rect starting at (-50, -50) with
			// width 100 and height 100.
			get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
		}

		internal override void CopyFrom(Transform other)
		{
			base.CopyFrom(other);
			if (other is RectTransform r)
			{
				anchorMin = r.anchorMin;
				anchorMax = r.anchorMax;
				anchoredPosition = r.anchoredPosition;
				sizeDelta = r.sizeDelta;
				pivot = r.pivot;
			}
		}
	}

	/// <summary>Calls the messages of components (Awake, OnEnable, Start, ...), found by reflection and cached per type.</summary>
	internal static class Lifecycle
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string message)
		{
			lock (cache)
			{
				if (cache.TryGetValue((type, message), out MethodInfo found)) return found;
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name != message || m.IsGenericMethodDefinition) continue;
						ParameterInfo[] ps = m.GetParameters();
						// OnApplicationPause may be declared with its bool or without it.
						bool withArgument = message == "OnApplicationPause" && ps.Length == 1 && ps[0].ParameterType == typeof(bool);
						if (withArgument || ps.Length == 0) { found = m; break; }
					}
					if (found != null) break;
				}
				cache[(type, message)] = found;
				return found;
			}
		}

		internal static bool Has(Component c, string message) { return Find(c.GetType(), message) != null; }

		internal static void Send(Component c, string message, params object[] args)
		{
			MethodInfo m = Find(c.GetType(), message);
			if (m == null) return;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, c);
			}
			catch (Exception e)
			{
				Debug.LogException(e, c);
			}
		}

		static bool IsEnabled(Component c) { return !(c is Behaviour b) || b.enabledRaw; }

		/// <summary>The component's object is active in hierarchy: Awake once, then OnEnable if it is enabled.</summary>
		internal static void Activate(Component c)
		{
			if (c.destroyed) return;
			if (!c.awakeCalled)
			{
				c.awakeCalled = true;
				Send(c, "Awake");
			}
			if (c.destroyed || c.enableCalled || !IsEnabled(c) || !c.gameObject.activeInHierarchy) return;
			c.enableCalled = true;
			Send(c, "OnEnable");
		}

		internal static void Deactivate(Component c)
		{
			if (!c.enableCalled) return;
			c.enableCalled = false;
			Send(c, "OnDisable");
		}

		internal static void HierarchyActiveChanged(GameObject go, bool active)
		{
			if (!go.registered) return;
			foreach (GameObject g in Walk(go))
			{
				if (active && !g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray())
				{
					if (active) Activate(c);
					else Deactivate(c);
				}
			}
		}

		/// <summary>The object and its descendants, parents first.</summary>
		internal static List<GameObject> Walk(GameObject root)
		{
			var list = new List<GameObject>();
			var stack = new Stack<Transform>();
			stack.Push(root.transform);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				list.Add(t.gameObject);
				for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
			}
			return list;
		}

		internal static void DestroyComponentNow(Component c)
		{
			if (c.destroyed) return;
			if (c is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				c.destroyQueued = false;
				return;
			}
			Deactivate(c);
			if (c.awakeCalled) Send(c, "OnDestroy");
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		internal static void DestroyGameObjectNow(GameObject go)
		{
			if (go.destroyed) return;
			List<GameObject> all = Walk(go);
			if (go.activeInHierarchy)
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray()) Deactivate(c);
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToArray())
					if (c.awakeCalled && !c.destroyed) Send(c, "OnDestroy");
			Transform p = go.transform.parentTransform;
			if (p != null) { p.children.Remove(go.transform); go.transform.parentTransform = null; }
			foreach (GameObject g in all)
			{
				foreach (Component c in g.components) c.destroyed = true;
				g.destroyed = true;
			}
		}
	}

	/// <summary>Instantiate: copies an object with its children and components, as Unity's serialization would.</summary>
	internal static class Cloner
	{
		const int MaxDepth = 10;

		internal static Object Clone(Object original, Transform parent)
		{
			if (ReferenceEquals(original, null) || original.destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceRoot = original is GameObject g ? g : original is Component c ? c.gameObject : null;
			if (sourceRoot == null)
			{
				Object copy = original.ShallowCopy();
				copy.destroyQueued = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}

			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject rootCopy = CopyHierarchy(sourceRoot, null, map);
			rootCopy.name = sourceRoot.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
				if (pair.Key is Component from && !(from is Transform))
					CopySerializedFields(from, pair.Value, from.GetType(), map);
			if (parent != null)
			{
				rootCopy.transform.parentTransform = parent;
				parent.children.Add(rootCopy.transform);
			}
			List<GameObject> all = Lifecycle.Walk(rootCopy);
			foreach (GameObject go in all)
			{
				EngineLoop.Register(go);
				foreach (Component comp in go.components) EngineLoop.RegisterComponent(comp);
			}
			if (rootCopy.activeInHierarchy) Lifecycle.HierarchyActiveChanged(rootCopy, true);
			return map[original];
		}

		static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, false);
			copy.selfActive = source.selfActive;
			map[source] = copy;
			copy.transform.CopyFrom(source.transform);
			map[source.transform] = copy.transform;
			if (parent != null)
			{
				copy.transform.parentTransform = parent;
				parent.children.Add(copy.transform);
			}
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.AttachTo(copy);
				if (c is Behaviour b) ((Behaviour)cc).enabledRaw = b.enabledRaw;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
				CopyHierarchy(child.gameObject, copy.transform, map);
			return copy;
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
				&& t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (!IsSerializableType(f.FieldType)) continue;
					yield return f;
				}
			}
		}

		static bool IsSerializableType(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)) return true;
			if (typeof(Object).IsAssignableFrom(type)) return true;
			// Arrays or lists whose elements are themselves arrays or lists, such as
			// List<List<int>> or int[][], pass this check through the recursion. Unity does not
			// serialize nested collections, so this stub clones fields that Unity would leave at
			// their initial value.
			if (type.IsArray) return type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(type.GetGenericArguments()[0]);
			if (type.IsInterface || type.IsAbstract || typeof(Delegate).IsAssignableFrom(type) || type.IsPointer) return false;
			if (type.Namespace != null && type.Namespace.StartsWith("System", StringComparison.Ordinal)) return false;
			return type.IsDefined(typeof(SerializableAttribute), false);
		}

		static void CopySerializedFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth = 0)
		{
			foreach (FieldInfo f in SerializedFields(type))
				f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, depth));
		}

		static object CopyValue(object value, Type declared, Dictionary<Object, Object> map, int depth)
		{
			// A null field of a serializable plain class stays null in the copy. Unity's
			// serializer gives such a field a new default instance instead.
			if (value == null) return null;
			if (value is Object uo) return map.TryGetValue(uo, out Object mapped) ? mapped : uo;
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || value is decimal) return value;
			if (depth > MaxDepth) return null;
			if (value is Array array)
			{
				Type element = type.GetElementType();
				Array copy = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), element, map, depth + 1), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = type.GetGenericArguments()[0];
				var source = (IList)value;
				var copy = (IList)Activator.CreateInstance(type, source.Count);
				foreach (object item in source) copy.Add(CopyValue(item, element, map, depth + 1));
				return copy;
			}
			if (type.IsValueType)
			{
				object boxed = value;
				object copy = RuntimeHelpers.GetUninitializedObject(type);
				// Every instance field of a struct is copied, including private fields without
				// SerializeField. Unity copies only the serialized fields of a custom struct.
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(copy, CopyValue(f.GetValue(boxed), f.FieldType, map, depth + 1));
				return copy;
			}
			if (!IsSerializableType(type)) return value;
			object instance;
			try { instance = Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { instance = RuntimeHelpers.GetUninitializedObject(type); }
			CopySerializedFields(value, instance, type, map, depth + 1);
			return instance;
		}
	}
}
