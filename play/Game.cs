/*
 * Drives the engine's player loop from typed commands. The constructor resets the loop, applies
 * the optional data path and random seed, builds the scene and runs one frame. Each Run call then
 * parses one line, feeds simulated pointer, key, reflection or button input, and steps a fixed
 * number of frames. A failing command prints an error and the game keeps going. After "quit" sends
 * the application pause and destroys every object, Run returns false.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace FjordStar.Play
{
	// Runs the engine's player loop on typed commands, as a player would touch the game (see README.md).
	public class Game
	{
		/// <summary>
		/// Each input command runs one second of frames after its input; "wait 1.5" runs
		/// Math.Round(1.5 * 30) = 45 frames.
		/// </summary>
		public const int FramesPerSecond = 30;

		readonly TextWriter output;
		/// <summary>
		/// Once set, Run returns false at once and ignores the line.
		/// </summary>
		bool quit;

		public Game(string dataDir, int? seed, TextWriter output)
		{
			this.output = output;
			EngineLoop.Reset();
			if (dataDir != null) Application.SetPersistentDataPath(dataDir);
			if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
			EngineLoop.SceneBuilder = Scene.Build;
			Scene.Build();
			// One frame runs so the built scene has been through a frame before the first command.
			Frames(1);
		}

		/// <summary>
		/// The screen centre in pixels, where taps and swipes start; a 1080 x 1920 screen gives
		/// (540, 960).
		/// </summary>
		static Vector3 Middle { get { return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f); } }

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) EngineLoop.RunFrame();
		}

		// Carries out one command line; false once the game has quit.
		public bool Run(string line)
		{
			if (quit) return false;
			// The line is split into at most three words so a call argument keeps its spaces:
			// "call A.B x y" gives "call", "A.B", "x y". Runs of spaces make no empty words.
			string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			// A blank line does nothing and keeps the game running.
			if (words.Length == 0) return true;
			try
			{
				switch (words[0])
				{
					case "tap":
						Input.SetPointer(true, Middle);
						Frames(1);
						Input.SetPointer(false, Middle);
						Frames(FramesPerSecond);
						break;
					case "swipe":
						// Only "swipe left" drags to x 0; any other word, or none, drags to the
						// right edge.
						Swipe(words.Length > 1 && words[1] == "left" ? 0f : Screen.width);
						break;
					case "key":
						// "escape" is the only key handled; any other key still runs a second of
						// frames.
						if (words.Length > 1 && words[1] == "escape") Input.PressKey(KeyCode.Escape);
						Frames(FramesPerSecond);
						break;
					case "call":
						// Without a target, words[1] throws, and the catch below prints that as an
						// error.
						Call(words[1], words.Length > 2 ? words[2] : null);
						Frames(FramesPerSecond);
						break;
					case "press":
						// Takes the whole rest of the line, so a button name with spaces is
						// matched as typed.
						Press(line.Trim().Substring("press".Length).Trim());
						Frames(FramesPerSecond);
						break;
					case "wait":
						// Parsed in the invariant culture so "0.5" means half a second under any
						// locale, which is 15 frames; a negative time runs no frames.
						Frames((int)Math.Round(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) * FramesPerSecond));
						break;
					case "screen":
						PrintScreen();
						break;
					case "quit":
						EngineLoop.SendApplicationPause(true);
						EngineLoop.DestroyAll();
						quit = true;
						return false;
					default:
						output.WriteLine("unknown command: " + words[0]);
						break;
				}
			}
			catch (Exception e)
			{
				// Reflection wraps an exception thrown by the invoked method in
				// TargetInvocationException, so the inner message is printed instead.
				output.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
			}
			// Flushed after every command so its output comes out before the next line is read.
			output.Flush();
			return true;
		}

		/// <summary>
		/// Holds the pointer at the middle for one frame, then moves it a tenth of the way to toX
		/// on each of 10 frames at the same height, then releases it at toX. On a 1000-pixel-wide
		/// screen, "left" moves x 500, 450, ..., 0.
		/// </summary>
		static void Swipe(float toX)
		{
			Vector3 from = Middle;
			Input.SetPointer(true, from);
			Frames(1);
			const int steps = 10;
			for (int i = 1; i <= steps; i++)
			{
				Input.SetPointer(true, new Vector3(Mathf.Lerp(from.x, toX, i / (float)steps), from.y, 0f));
				Frames(1);
			}
			Input.SetPointer(false, new Vector3(toX, from.y, 0f));
			Frames(FramesPerSecond);
		}

		/// <summary>
		/// The target is split at its last dot: "Ship.Fire" gives type "Ship" and method "Fire",
		/// and a target with no dot throws. Components are matched by simple type name. Because the
		/// sort puts active objects first and keeps scene order among equals, an inactive match is
		/// used only when no active one exists.
		/// </summary>
		void Call(string target, string argument)
		{
			int dot = target.LastIndexOf('.');
			string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
			var components = EngineLoop.AllGameObjects()
				.SelectMany(o => o.GetComponents<MonoBehaviour>())
				.Where(c => c.GetType().Name == typeName)
				.OrderByDescending(c => c.gameObject.activeInHierarchy)
				.ToList();
			if (components.Count == 0) throw new ArgumentException("no " + typeName + " in the scene");
			var component = components[0];
			// Looks for a public method with no parameters when there is no argument, or one
			// parameter when there is. Failing that, it falls back to a method with a single
			// optional parameter, and First throws if there is none.
			var method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (argument == null ? 0 : 1))
				?? component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.First(m => m.Name == methodName && m.GetParameters().Length == 1 && m.GetParameters()[0].IsOptional);
			var parameters = method.GetParameters();
			// A missing argument takes the optional parameter's default. A given one is converted
			// to the parameter type in the invariant culture, so "2.5" becomes a float 2.5.
			object[] values = parameters.Length == 0 ? new object[0]
				: new object[] { argument == null ? parameters[0].DefaultValue : Convert.ChangeType(argument, parameters[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) };
			method.Invoke(component, values);
		}

		static void Press(string name)
		{
			var button = EngineLoop.AllGameObjects()
				.Where(o => o.name == name && o.activeInHierarchy)
				.Select(o => (Selectable)o.GetComponent<Button>() ?? o.GetComponent<Toggle>())
				.LastOrDefault(b => b != null && b.enabled && b.interactable); // the one made last is drawn on top
			if (button == null) throw new ArgumentException("no active button " + name);
			// Setting isOn on a Toggle sends its value-changed event. A Button's onClick listeners
			// are invoked directly, so no pointer is needed.
			if (button is Toggle toggle) toggle.isOn = !toggle.isOn;
			else ((Button)button).onClick.Invoke();
		}

		// The texts that a player sees: active, enabled, on the screen and under no invisible CanvasGroup.
		public string ScreenText()
		{
			var writer = new StringWriter();
			writer.WriteLine("== screen ==");
			foreach (var o in EngineLoop.AllGameObjects())
			{
				var text = o.GetComponent<Text>();
				if (text == null || !text.enabled || !o.activeInHierarchy || string.IsNullOrEmpty(text.text) || Hidden(o.transform)) continue;
				// Each text is printed on one line under its hierarchy path, with line breaks
				// shown as " / ": "Canvas/Menu/Title: A / B".
				writer.WriteLine(Path(o.transform) + ": " + text.text.Replace("\n", " / "));
			}
			return writer.ToString();
		}

		void PrintScreen()
		{
			output.Write(ScreenText());
		}

		/// <summary>
		/// Walks from the object up to the root; any ancestor with a CanvasGroup at alpha 0 or
		/// below, or anchored outside its parent, hides the text.
		/// </summary>
		static bool Hidden(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				var group = t.GetComponent<CanvasGroup>();
				if (group != null && group.alpha <= 0f) return true;
				var rect = (RectTransform)t; // anchored wholly outside its parent, touching its edge at most: moved off the screen
				if (Outside(rect.anchorMin.x, rect.anchorMax.x) || Outside(rect.anchorMin.y, rect.anchorMax.y)) return true;
			}
			return false;
		}

		static bool Outside(float min, float max)
		{
			// Anchors (1, 2) are outside to the right and (-1, 0) outside to the left. Anchors (0,
			// 1) stretch over the parent, and (1, 1) only touch the right edge, so neither counts
			// as outside.
			return min >= 1f && max > 1f || max <= 0f && min < 0f;
		}

		static string Path(Transform t)
		{
			return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
		}
	}
}
