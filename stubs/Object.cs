// Stand-in for the Unity engine (not the engine itself): objects, components and transforms, with only
// the members that the game's scripts call, written from those calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		// Set when a Destroy takes effect; from then on the object compares equal to null.
		internal bool dead;

		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool aGone = a is null || a.dead, bGone = b is null || b.dead;
			return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return obj != null;
		}

		/// <summary>
		/// Equals compares references only in this stub, so a destroyed object is not Equals to
		/// null, unlike Unity, where Equals follows the same null rule as ==.
		/// </summary>
		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj)
		{
			Scene.Destroy(obj);
		}

		/// <summary>
		/// Only a GameObject can be copied in this stub; Unity also accepts a component and returns
		/// the matching component of the clone.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			return Prefab.Copy(original as GameObject) as T;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;

		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }

		internal bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject(string name) : this(name, true)
		{
		}

		// A template (a loaded prefab, or a copy being built) is kept out of the scene.
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = (Transform)Add(typeof(Transform));
			if (inScene)
				Scene.Add(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)Add(typeof(T));
		}

		internal Component Add(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			if (inScene && activeInHierarchy)
				Scene.Awake(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
				if (!component.dead && component is T found)
					return found;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			return components.FindAll(component => !component.dead && component is T).ConvertAll(component => (T)(object)component).ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>(GetComponents<T>());
			foreach (Transform child in transform.children)
				found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			Scene.Wake(this);
		}

		public static GameObject Find(string name)
		{
			// Newest first, as the most recent of several same-named objects is the one wanted.
			for (int i = Scene.objects.Count - 1; i >= 0; i--)
				if (Scene.objects[i].name == name && Scene.objects[i].activeInHierarchy)
					return Scene.objects[i];
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Scene.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time)
		{
			Scene.Invoke(this, methodName, time);
		}

		public void CancelInvoke(string methodName)
		{
			Scene.CancelInvoke(this, methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	/// <summary>
	/// Plain: the world position is the parent's world position plus the local one, and rotation is
	/// the local rotation.
	/// </summary>
	public class Transform : Component
	{
		private Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (_parent != null)
					_parent.children.Remove(this);
				_parent = value;
				if (value != null)
					value.children.Add(this);
				Scene.Wake(gameObject);
			}
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Quaternion rotation
		{
			get { return localRotation; }
			set { localRotation = value; }
		}

		/// <summary>
		/// The angles are summed and kept as they are, so -90 stays -90, unlike Unity, whose
		/// eulerAngles come back in 0 to 360.
		/// </summary>
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Vector3 angles = localRotation.eulerAngles;
			localRotation = Quaternion.Euler(angles.x + xAngle, angles.y + yAngle, angles.z + zAngle);
		}

		/// <summary>
		/// Only direct children are matched here by exact name, unlike Unity, which also follows a
		/// path such as "a/b".
		/// </summary>
		public Transform Find(string name)
		{
			return children.Find(child => child.name == name);
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}
	}
}
