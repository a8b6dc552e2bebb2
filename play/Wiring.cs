using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace FjordStar.Play
{
	// What Unity's scene loading does for serialized fields, done in code: references to the one component of a
	// game type are joined; other empty references get a blank object, as art and views that only show; arrays,
	// lists, strings and [Serializable] classes are never null.
	public static class Wiring
	{
		/// <summary>
		/// DeclaredOnly keeps each level's fields to that level, so the base-type walk below never
		/// yields an inherited field twice.
		/// </summary>
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			// Stops at MonoBehaviour, so fields of the engine base classes are never touched.
			for (; type != null && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
				foreach (var field in type.GetFields(Fields))
					if (!field.IsInitOnly && !field.IsNotSerialized && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
						yield return field;
		}

		// Components that the game's views read from their own object: added beside the one that needs them.
		static readonly Dictionary<Type, Type> Siblings = new Dictionary<Type, Type>
		{
			{ typeof(CanvasGroupController), typeof(CanvasGroup) },
			{ typeof(ChoiceUI), typeof(CanvasGroup) },
			{ typeof(ImageColorSwitcher), typeof(Image) },
			{ typeof(FjordUI.LocalizedText), typeof(Text) },
			{ typeof(SkillIcon), typeof(SkillTooltip) },
		};

		// The game's small view parts, of which a scene holds many: an empty reference gets one of its own.
		static readonly HashSet<Type> ViewParts = new HashSet<Type>
		{
			typeof(CanvasGroupController), typeof(BarMover), typeof(ImageColorSwitcher), typeof(CharacterVisual), typeof(SkillIcon),
			typeof(SkillTooltip), typeof(BasicTooltip), typeof(FjordUI.LocalizedText), typeof(Rotator), typeof(ScaleThrobber), typeof(UIExpandAnchor),
		};

		// References that the scripts expect to be empty (they then use their own object).
		static readonly HashSet<string> LeftEmpty = new HashSet<string> { "OpenCloseEffect.enableObject", "UIExpandAnchor.targetTransform" };

		// References that the scene sets to a component on the script's own object.
		static readonly HashSet<string> OwnObject = new HashSet<string> { "CanvasGroupController.canvasGroup", "SkillIcon.tooltip" };

		public static Component AddWithSiblings(GameObject go, Type type)
		{
			// The sibling goes on first, so it is already on the object when the view component is
			// added.
			if (Siblings.TryGetValue(type, out var sibling) && go.GetComponent(sibling) == null) go.AddComponent(sibling);
			// An existing component is reused, so calling this twice never adds a duplicate.
			return go.GetComponent(type) ?? go.AddComponent(type);
		}

		/// <summary>
		/// Set by Fill; parts made during filling are queued here so they get filled in the same
		/// pass.
		/// </summary>
		static Queue<MonoBehaviour> pending;
		static Dictionary<Type, List<MonoBehaviour>> byType;

		public static void Fill(params GameObject[] roots)
		{
			// Includes inactive children; engine components are dropped by IsGame.
			var components = roots.SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(true)).Where(IsGame).ToList();
			byType = new Dictionary<Type, List<MonoBehaviour>>();
			// Each component is listed under its own type and every base up to MonoBehaviour, so a
			// field typed as a base class can find it. Parts added later are not listed.
			foreach (var component in components)
				for (var t = component.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				{
					if (!byType.TryGetValue(t, out var list)) byType[t] = list = new List<MonoBehaviour>();
					list.Add(component);
				}
			pending = new Queue<MonoBehaviour>(components);
			while (pending.Count > 0)
			{
				var component = pending.Dequeue();
				FillObject(component, component.GetType(), component.gameObject, 0);
			}
		}

		static bool IsGame(object o) { return o != null && o.GetType().Assembly != typeof(GameObject).Assembly; }

		static void FillObject(object target, Type type, GameObject owner, int depth)
		{
			// Plain [Serializable] classes take the same field rule, without the per-level walk.
			var fields = target is MonoBehaviour ? SerializedFields(type) : type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(f => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)));
			foreach (var field in fields)
			{
				if (LeftEmpty.Contains(type.Name + "." + field.Name)) continue;
				// Only an empty field is set; it stays null if the owner has no such component.
				if (OwnObject.Contains(type.Name + "." + field.Name) && field.GetValue(target) == null) { field.SetValue(target, owner.GetComponent(field.FieldType)); continue; }
				object value = field.GetValue(target);
				object filled = FillValue(value, field.FieldType, field.Name, owner, depth);
				// Writes back only when something changed, so set references are kept.
				if (!ReferenceEquals(filled, value)) field.SetValue(target, filled);
			}
		}

		static object FillValue(object value, Type type, string name, GameObject owner, int depth)
		{
			if (typeof(UnityEngine.Object).IsAssignableFrom(type))
			{
				// Unity's bool conversion also treats a destroyed object as empty.
				if (value is UnityEngine.Object o && o) return value;
				// Engine types always get a blank; they are never joined to another object.
				if (type.Assembly == typeof(GameObject).Assembly) return Blank(type, name, owner);
				// A matching component on the owner's own object comes before a scene-wide match.
				if (owner.GetComponent(type) is Component own && own != null && !ViewParts.Contains(type)) return own;
				// Joins only when the scene holds exactly one of the type. With none or several,
				// the field stays as it is.
				if (byType.TryGetValue(type, out var list) && list.Count == 1 && !ViewParts.Contains(type)) return list[0];
				if (!ViewParts.Contains(type)) return value;
				var part = (MonoBehaviour)AddWithSiblings(NewChild(name, owner), type);
				// The new part's own empty references, and those of a game-type sibling, are
				// filled later from the queue.
				foreach (var added in part.GetComponents<MonoBehaviour>()) if (IsGame(added)) pending.Enqueue(added);
				return part;
			}
			if (type == typeof(string)) return value ?? "";
			// Linear curve from (0,0) to (1,1).
			if (type == typeof(AnimationCurve)) return value ?? new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
			if (type.IsArray)
			{
				// A null array becomes length 0. Elements are filled in place and named field plus
				// index, e.g. "icons0".
				var array = (Array)value ?? Array.CreateInstance(type.GetElementType(), 0);
				for (int i = 0; i < array.Length; i++)
					array.SetValue(FillValue(array.GetValue(i), type.GetElementType(), name + i, owner, depth), i);
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)(value ?? Activator.CreateInstance(type));
				var element = type.GetGenericArguments()[0];
				for (int i = 0; i < list.Count; i++)
					list[i] = FillValue(list[i], element, name + i, owner, depth);
				return list;
			}
			// depth < 4 stops self-nesting classes; at that depth a null stays null.
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && depth < 4 && type.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(type))
			{
				value = value ?? Activator.CreateInstance(type);
				FillObject(value, type, owner, depth + 1);
				return value;
			}
			return value;
		}

		static GameObject NewChild(string name, GameObject owner)
		{
			var child = new GameObject(name);
			// With worldPositionStays false the child keeps its default local transform, so it
			// sits at the owner's origin.
			child.transform.SetParent(owner.transform, false);
			return child;
		}

		// A blank engine object: a child named after the field for a GameObject or a component, else a fresh asset.
		static object Blank(Type type, string name, GameObject owner)
		{
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				var child = NewChild(name, owner);
				if (type == typeof(GameObject)) return child;
				if (typeof(Transform).IsAssignableFrom(type)) return child.transform;
				return child.AddComponent(type);
			}
			// Abstract types, or types with no parameterless constructor, stay null.
			return type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null ? null : Activator.CreateInstance(type);
		}
	}
}
