/*
 * Builds a bar cluster from fixed constants and registers a UI field that rebuilds the bar at a
 * new scale length.
 */
using UnityEngine;

public class LongBar : Bar {
	#region SimulationCluster inherited functions 
	public LongBar () : base (Constants.LONGBAR_AXIAL_RATIO, Constants.LONGBAR_SCALE_LENGTH, Constants.LONGBAR_MASS, "Bar") {
		ConfigField.ValueGet scaleLengthGet = delegate {
			return Config.Restore(length);
		};
		ConfigField.ApplyChanges onScaleLength_SetNewValue = delegate(object newValue) {
			float value = (float)newValue;
			Debug.Log(value);
			// Zero or negative input is ignored, and the field just shows the current length
			// again.
			if (value <= 0) return scaleLengthGet();
			// The old geometry is torn down before the length changes, so construct rebuilds the
			// bar from the new scaled value.
			destruct();
			length = Config.Scale(value);
			construct();
			return scaleLengthGet();
		};
		ConfigField lengthField = new DataConfigField (string.Format ("{0} scale length (kpc)", name), onScaleLength_SetNewValue, null, scaleLengthGet);
		ConfigUI.addConfigField (string.Format ("{0}ScaleLength", GetType().Name), lengthField);	
		ConfigUI.addSeparator();
		populate ();
		construct ();
	}
	#endregion 
}
