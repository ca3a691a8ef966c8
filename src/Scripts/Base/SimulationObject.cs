using UnityEngine;

/// <summary>
/// This class serve as structure for every GameObject which belong to the simulation.
/// Eg. the Sun, Earth, star, Milky Way, etc.
/// </summary>
public abstract class SimulationObject {
	public float mass; // Mass of the object (kg)
	protected GameObject obj; // Primitive object
	
	private string _name; // Name for own purposes
	private Vector3 _position = new Vector3(); // Position for own purposes
	private Quaternion _rotation = Quaternion.identity; // Rotation for own purposes
	
	/// <summary>
	/// Whether the object is active
	/// </summary>
	public bool active {
		// With no GameObject the object reports inactive, and setting the flag does nothing.
		get { return obj == null ? false : obj.activeSelf; }
		set { if (obj != null) obj.SetActive(value); }
	}
	
	/// <summary>
	/// Object scale
	/// </summary>
	public virtual Vector3 scale {
		// With no GameObject the scale reads as one, and setting it does nothing.
		get { return obj ? obj.transform.localScale : Vector3.one; }
		set { if (!obj) return; obj.transform.localScale = value; }
	}
	/// <summary>
	/// Object position
	/// </summary>
	public Vector3 position { 
		get { return _position; }
		// The backing field keeps the value even when there is no GameObject. The getter returns
		// this cached value, not the transform's.
		set { _position = value; if (obj) obj.transform.position = _position; }
	}
	/// <summary>
	/// Object rotation
	/// </summary>
	public Quaternion rotation {
		get { return _rotation; }
		set { _rotation = value; if (obj) obj.transform.rotation = _rotation; }
	}
	/// <summary>
	/// Parent of the Object
	/// </summary>
	public Transform parent { set { if (obj) obj.transform.parent = value; } }
	/// <summary>
	/// Name for own purposes
	/// </summary>
	public string name {
		get { return _name; }
		set { _name = value; if (obj) obj.name = _name; }
	}
	
	protected SimulationObject() {
	}
}
