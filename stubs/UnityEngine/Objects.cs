// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }
		internal virtual bool Dead => destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.Dead, bNull = (object)b == null || b.Dead;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float t)
		{
			if (obj) GameInstance.Current.destroyQueue.Add((obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object obj) => ((obj as Component)?.gameObject ?? (GameObject)obj).keep = true;

		/// <summary>
		/// This stub only takes a GameObject and throws an invalid cast on anything else. Unity
		/// also clones a component by copying its whole GameObject.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			Transform t = ((GameObject)original).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = ((GameObject)original).Copy(null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.Wake();
			return copy;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			IEnumerable<Object> found = GameInstance.Current.Active();
			if (type != typeof(GameObject))
				found = found.SelectMany(g => ((GameObject)g).components).Where(c => type.IsInstanceOfType(c) && !c.Dead);
			List<Object> list = found.ToList();
			Array array = Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++) array.SetValue(list[i], i);
			return (Object[])array;
		}
	}

	public sealed class GameObject : Object
	{
		public List<Component> components = new List<Component>();
		internal GameInstance scene;
		internal bool keep;
		public bool activeSelf = true;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Attach(new Transform());
			scene = GameInstance.Current;
			scene?.objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public NetworkView networkView => (NetworkView)GetComponent(typeof(NetworkView));
		/// <summary>
		/// This stub only sets the flag and calls no OnEnable or OnDisable. Unity calls those on
		/// the object's behaviours.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent(Type type)
		{
			Component c = Attach((Component)Activator.CreateInstance(type));
			if (scene != null && !scene.building) GameInstance.Awake(c);
			return c;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);

		public static GameObject Find(string name) => (GameObject)GameInstance.Current.Active().FirstOrDefault(g => g.name == name);

		public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);

		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				received |= GameInstance.Send(b, method, value == null ? new object[0] : new[] { value });
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + method + " has no receiver!");
		}

		// A copy of this object, its components and its children, in the instance being run.
		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components.Where(c => !(c is Transform)))
				copy.Attach(c.Copy());
			foreach (Transform child in transform.children.ToList())
				child.gameObject.Copy(copy.transform);
			return copy;
		}

		internal void Wake()
		{
			foreach (Component c in components.ToList()) GameInstance.Awake(c);
			foreach (Transform child in transform.children.ToList()) child.gameObject.Wake();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal override bool Dead => destroyed || gameObject.Dead;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag => gameObject.tag;
		public Transform transform => gameObject.transform;
		public NetworkView networkView => gameObject.networkView;
		public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));
		public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));
		public GUIText guiText => (GUIText)GetComponent(typeof(GUIText));
		public GUITexture guiTexture => (GUITexture)GetComponent(typeof(GUITexture));
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(method, value, options);
		internal virtual Component Copy() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public Coroutine StartCoroutine(IEnumerator routine) => GameInstance.Current.Start(this, routine);
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 localPos, localSize = Vector3.one;
		Quaternion localRot = Quaternion.identity;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localSize; } set { localSize = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }
		Vector3 lossyScale => parentTransform == null ? localSize : Vector3.Scale(parentTransform.lossyScale, localSize);

		// Parenting keeps the world pose.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
		public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 l = Quaternion.Inverse(rotation) * (point - position), s = lossyScale;
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}

		public void LookAt(Vector3 target)
		{
			if ((target - position).sqrMagnitude > 0) rotation = Quaternion.LookRotation(target - position);
		}

		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
				if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
			return t;
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal int frame;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static int frameCount { get; internal set; }
		/// <summary>
		/// Every frame lasts a fixed 0.02 seconds, so time is frameCount × 0.02; for example, frame
		/// 50 gives 1.0. In Unity, deltaTime is the measured length of the last frame.
		/// </summary>
		public static float time => frameCount * fixedDeltaTime;
		public static float deltaTime => fixedDeltaTime;
		public static float fixedDeltaTime => 0.02f;
		/// <summary>
		/// This stub returns game time, which advances by frames. Unity returns wall-clock time
		/// since startup.
		/// </summary>
		public static float realtimeSinceStartup => time;
	}

	public static class Application
	{
		public static void LoadLevel(int index) => LoadLevel(GameInstance.Levels[index]);
		public static void LoadLevel(string name) => GameInstance.Current.pendingLevel = name;
	}

	public static class Debug
	{
		public static void Log(object message) => GameInstance.Output.WriteLine((GameInstance.Current?.name ?? "-") + ": " + message);
		/// <summary>
		/// These calls draw nothing in this stub. Unity draws the ray as a line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}
}
