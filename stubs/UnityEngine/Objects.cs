// Stand-in for Unity's object model: Object, GameObject, Component, Transform and MonoBehaviour,
// with Instantiate, Destroy, coroutines and 2D transforms composed through the parents.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	public class Object {
		internal bool destroyed, dying;

		public virtual string name { get; set; }

		/// <summary>A destroyed object compares equal to null.</summary>
		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>Copies the whole hierarchy with its components; references inside it point to the copies.</summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, null, map);
			foreach (Object made in map.Values) {
				for (Type type = made.GetType(); made is MonoBehaviour && type != typeof(MonoBehaviour); type = type.BaseType) {
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (field.GetValue(made) is Object old && map.TryGetValue(old, out Object mapped)) {
							field.SetValue(made, mapped);
						}
					}
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.AwakeAll();
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map) {
			var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.angle = original.transform.angle;
			if (parent != null) {
				copy.transform.SetParentLocal(parent);
			}
			foreach (Component component in original.components) {
				if (!(component is Transform)) {
					// MemberwiseClone copies every field, private and unserialized ones too,
					// whereas Unity's Instantiate copies only serialized fields and leaves the
					// rest at their defaults.
					var made = (Component)component.MemberwiseClone();
					made.gameObject = copy;
					made.id = ++Component.sCount;
					if (made is MonoBehaviour script) {
						script.awoken = script.started = false;
					}
					copy.components.Add(made);
					map[component] = made;
				}
			}
			foreach (Transform child in original.transform.children) {
				Copy(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		/// <summary>Destroys at the end of the frame, getting no more messages, or after t scaled seconds.</summary>
		public static void Destroy(Object obj, float t = 0) {
			if (obj != null) {
				obj.dying |= t <= 0;
				Engine.sDestroys.Add((obj, Time.time + t));
			}
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.sObjects.Add(this);
		}

		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			active = value;
			if (value) {
				Engine.AwakeAll();
			}
		}

		public T GetComponent<T>() {
			foreach (Component component in components) {
				if (component is T found) {
					return found;
				}
			}
			return default;
		}

		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			Engine.AwakeAll();
			return component;
		}

		/// <summary>Finds an active object of the loaded scene by name.</summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.sObjects) {
				if (go.name == name && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object {
		internal static int sCount;
		internal int id = ++sCount;

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public override string name {
			get => gameObject.name;
			set => gameObject.name = value;
		}

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	/// <summary>Position, rotation about z and scale, local to the parent; world values composed through the parents.</summary>
	public class Transform : Component {
		Transform mParent;
		internal List<Transform> children = new List<Transform>();
		internal float angle;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public int childCount => children.Count;
		public Transform root => mParent == null ? this : mParent.root;
		public Transform GetChild(int index) => children[index];
		float worldAngle => angle + (mParent == null ? 0 : mParent.worldAngle);

		public Vector3 position {
			get => mParent == null ? localPosition : mParent.ToWorld(localPosition);
			set => localPosition = mParent == null ? value : mParent.ToLocal(value);
		}

		public Quaternion rotation {
			get => new Quaternion { z = worldAngle };
			set => angle = value.z - (mParent == null ? 0 : mParent.worldAngle);
		}

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent {
			get => mParent;
			// World scale is not kept here, only position and rotation, whereas Unity's parent
			// setter also changes localScale so that the world scale stays.
			set {
				Vector3 world = position;
				float turn = worldAngle;
				SetParentLocal(value);
				position = world;
				angle = turn - (mParent == null ? 0 : mParent.worldAngle);
			}
		}

		internal void SetParentLocal(Transform value) {
			mParent?.children.Remove(this);
			mParent = value;
			value?.children.Add(this);
		}

		/// <summary>Maps a point of this transform's space to world space.</summary>
		internal Vector3 ToWorld(Vector3 p) {
			float c = Mathf.Cos(angle * Mathf.Deg2Rad), s = Mathf.Sin(angle * Mathf.Deg2Rad);
			float x = p.x * localScale.x, y = p.y * localScale.y;
			var inParent = new Vector3(c * x - s * y + localPosition.x, s * x + c * y + localPosition.y, p.z + localPosition.z);
			return mParent == null ? inParent : mParent.ToWorld(inParent);
		}

		internal Vector3 ToLocal(Vector3 world) {
			Vector3 p = mParent == null ? world : mParent.ToLocal(world);
			float c = Mathf.Cos(angle * Mathf.Deg2Rad), s = Mathf.Sin(angle * Mathf.Deg2Rad);
			float dx = p.x - localPosition.x, dy = p.y - localPosition.y;
			return new Vector3((c * dx + s * dy) / localScale.x, (c * dy - s * dx) / localScale.y, p.z - localPosition.z);
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		/// <summary>Runs to the first yield at once; the engine resumes it after each frame's Update.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			var running = new Coroutine { owner = this, routine = routine };
			if (running.Step()) {
				Engine.sCoroutines.Add(running);
			}
			return running;
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double until;
		internal int frame;

		internal bool Step() {
			if (!routine.MoveNext()) {
				return false;
			}
			frame = Time.frameCount + 1;
			// Only WaitForSeconds sets a wait here, so a yielded Coroutine or IEnumerator gets no
			// wait of its own, whereas Unity waits for it to finish.
			until = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
			return true;
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
