// A stand-in for Unity's player loop, and what a host (the example or a test) needs to drive it:
// scenes registered by name, one frame at a time, touches, the phone camera's picture, and a record
// of what was asked of the phone and the browser.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<int, Vector2> lastTouch = new Dictionary<int, Vector2>();
		static string pendingScene;
		static AsyncOperation pendingAsync;
		static Touch[] nextTouches = new Touch[0];

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static int frameCount;
		internal static double time;

		/// <summary>The picture the phone's camera sees; Camera.Render draws it.</summary>
		public static Texture2D cameraPicture;

		/// <summary>What the phone and the browser were asked to do, in order.</summary>
		public static readonly List<string> calls = new List<string>();

		public static string sceneName { get; private set; }

		/// <summary>The objects of the scene now loaded, in the order they were made.</summary>
		public static IReadOnlyList<GameObject> sceneObjects { get { return objects; } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static T Find<T>() where T : Component
		{
			return objects.SelectMany(o => o.components).OfType<T>().FirstOrDefault();
		}

		/// <summary>The touches of the next frame, by finger; deltaPosition comes from the finger's last position.</summary>
		public static void Touches(params Touch[] touches)
		{
			for (int i = 0; i < touches.Length; i++)
			{
				touches[i].deltaPosition = touches[i].phase == TouchPhase.Began || !lastTouch.ContainsKey(i)
					? new Vector2(0f, 0f)
					: new Vector2(touches[i].position.x - lastTouch[i].x, touches[i].position.y - lastTouch[i].y);
				lastTouch[i] = touches[i].position;
			}
			nextTouches = touches;
		}

		internal static void Record(string call)
		{
			calls.Add(call);
			Console.WriteLine(call);
		}

		internal static void LoadScene(string name) { pendingScene = name; }

		internal static AsyncOperation LoadSceneAsync(string name)
		{
			pendingAsync = new AsyncOperation { sceneName = name };
			return pendingAsync;
		}

		/// <summary>One frame: scene load, Start, Update, coroutines, animations and sounds, OnGUI, end of frame.</summary>
		public static void Frame()
		{
			frameCount++;
			time = frameCount * (double)Time.deltaTime;
			Input.touches = nextTouches;
			nextTouches = new Touch[0];

			if (pendingAsync != null)
			{
				if (pendingAsync.progress < 0.9f - 1e-4f)
				{
					pendingAsync.progress = (float)Math.Round(pendingAsync.progress + 0.1f, 1);
				}
				else
				{
					pendingScene = pendingAsync.sceneName;
					pendingAsync.progress = 1f;
					pendingAsync.isDone = true;
					pendingAsync = null;
				}
			}
			if (pendingScene != null)
			{
				SwitchScene(pendingScene);
			}

			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (!behaviour.started && Runs(behaviour))
				{
					behaviour.started = true;
					Send(behaviour, "Start");
				}
			}
			SendToRunning("Update");
			StepCoroutines(c => c.Due);
			foreach (Component component in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToArray())
			{
				(component as Animation)?.Advance(Time.deltaTime);
				(component as AudioSource)?.Advance(Time.deltaTime);
			}
			SendToRunning("OnGUI");
			StepCoroutines(c => c.endOfFrame);
		}

		static void SendToRunning(string message)
		{
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (behaviour.started && Runs(behaviour))
					Send(behaviour, message);
			}
		}

		/// <summary>Resumes each coroutine still running whose wait is over.</summary>
		static void StepCoroutines(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutines.Contains(coroutine) && ready(coroutine))
					coroutine.Step();
			}
		}

		static bool Runs(MonoBehaviour behaviour)
		{
			return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		static void SwitchScene(string name)
		{
			pendingScene = null;
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
				Send(behaviour, "OnDestroy");
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			sceneName = name;
			scenes[name]();
		}

		/// <summary>Calls a Unity message (a private method without parameters) if the behaviour has it.</summary>
		internal static void Send(MonoBehaviour behaviour, string message)
		{
			Type type = behaviour.GetType();
			if (!messages.TryGetValue((type, message), out MethodInfo method))
			{
				method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				messages[(type, message)] = method;
			}
			try
			{
				method?.Invoke(behaviour, null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
