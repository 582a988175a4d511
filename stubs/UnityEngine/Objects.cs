// Stand-in for the Unity engine's object model (UnityEngine, Unity 4 API): Object, Component,
// Behaviour, MonoBehaviour, GameObject, Transform and the coroutine instructions. No renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Unlike Unity, this Object does not overload == and !=, so a destroyed object does not
	/// compare equal to null here; only a true null reference does.
	/// </summary>
	public class Object {
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static void Destroy(Object obj) {
			if (obj != null) Engine.Destroy(obj);
		}

		/// <summary>
		/// Unity copies every object, with its children and field values. This stub takes only a
		/// GameObject: any other argument fails the cast. It gives the clone new, default
		/// components of the template's types, apart from the Transform, and it copies no children
		/// or field values.
		/// </summary>
		public static Object Instantiate(Object original) {
			GameObject template = (GameObject)original;
			GameObject clone = new GameObject(template.name + "(Clone)");
			foreach (Component c in template.components) {
				if (!(c is Transform)) clone.AddComponent(c.GetType());
			}
			return clone;
		}

		public static Object FindObjectOfType(Type type) {
			foreach (GameObject go in Engine.objects) {
				foreach (Component c in go.components) {
					if (type.IsInstanceOfType(c)) return c;
				}
			}
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			return Engine.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName) {
			MethodInfo m = Engine.FindMessage(GetType(), methodName, 0);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		readonly Transform t;
		bool isActive = true;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) : this(name, true) {
		}

		internal GameObject(string name, bool inScene) {
			this.name = name;
			t = new Transform();
			t.gameObject = this;
			components.Add(t);
			if (inScene) Engine.objects.Add(this);
		}

		public Transform transform { get { return t; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public bool activeSelf { get { return isActive; } }
		public bool active { get { return isActive; } set { SetActive(value); } }

		public void SetActive(bool value) {
			isActive = value;
			if (value && !destroyed) Engine.Awake(this);
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (isActive && Engine.objects.Contains(this)) Engine.Awake(this);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) {
				if (c is T) return (T)c;
			}
			return null;
		}

		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.objects) {
				if (go.isActive && go.name == name) return go;
			}
			return null;
		}

		public void SendMessage(string methodName, object value) {
			foreach (Component c in new List<Component>(components)) {
				if (c is MonoBehaviour) Engine.Send((MonoBehaviour)c, methodName, value);
			}
		}
	}

	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition = new Vector3(0, 0, 0);
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Vector3 position {
			// Unity applies the parent's rotation and scale to the local position. Here the
			// parent's world position is only added, so a parent's localScale has no effect on its
			// children's positions.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public IEnumerator GetEnumerator() {
			return new List<Transform>(children).GetEnumerator();
		}
	}

	public class Renderer : Component {
		Material shared;

		public Material material {
			get { return shared ?? (shared = new Material()); }
			set { shared = value; }
		}
	}

	public class Material : Object {
		public Texture mainTexture { get; set; }
	}

	/// <summary>A particle effect: nothing is drawn; it plays from Play() for its start delay and
	/// duration, or for good when it loops.</summary>
	public sealed class ParticleSystem : Component {
		float startedAt = -1;
		public float startDelay;
		public float duration = 1f;
		public bool loop;

		public bool isPlaying {
			get { return startedAt >= 0 && (loop || Engine.time < startedAt + startDelay + duration); }
		}

		public void Play() {
			startedAt = Engine.time;
		}
	}

	public class YieldInstruction {
	}

	public sealed class Coroutine : YieldInstruction {
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
