/*
 * Holds the galaxy model's project-wide parameters as static fields. Lengths and positions pass
 * through Config.Scale, so they are stored already multiplied by Config.UPRatio (1000).
 * Config.SetupShaders reads the dust values from here.
 */
using UnityEngine;


/// <summary>
/// Project wide constants placed in a structure
/// </summary>
public struct Constants {

	public static float SUN_STELLAR_DENSITY = 0.14f; // Star/Pc^3

	// Sun position
	public static Coords.Cylindrical SUN_POSITION = new Coords.Cylindrical(Config.Scale(8.2f), Config.Scale(0.215f));
	/// <summary>
	/// Stored already scaled: 4.5 becomes 4500 through Config.Scale.
	/// </summary>
	public static float LONGBAR_SCALE_LENGTH = Config.Scale(4.5f);
	public static Vector3 LONGBAR_AXIAL_RATIO = new Vector3(1f, 0.4f, 0.4f);
	public static float LONGBAR_MASS = 1.2e10f;
	/// <summary>
	/// Not scaled. DUST_SCALE copies its x and z, so this field must stay declared above
	/// DUST_SCALE, because static initializers run in textual order.
	/// </summary>
	public static Vector3 DISK_SCALE = new Vector3(40, 1.5f, 40); // Astronomical diameter            // Radius = 20 pc

	// The 3 sequenced disk structure
	public static float THICKDISK_MASS = 1e11f;
	/// <summary>
	/// Both parts are scaled, so R is 3800 and Z is 900.
	/// </summary>
	public static Coords.Cylindrical THICKDISK_SCALE_SIZE = new Coords.Cylindrical(Config.Scale(3.8f), Config.Scale(0.9f)); // Pc

	public static float THINDISK_MASS = 5e10f;
	public static Coords.Cylindrical THINDISK_SCALE_SIZE = new Coords.Cylindrical(Config.Scale(2.5f), Config.Scale(0.3f)); // Pc

	// Spiral arms properties:
	public static float ARM_RADIUS = Config.Scale(0.22500001f);
	public static float ARM_MIN_CENTER_DISTANCE = Config.Scale(2.1f);
	public static float ARM_MAX_CENTER_DISTANCE = Config.Scale(10f);
	public static float ARM_DUST_MULTIPLIER = 0.02f;

	// Dust in the disc
	public static Vector3 DUST_SCALE = new Vector3(DISK_SCALE.x, 0.65f, DISK_SCALE.z);
	public static float DUST_MIN_RADIUS = Config.Scale(1.5f);
	public static float DUST_MAX_RADIUS = Config.Scale(10f);
	/// <summary>
	/// Config.SetupShaders sends this value to shaders as _DustMultiplier.
	/// </summary>
	public static float DUST_MULTIPLIER = 0.00025f;

	// Rendering
	public static readonly uint MAX_VERTICES_PER_MESH = 65000;
}

namespace Coords {
	public struct Cylindrical { public float R, Z;
		public Cylindrical(float R, float Z) { this.R = R; this.Z = Z; }
	}
}
