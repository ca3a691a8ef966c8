using UnityEngine;

/// <summary>
/// Simple constants holder for the entire project (being instantiated in the SimulationDriver).
/// </summary>
public class Config {

	public const float UPRatio = 1000;
	static public float submeshScale = 0.01f;


	/// <summary>
	/// Setup parameters in a bunch of project's shaders, included the uniform scaling of the universe
	/// </summary>
	public static void SetupShaders() {

		Shader.SetGlobalFloat("_Scale",				 UPRatio);

		Shader.SetGlobalFloat("_DustMultiplier",	 Constants.DUST_MULTIPLIER);
		Shader.SetGlobalFloat("_ArmDustMultiplier",	 Constants.ARM_DUST_MULTIPLIER);
		Shader.SetGlobalFloat("_DustMinRadius",		 Constants.DUST_MIN_RADIUS);
		Shader.SetGlobalFloat("_DustMaxRadius",		 Constants.DUST_MAX_RADIUS);
	}

	/// <summary>
	/// Uniform scale on a single Vector3, to apply all over the scene
	/// </summary>
	public static Vector3 Scale(Vector3 inV) {
		return inV * UPRatio;
	}

	/// <summary>
	/// Uniform scale on a single float, to apply all over the scene
	/// </summary>
	public static float Scale(float value) {
		return value * UPRatio;
	}

	/// <summary>
	/// Uniform scale on a single Vector3, to negate the UP ratio
	/// </summary>
	public static Vector3 Restore(Vector3 scaledV) {
		return scaledV / UPRatio;
	}

	/// <summary>
	/// Uniform scale on a single float, to negate the UP ratio
	/// </summary>
	public static float Restore(float value) {
		return value / UPRatio;
	}
}
