// A stand-in for the Unity engine: objects, game objects and their components, with a real hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Numerics = System.Numerics;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;

		public string name { get; set; }

		/// <summary>
		/// Destroys the object at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) {
			if (obj) PlayerLoop.destroying.Add(obj);
		}

		internal virtual void destroyNow() { destroyed = true; }

		/// <summary>
		/// The active game objects, or the components of that type on them.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object {
			var active = GameObject.all.Where(gameObject => gameObject.activeInHierarchy).ToList();
			return active.OfType<T>().Concat(active.SelectMany(gameObject => gameObject.components.OfType<T>())).ToArray();
		}

		public static implicit operator bool(Object exists) { return !ReferenceEquals(exists, null) && !exists.destroyed; }
		public static bool operator ==(Object x, Object y) {
			if (ReferenceEquals(x, null) || ReferenceEquals(y, null)) return !x && !y;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public enum PrimitiveType { Cylinder = 2 }

	public sealed class GameObject : Object {
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			all.Add(this);
		}

		public Transform transform { get; }
		public int layer { get; set; }
		public bool activeSelf { get { return active; } }
		internal bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SetActive(bool value) { active = value; }

		public T AddComponent<T>() where T : Component {
			var component = (T)Activator.CreateInstance(typeof(T), true);
			component.gameObject = this;
			components.Add(component);
			var behaviour = component as MonoBehaviour;
			if (behaviour != null && activeInHierarchy) PlayerLoop.send(behaviour, "Awake");
			return component;
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// The active object of that name.
		/// </summary>
		public static GameObject Find(string name) {
			// Matches the whole name only, whereas Unity's GameObject.Find also accepts a path
			// separated by slashes.
			return all.FirstOrDefault(gameObject => gameObject.name == name && gameObject.activeInHierarchy);
		}

		public static GameObject CreatePrimitive(PrimitiveType type) {
			var primitive = new GameObject(type.ToString());
			// The mesh is only the side of a cylinder and the collider is a MeshCollider, whereas
			// Unity's cylinder primitive has end caps and a CapsuleCollider.
			primitive.AddComponent<MeshFilter>().sharedMesh = Mesh.cylinder();
			primitive.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
			primitive.AddComponent<MeshCollider>();
			return primitive;
		}

		internal override void destroyNow() {
			base.destroyNow();
			all.Remove(this);
			foreach (Transform child in transform) child.gameObject.destroyNow();
			foreach (var component in components.ToArray()) component.destroyNow();
			transform.parent = null;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Camera camera { get { return gameObject.camera; } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
		public GUIText guiText { get { return gameObject.GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return gameObject.GetComponent<GUITexture>(); } }

		internal override void destroyNow() {
			base.destroyNow();
			gameObject.components.Remove(this);
		}
	}

	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		/// <summary>
		/// The parent; a new parent keeps the world position, rotation and scale.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				if (ReferenceEquals(value, parentTransform)) return;
				var world = localToWorldMatrix.value;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value == null) {
					setLocal(world);
					return;
				}
				value.children.Add(this);
				Numerics.Matrix4x4 parentInverse;
				if (Numerics.Matrix4x4.Invert(value.localToWorldMatrix.value, out parentInverse)) setLocal(world * parentInverse);
			}
		}

		void setLocal(Numerics.Matrix4x4 local) {
			Numerics.Vector3 scale, translation;
			Numerics.Quaternion rotation;
			if (!Numerics.Matrix4x4.Decompose(local, out scale, out rotation, out translation)) return;
			localScale = new Vector3(scale);
			localRotation = new Quaternion(rotation);
			localPosition = new Vector3(translation);
		}

		public Matrix4x4 localToWorldMatrix {
			get {
				var local = Numerics.Matrix4x4.CreateScale(localScale.numerics) * Numerics.Matrix4x4.CreateFromQuaternion(localRotation.value) * Numerics.Matrix4x4.CreateTranslation(localPosition.numerics);
				return new Matrix4x4(parent == null ? local : local * parent.localToWorldMatrix.value);
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.localToWorldMatrix.MultiplyPoint3x4(localPosition); }
			set {
				Numerics.Matrix4x4 parentInverse;
				if (parent == null) localPosition = value;
				else if (Numerics.Matrix4x4.Invert(parent.localToWorldMatrix.value, out parentInverse)) localPosition = new Vector3(Numerics.Vector3.Transform(value.numerics, parentInverse));
			}
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }

		public void LookAt(Vector3 worldPosition) {
			if (worldPosition != position) rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			var turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public sealed class Camera : Component {
		public float fieldOfView { get; set; } = 60;
		public float farClipPlane { get; set; } = 1000;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

		public Vector3 ScreenToViewportPoint(Vector3 position) {
			return new Vector3((position.x - rect.x * Screen.width) / (rect.width * Screen.width), (position.y - rect.y * Screen.height) / (rect.height * Screen.height), position.z);
		}
	}

	public enum ForceMode { Force = 0, Acceleration = 5 }

	/// <summary>
	/// A body of mass 1: its forces and drag move it, one step a frame.
	/// </summary>
	public sealed class Rigidbody : Component {
		Vector3 acceleration;
		Vector3 velocity;

		public float drag { get; set; }
		/// <summary>
		/// useGravity is stored but never read here, whereas Unity pulls a body that has it set
		/// down by gravity.
		/// </summary>
		public bool useGravity { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		/// <summary>
		/// The mode is ignored; with a mass of 1, Unity's Force and Acceleration modes give the
		/// same result.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) { acceleration += force; }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.rotation * force, mode); }

		internal void step(float deltaTime) {
			velocity = (velocity + acceleration * deltaTime) * Mathf.Max(0, 1 - drag * deltaTime);
			position += velocity * deltaTime;
			acceleration = Vector3.zero;
		}
	}

	public class Renderer : Component {
		public Material sharedMaterial { get; set; }
		public Material material {
			// Returns the shared material itself and creates a Diffuse one only when there is
			// none, whereas Unity's material getter hands out a copy of the shared material.
			get { return sharedMaterial ? sharedMaterial : sharedMaterial = new Material(Shader.Find("Diffuse")); }
			set { sharedMaterial = value; }
		}
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class MeshCollider : Component { }

	public sealed class MeshFilter : Component {
		public Mesh sharedMesh { get; set; }
		public Mesh mesh {
			// Returns the shared mesh itself, whereas Unity's mesh getter hands out a copy of the
			// shared mesh.
			get { return sharedMesh ? sharedMesh : sharedMesh = new Mesh(); }
			set { sharedMesh = value; }
		}
	}

	public sealed class GUIText : Component {
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	public sealed class GUITexture : Component {
		public Color color { get; set; } = Color.white;
		public Rect pixelInset { get; set; }
	}
}
