// Stand-in for the Unity engine: the player loop, Time, and the control surface that play/ and the tests drive.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Not Unity API: the control surface of the stand-in, for play/ and the tests.</summary>
	public static class EngineLoop
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static int nextCreationIndex;
		static bool sceneLoadPending;

		/// <summary>Set by play/: builds the scene again after SceneManager.LoadScene.</summary>
		public static Action SceneBuilder;

		internal static void Register(GameObject go)
		{
			if (go.registered) return;
			go.registered = true;
			objects.Add(go);
		}

		internal static void RegisterComponent(Component c)
		{
			c.creationIndex = nextCreationIndex++;
			components.Add(c);
		}

		internal static void QueueDestroy(Object o) { destroyQueue.Add(o); }

		internal static void RequestSceneLoad() { sceneLoadPending = true; }

		/// <summary>One frame: input edges, pending Start, Update, LateUpdate, the Destroy queue, a pending scene load, then Time advances.</summary>
		public static void RunFrame()
		{
			Input.BeginFrame();

			foreach (Component c in components.ToArray())
			{
				if (c.startCalled || !(c is Behaviour b) || !b.isActiveAndEnabled || !c.awakeCalled || !c.gameObject.registered) continue;
				c.startCalled = true;
				Lifecycle.Send(c, "Start");
			}
			foreach (Component c in components.ToArray())
				if (c.startCalled && c is Behaviour b && b.isActiveAndEnabled) Lifecycle.Send(c, "Update");
			foreach (Component c in components.ToArray())
				if (c.startCalled && c is Behaviour b && b.isActiveAndEnabled) Lifecycle.Send(c, "LateUpdate");

			ProcessDestroyQueue();

			if (sceneLoadPending)
			{
				sceneLoadPending = false;
				DestroyAll();
				SceneBuilder?.Invoke();
				ProcessDestroyQueue();
			}

			Compact();
		}

		static void ProcessDestroyQueue()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in batch)
				{
					if (o.destroyed) continue;
					if (o is GameObject go) Lifecycle.DestroyGameObjectNow(go);
					else if (o is Component c) Lifecycle.DestroyComponentNow(c);
					else o.destroyed = true;
				}
			}
		}

		static void Compact()
		{
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
		}

		/// <summary>Destroys every live object now (OnDisable, then OnDestroy).</summary>
		public static void DestroyAll()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null) Lifecycle.DestroyGameObjectNow(go);
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed) Lifecycle.DestroyGameObjectNow(go);
			destroyQueue.Clear();
			Compact();
		}

		/// <summary>The live objects, in creation order.</summary>
		public static IEnumerable<GameObject> AllGameObjects()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed) yield return go;
		}

		/// <summary>Calls OnApplicationPause(paused) on every live active behaviour that has it.</summary>
		public static void SendApplicationPause(bool paused)
		{
			foreach (Component c in components.ToArray())
				if (!c.destroyed && c is Behaviour b && b.isActiveAndEnabled && Lifecycle.Has(c, "OnApplicationPause"))
					Lifecycle.Send(c, "OnApplicationPause", paused);
		}

		/// <summary>Forgets everything: destroys all objects, clears the lists, Time back to 0, input cleared.</summary>
		public static void Reset()
		{
			DestroyAll();
			objects.Clear();
			components.Clear();
			destroyQueue.Clear();
			sceneLoadPending = false;
			nextCreationIndex = 0;
			Input.Clear();
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return 1f / 30f; } }
	}
}
