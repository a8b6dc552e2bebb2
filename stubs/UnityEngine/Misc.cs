// Stand-in for the Unity engine: Debug, Application, Input, Screen, SystemInfo, QualitySettings, JsonUtility, assets, attributes, SceneManager, the Android plug-in bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string level, object message)
		{
			Console.Error.WriteLine(level + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message) { Write("", message); }
		/// <summary>
		/// The context object is ignored here; in Unity it links the Console message to that
		/// object.
		/// </summary>
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
		public static void LogException(Exception exception, Object context) { Write("Exception: ", exception); }
		public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
		public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }
		public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fjordstar");

		/// <summary>Not Unity API: where persistentDataPath points (play/'s --data option).</summary>
		public static void SetPersistentDataPath(string path) { dataPath = path; }

		public static string persistentDataPath
		{
			get
			{
				// Each read creates the folder if needed, under the user's profile unless
				// SetPersistentDataPath changed it; Unity picks its own folder for each platform.
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
		}

		/// <summary>
		/// A fixed value, where Unity gives the version set in the project's Player settings.
		/// </summary>
		public static string version { get { return "1.0"; } }

		/// <summary>
		/// Always NotReachable in this stub, so any code that checks for a network finds none.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }

		/// <summary>
		/// Only writes the link to the error stream; nothing is opened, unlike Unity.
		/// </summary>
		public static void OpenURL(string url) { Console.Error.WriteLine("OpenURL: " + url); }
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		static bool pointerHeld, pointerWasHeld, pointerDown, pointerUp, pointerPressed;
		static Vector3 pointerPosition;
		static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();

		/// <summary>Not Unity API: the pointer state for the next frames; RunFrame derives the Down/Up edges from its change.</summary>
		public static void SetPointer(bool pressed, Vector3 position)
		{
			pointerHeld = pressed;
			pointerPosition = position;
		}

		/// <summary>Not Unity API: the key is down (and held) during the next frame only.</summary>
		public static void PressKey(KeyCode key) { pendingKeys.Add(key); }

		internal static void BeginFrame()
		{
			pointerDown = pointerHeld && !pointerWasHeld;
			pointerUp = !pointerHeld && pointerWasHeld;
			pointerPressed = pointerHeld;
			pointerWasHeld = pointerHeld;
			frameKeys.Clear();
			frameKeys.UnionWith(pendingKeys);
			pendingKeys.Clear();
		}

		internal static void Clear()
		{
			pointerHeld = pointerWasHeld = pointerDown = pointerUp = pointerPressed = false;
			pointerPosition = Vector3.zero;
			pendingKeys.Clear();
			frameKeys.Clear();
		}

		public static Vector3 mousePosition { get { return pointerPosition; } }
		/// <summary>
		/// Only button 0 is tracked, so buttons 1 and 2 always read false, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && pointerDown; }
		public static bool GetMouseButton(int button) { return button == 0 && pointerPressed; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && pointerUp; }
		public static bool GetKeyDown(KeyCode key) { return frameKeys.Contains(key); }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed portrait size, where Unity reports the real screen or window.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public static class SystemInfo
	{
		public static int systemMemorySize { get { return 4096; } }
		public static int graphicsMemorySize { get { return 1024; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public static class QualitySettings
	{
		static int level = 2;

		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = index; }
	}

	/// <summary>JSON of the public fields (not properties), through System.Text.Json.</summary>
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions compact = MakeOptions();

		static JsonSerializerOptions MakeOptions()
		{
			var resolver = new DefaultJsonTypeInfoResolver();
			resolver.Modifiers.Add(info =>
			{
				if (info.Kind != JsonTypeInfoKind.Object) return;
				for (int i = info.Properties.Count - 1; i >= 0; i--)
					if (!(info.Properties[i].AttributeProvider is FieldInfo)) info.Properties.RemoveAt(i);
			});
			// Only public fields are written, because IncludeFields takes public fields only;
			// Unity's JsonUtility also writes private fields marked SerializeField.
			return new JsonSerializerOptions { IncludeFields = true, TypeInfoResolver = resolver };
		}

		public static string ToJson(object obj)
		{
			if (obj == null) return "";
			return JsonSerializer.Serialize(obj, obj.GetType(), compact);
		}

		public static T FromJson<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, compact);
		}
	}

	public class Sprite : Object
	{
		public Bounds bounds = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetColor(string name, Color value) { colors[name] = value; }
		public void SetFloat(string name, float value) { floats[name] = value; }
	}

	public class TextAsset : Object
	{
		readonly string content;

		public TextAsset() : this("") { }
		public TextAsset(string text) { content = text ?? ""; }

		public string text { get { return content; } }
		public override string ToString() { return content; }
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	/// <summary>Stand-in for the Android Java bridge: logs the call.</summary>
	public class AndroidJavaClass : IDisposable
	{
		readonly string className;

		public AndroidJavaClass(string className) { this.className = className; }

		public void CallStatic(string methodName, params object[] args)
		{
			Console.Error.WriteLine("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", args ?? new object[0]) + ")");
		}

		public void Dispose() { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute
	{
		public readonly float height;
		public SpaceAttribute(float height) { this.height = height; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		public readonly string tooltip;
		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public readonly float min;
		public readonly float max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TextAreaAttribute : Attribute
	{
		public readonly int minLines;
		public readonly int maxLines;
		public TextAreaAttribute() { minLines = 3; maxLines = 3; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>At the end of this frame every object is destroyed and EngineLoop.SceneBuilder builds the scene again.</summary>
		public static void LoadScene(int sceneBuildIndex) { EngineLoop.RequestSceneLoad(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	internal static class NamespacePlaceholder { }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	internal static class NamespacePlaceholder { }
}
