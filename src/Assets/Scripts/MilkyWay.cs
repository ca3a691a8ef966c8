/*
 * A singleton galaxy that, on first access, assembles its clusters in order: the spiral arms, the
 * bar oriented from those arms, the thin and thick disks, then the dust. It also registers a
 * star-size setting whose change rebuilds all clusters.
 */
using UnityEngine;

public class MilkyWay : Galaxy {
	private static readonly MilkyWay instance = new MilkyWay(); // singleton
	public static MilkyWay Instance { get { return instance; } }
	
	private MilkyWay () {
		obj = new GameObject(GetType().Name);
		Spiral();
		Bar ();
		Disks ();
		Dust();
		ConfigField.ValueGet starScaleGet = delegate {
			return Config.submeshScale;
		};
		ConfigField.ApplyChanges onStarScale_SetNewValue = delegate(object newValue) {
			// Clamped to [0.005, 0.05]; entering 0.2 stores 0.05.
			Config.submeshScale = Mathf.Max(0.005f, Mathf.Min(0.05f, (float)newValue));
			reload();
			return starScaleGet();
		};
		ConfigField starScaleField = new DataConfigField("Star diameter (in kpc)", onStarScale_SetNewValue, null, starScaleGet);
		ConfigUI.addConfigField("StarScale", starScaleField);
		ConfigUI.addConfigField("Info", new InfoButtonConfigField());
	}
	
	private void reload () {
		// Each registered cluster is torn down and rebuilt, and ConfigUI then refreshes its
		// fields.
		foreach (SimulationCluster cluster in components.Values) {
			cluster.destruct ();
			cluster.construct ();
			cluster.parent = obj.transform;
		}
		ConfigUI.reloadFields ();
	}
	
	
	#region Parts of the Galaxy
	private bool Bar () {
		SimulationCluster spiralArms = null;
		foreach (SimulationCluster c in components.Values) {
			if (c is SpiralArms) {
				spiralArms = c;
				break;
			}
		}
		if (spiralArms == null) {
			// Falls back to creating the arms, so the bar has a source for its rotation.
			spiralArms = Spiral ();
		}
		var longBarRotation = ((SpiralArms)spiralArms).longBarRotation();
		var longBar = new LongBar ();
		longBar.rotation = Quaternion.Euler (0, longBarRotation, 0);
		addComponent (longBar);
		return true;
	}
	
	private void Disks () {
		addComponent (new ThinDisk ());
		addComponent (new ThickDisk ());
	}
	
	private SpiralArms Spiral () {
		SpiralArms spiral = new SpiralArms();
		addComponent(spiral);
		return spiral;
	}

	public void Dust () {
		addComponent(new Dust());
	}
	#endregion
}
