/*
 * A yellow thin-disk component that registers editable scale height and scale length fields, then
 * builds itself. Edits write the shared Constants.THINDISK_SCALE_SIZE, which h also returns.
 */
using UnityEngine;

public class ThinDisk : Disk {
	public ThinDisk(): base(Constants.THINDISK_MASS, "Thin Disk") {
		primitiveColor = Color.yellow;
		ConfigField.ValueGet scaleHeightGet = () => Config.Restore(Constants.THINDISK_SCALE_SIZE.Z);
		ConfigField scaleHeightField = new DataConfigField(name + " scale height (kpc)", (newValue) => {
			float newScaleHeight = (float)newValue;
			// A non-positive size leaves Constants as they are and returns the value already
			// stored.
			if (newScaleHeight <= 0) return scaleHeightGet();
			// The disk is torn down before the shared size changes, so that construct then runs
			// with the new value.
			destruct();
			Constants.THINDISK_SCALE_SIZE.Z = Config.Scale(newScaleHeight);
			construct();
			return scaleHeightGet();
		}, null, scaleHeightGet);
		ConfigUI.addConfigField(GetType().Name + "ScaleHeight", scaleHeightField);
		
		ConfigField.ValueGet scaleLengthGet = () => Config.Restore(Constants.THINDISK_SCALE_SIZE.R);
		ConfigField scaleLengthField = new DataConfigField(name + " scale length (kpc)", (newValue) => {
			float newScaleLength = (float)newValue;
			if (newScaleLength <= 0) return scaleLengthGet();
			destruct();
			Constants.THINDISK_SCALE_SIZE.R = Config.Scale(newScaleLength);
			construct();
			return scaleLengthGet();
		}, null, scaleLengthGet);
		ConfigUI.addConfigField(GetType().Name + "ScaleLength", scaleLengthField);
		
		ConfigUI.addSeparator();
		
		construct();
	}
	
	protected override Coords.Cylindrical h {
		get { return Constants.THINDISK_SCALE_SIZE; }
	}
}
