// Stand-in for the Unity engine (UnityEngine, the 4.x API): objects, components and the hierarchy,
// with only the members that the game's scripts and the host call. Written for this project.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int _ids;
		readonly int _id = ++_ids;
		string _name = string.Empty;
		internal bool _destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		internal virtual bool Gone { get { return _destroyed; } }

		public int GetInstanceID () { return _id; }

		public override bool Equals (object other) { return ReferenceEquals (this, other); }

		public override int GetHashCode () { return _id; }

		// As in Unity, a destroyed object compares equal to null and is false as a bool.
		public static bool operator == (Object a, Object b)
		{
			bool aNull = a is null || a.Gone, bNull = b is null || b.Gone;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }

		public static implicit operator bool (Object o) { return !(o is null) && !o.Gone; }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone (original, position);
		}

		public static void Destroy (Object obj, float t = 0)
		{
			if (!(obj is null))
				Engine.destroys.Add ((obj, Engine.time + t));
		}

		public static void DontDestroyOnLoad (Object target)
		{
			((target as Component)?.gameObject ?? (GameObject)target).Root.kept = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool active = true, kept, prefab;
		public string tag = "Untagged";
		public int layer;

		public GameObject (string name = "New Game Object")
		{
			this.name = name;
			Engine.objects.Add (this);
			Add (typeof (Transform));
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy { get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

		internal GameObject Root { get { return transform.parent is null ? this : transform.parent.gameObject.Root; } }

		internal bool InScene { get { return !_destroyed && !Root.prefab; } }

		public void SetActive (bool value) { active = value; }

		public T GetComponent<T> () where T : class { return components.OfType<T> ().FirstOrDefault (); }

		public T GetComponentInChildren<T> () where T : class
		{
			return GetComponent<T> () ?? transform.children.Select (c => c.gameObject.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);
		}

		public T AddComponent<T> () where T : Component
		{
			T added = (T)Add (typeof (T));
			Engine.Send (added, "Awake");
			return added;
		}

		internal Component Add (Type type)
		{
			var component = (Component)Activator.CreateInstance (type, true);
			component.owner = this;
			components.Add (component);
			return component;
		}

		public void SendMessage (string methodName, object value = null)
		{
			foreach (var behaviour in components.OfType<MonoBehaviour> ().ToList ())
				Engine.Send (behaviour, methodName, value);
		}

		public static GameObject FindWithTag (string tag)
		{
			return Engine.objects.FirstOrDefault (o => o.tag == tag && o.InScene && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transform; } }

		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public override string name { get { return owner.name; } set { owner.name = value; } }

		internal override bool Gone { get { return _destroyed || owner.Gone; } }

		public T GetComponent<T> () where T : class { return owner.GetComponent<T> (); }

		public T GetComponentInChildren<T> () where T : class { return owner.GetComponentInChildren<T> (); }

		public Renderer renderer { get { return GetComponent<Renderer> (); } }

		public AudioSource audio { get { return GetComponent<AudioSource> (); } }

		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem> (); } }
	}

	/// <summary>World position is the parent's plus the local offset; parents' scale and rotation are not applied.</summary>
	public sealed class Transform : Component
	{
		internal Vector3 local;
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return _parent is null ? local : _parent.position + local; }
			set { local = _parent is null ? value : value - _parent.position; }
		}

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 world = position;
				_parent?.children.Remove (this);
				_parent = value;
				value?.children.Add (this);
				position = world;
			}
		}

		public void Translate (Vector3 translation) { position += translation; }

		public Transform Find (string name) { return children.FirstOrDefault (c => c.name == name); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureOffset, mainTextureScale = new Vector2 (1, 1);

		public void SetTextureOffset (string propertyName, Vector2 offset) { mainTextureOffset = offset; }

		public void SetTextureScale (string propertyName, Vector2 scale) { mainTextureScale = scale; }
	}

	/// <summary>A blank placeholder: a name and a size, no pixels.</summary>
	public class Texture : Object
	{
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) { this.height = height; }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class AudioClip : Object
	{
	}

	/// <summary>Placeholder clips have no length: a clip that does not loop has ended as soon as it starts.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		bool _playing;

		public bool isPlaying { get { return _playing && loop; } }

		public void Play () { _playing = true; }

		public void Stop () { _playing = false; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play () { isPlaying = true; }

		public void Stop () { isPlaying = false; }
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Rect rect = new Rect (0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				return Engine.objects.Where (o => o.tag == "MainCamera" && o.InScene && o.activeInHierarchy)
					.Select (o => o.GetComponent<Camera> ()).FirstOrDefault (c => c != null && c.enabled);
			}
		}

		/// <summary>An orthographic camera looking along +z; its rect is the part of the screen it owns.</summary>
		public Ray ScreenPointToRay (Vector3 position)
		{
			float width = rect.width * Screen.width, height = rect.height * Screen.height;
			float x = (position.x - rect.x * Screen.width) / width * 2 - 1;
			float y = (position.y - rect.y * Screen.height) / height * 2 - 1;
			Vector3 origin = transform.position + new Vector3 (x * orthographicSize * width / height, y * orthographicSize, 0);
			return new Ray (origin, new Vector3 (0, 0, 1));
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
