/*
 * Base class for galaxy parts built from generated or CSV-loaded points. Its constructor registers
 * config UI fields: an on/off switch, plus optional CSV and color fields. Their callbacks drive
 * the subclass's destruct and construct. destruct removes the whole GameObject tree together with
 * its meshes and materials.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class SimulationCluster : SimulationObject {
	protected CSVParserField csvParserField;
	
	public SimulationCluster (bool supportsCSVLoading = true, bool supportsColorChange = true, string name = null) {
		this.name = name == null ? GetType().Name : name;
	
		ConfigField.ValueDidChange onSwitch = value => active = (bool)value;
		ConfigField.ValueGet onSwitchGetValue = () => active;
		ConfigField switchField = new DataConfigField (string.Format ("{0} on/off", this.name), null, onSwitch, onSwitchGetValue);
		// Field keys use the runtime type name, while the labels use name.
		ConfigUI.addConfigField (string.Format ("{0}OnOff", GetType().Name), switchField);	
		if (supportsCSVLoading) {
			csvParserField = new CSVParserField();
			ConfigField.ValueDidChange onCSVFile = delegate(object value) {
				// A change with no parser selected is ignored. Otherwise the cluster is rebuilt,
				// and a malformed CSV entry is reported as a UI message instead of propagating.
				if (csvParserField.parser == null) return;
				destruct();
				try {
					construct();
				} catch (CSVParser.InvalidEntryException e) {
					UIMessages.MessageTextGetter getMessage = delegate {
						return string.Format ("The selected CSV file has syntax error on {0}", e.Message);
					};
					UIMessages.pushMessage (getMessage);
				}
			};
			ConfigField.ValueGet onCSVFileGetValue = delegate {
				return csvParserField;
			};
			ConfigField csvField = new DataConfigField (string.Format ("{0} CSV", this.name), null, onCSVFile, onCSVFileGetValue);
			ConfigUI.addConfigField (string.Format ("{0}CSV", GetType().Name), csvField);
		}
		
		if (supportsColorChange) {
			ConfigField.ValueDidChange onColor = delegate(object value) {
				primitiveColor = (Color)value;
			};
			ConfigField.ValueGet onColorGetValue = delegate {
				return primitiveColor;
			};
			ConfigField colorField = new DataConfigField (string.Format ("{0} color", this.name), null, onColor, onColorGetValue);
			ConfigUI.addConfigField (string.Format ("{0}Color", GetType().Name), colorField);
		}
	}
	
	#region SimulationObject inherited methods 
	public abstract IEnumerator populate (uint maxPointsNo);
	public abstract IEnumerator populate ();
	public abstract IEnumerator populate (CSVParser parser);
	public abstract void construct ();
	#endregion 
	private Color _primitiveColor = Color.white;
	
	protected virtual void primitiveColorDidChange () {}	
	protected Color primitiveColor { 
		get { return _primitiveColor; }
		set {
			_primitiveColor = value;
			// Every assignment, even of the same color, notifies subclasses so that existing
			// meshes can be recolored.
			primitiveColorDidChange ();
		}
	}

	/// <summary>
	/// Usable only when supportsCSVLoading was true, since csvParserField is created only then.
	/// </summary>
	protected CSVParser parser {
		get { return csvParserField.parser; }
	}
	
	/// <summary>
	/// With no argument, it takes obj and clears the field. It then recurses into the children
	/// first and destroys each object's mesh and material before the object itself.
	/// </summary>
	public void destruct (GameObject parent = null) {
		if (parent == null) {
			parent = obj;
			obj = null;
		}
		foreach (Transform child in parent.transform) destruct (child.gameObject);
		if (parent.GetComponent<MeshFilter>() != null) 
			UnityEngine.Object.Destroy (parent.GetComponent<MeshFilter>().sharedMesh);
		MeshRenderer renderer;
		if ((renderer = parent.GetComponent<MeshRenderer>()) != null) {
			if (renderer.sharedMaterial != null) UnityEngine.Object.Destroy (renderer.sharedMaterial);
		}
		UnityEngine.Object.Destroy (parent);
	}
}
