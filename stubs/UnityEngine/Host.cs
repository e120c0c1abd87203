// Stand-in for the Unity engine's player loop: loads the scenes that the example registers, runs the
// frames with their coroutines, takes one frame's input and prints what the game plays.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>The scenes in build order, each with what builds its objects.</summary>
		public static (string name, System.Action build)[] Scenes = { };
		public static System.IO.TextWriter Output = System.Console.Out;
		public static bool HasQuit { get; set; }
		public static IReadOnlyList<GameObject> Objects => objects;

		internal static readonly List<GameObject> objects = new();
		internal static int? pending;
		static readonly List<(IEnumerator routine, double resumeAt)> coroutines = new();
		static double clock;

		public static void Print(string line) => Output.WriteLine(line);

		/// <summary>Replaces the scene: its objects and coroutines go, statics stay; the new ones start.</summary>
		public static void Load(int index)
		{
			objects.Clear();
			coroutines.Clear();
			pending = null;
			Application.loadedLevel = index;
			Print("scene: " + Scenes[index].name);
			Scenes[index].build();
			StartBehaviours();
		}

		public static void Touch(Vector2 position) => Input.touches.Add(new Touch { phase = TouchPhase.Began, position = position });
		public static void MouseDown(int button) => Input.mouseButtons.Add(button);
		public static void KeyUp(KeyCode key) => Input.keysUp.Add(key);

		/// <summary>
		/// One frame of 1/60 s: Start where not yet done, the frame's button clicks, Update, coroutines
		/// whose wait is over, LateUpdate, then the level asked for.
		/// </summary>
		public static void Frame(System.Action clicks = null)
		{
			Time.deltaTime = Time.timeScale / 60f;
			clock += Time.deltaTime;
			List<MonoBehaviour> behaviours = StartBehaviours();
			clicks?.Invoke();
			behaviours.ForEach(b => Call(b, "Update"));
			foreach (var coroutine in coroutines.Where(c => clock >= c.resumeAt - 1e-6).ToList())
			{
				coroutines.Remove(coroutine);
				Run(coroutine.routine);
			}
			behaviours.ForEach(b => Call(b, "LateUpdate"));
			Input.touches.Clear();
			Input.mouseButtons.Clear();
			Input.keysUp.Clear();
			if (pending is int index) Load(index);
		}

		/// <summary>Calls Start on each behaviour of an active object not yet started, and gives all those behaviours.</summary>
		static List<MonoBehaviour> StartBehaviours()
		{
			List<MonoBehaviour> behaviours = objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
			{
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			return behaviours;
		}

		/// <summary>Runs the routine up to its next yield, and waits out the scaled seconds it yields.</summary>
		internal static void Run(IEnumerator routine)
		{
			if (routine.MoveNext())
				coroutines.Add((routine, clock + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
		}

		static void Call(MonoBehaviour behaviour, string method) =>
			behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, System.Type.EmptyTypes)
				?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
	}
}
