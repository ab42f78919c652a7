// Stand-in for the Unity engine (UnityEngine): one game instance (a window) with its scene, input,
// drawn GUI and network peer, and the fixed frame that runs it. The host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class GameInstance
	{
		public static GameInstance Current;
		public static List<GameInstance> All = new List<GameInstance>();
		public static TextWriter Output = Console.Out;
		public static string[] Levels;
		public static Action<string> BuildScene;

		public string name;
		public string loadedLevel;
		public List<GameObject> objects = new List<GameObject>();
		public HashSet<string> down = new HashSet<string>(), held = new HashSet<string>();
		public Dictionary<string, float> axes = new Dictionary<string, float>();
		public string click, typed;
		public List<string> drawn = new List<string>();
		public List<(Vector3 start, Vector3 end, Color color)> lines = new List<(Vector3, Vector3, Color)>();
		internal List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
		internal List<Coroutine> coroutines = new List<Coroutine>();
		internal string pendingLevel;
		internal bool building;
		internal Peer net = new Peer();

		public GameInstance(string name)
		{
			this.name = name;
			All.Add(this);
		}

		public static void Reset(TextWriter output)
		{
			All.Clear();
			Current = null;
			Output = output;
			Time.frameCount = 0;
		}

		// One fixed frame of every instance.
		public static void RunFrame()
		{
			Time.frameCount++;
			foreach (GameInstance i in All.ToList()) i.Step();
		}

		public IEnumerable<GameObject> Active() => objects.Where(g => !g.Dead && g.activeInHierarchy).ToList();

		void Step()
		{
			Current = this;
			Network.Deliver(this);
			// FixedUpdate runs exactly once per frame here, while Unity runs it as many times as
			// fixed steps fit in the frame, which can be none or several.
			Each("FixedUpdate");
			foreach (GameObject g in Active())
				(g.GetComponent(typeof(Rigidbody)) as Rigidbody)?.Step();
			Each("Update");
			foreach (Coroutine c in coroutines.ToList())
				if (c.owner.Dead) coroutines.Remove(c);
				else if (c.frame < Time.frameCount && Time.time >= c.resumeAt - 1e-4f) Resume(c);
			drawn.Clear();
			GUI.color = Color.white;
			Each("OnGUI");
			lines.Clear();
			Each("OnRenderObject");
			down.Clear();
			click = typed = null;
			// In this stub destruction happens after OnGUI and OnRenderObject, while Unity
			// finishes it after the Update loop and before rendering.
			foreach (var d in destroyQueue.Where(d => d.time <= Time.time + 1e-4f).ToList())
			{
				destroyQueue.Remove(d);
				DestroyNow(d.obj);
			}
			if (pendingLevel != null) Load();
		}

		List<MonoBehaviour> Behaviours() => Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

		void Each(string method)
		{
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
			{
				b.started = true;
				Send(b, "Start", new object[0]);
			}
			foreach (MonoBehaviour b in Behaviours())
				if (!b.Dead && b.enabled) Send(b, method, new object[0]);
		}

		// Calls a method by name, as Unity's messages do; a coroutine is started. False when there is none.
		internal static bool Send(MonoBehaviour b, string method, object[] args)
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return false;
			Invoke(b, m, args.Take(m.GetParameters().Length).ToArray());
			return true;
		}

		internal static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				if (m.Invoke(b, args) is IEnumerator routine) b.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
			}
		}

		internal static void Awake(Component c)
		{
			if (c is MonoBehaviour b && c.gameObject.activeInHierarchy) Send(b, "Awake", new object[0]);
		}

		internal Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		void Resume(Coroutine c)
		{
			GameInstance previous = Current;
			Current = this;
			bool more = false;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.Log(e);
			}
			c.frame = Time.frameCount;
			// Only WaitForSeconds delays a coroutine beyond one frame here; Unity also waits for a
			// yielded WWW to finish or a yielded coroutine to end.
			c.resumeAt = Time.time + ((c.routine.Current as WaitForSeconds)?.seconds ?? 0);
			if (!more) coroutines.Remove(c);
			Current = previous;
		}

		void DestroyNow(Object obj)
		{
			obj.destroyed = true;
			if (obj is Component c)
				c.gameObject.components.Remove(c);
			else if (obj is GameObject g)
			{
				objects.Remove(g);
				foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
				g.transform.parent = null;
			}
		}

		// Loads a level now: every object not kept is destroyed, then the host builds the scene.
		public void Load(string level = null)
		{
			Current = this;
			level = level ?? pendingLevel;
			pendingLevel = null;
			foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
			int count = objects.Count;
			loadedLevel = level;
			building = true;
			BuildScene(level);
			building = false;
			foreach (Component c in objects.Skip(count).SelectMany(g => g.components).ToList()) Awake(c);
		}
	}
}
