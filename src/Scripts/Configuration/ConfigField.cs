using UnityEngine;

/// <summary>
/// Used in ConfigUI.cs. Holds information about control for updating constants on the fly.
/// </summary>
public abstract class ConfigField {
	public delegate object ApplyChanges(object value);
	public delegate void ValueDidChange(object value);
	public delegate object ValueGet();

	public string title; // Title of the control eg. "Sun scale size"
	public ApplyChanges applyChanges; // Casts the control then restores / stores the value and returns the cast. Eg. float -> Constants -> float. If the return value is the same, then the value is cast correctly.
	public ValueDidChange valueDidChange; // Executes when the value has changed, casts the valye from the argument
	public ValueGet currentValue; // Casts the value from Constants
	
	protected ConfigField() {
	}
	
	/// <summary>
	/// The value of control
	/// </summary>
	public virtual object value {
		get { return null; }
		set { }
	}
	
	/// <summary>
	/// Whether the value has changed
	/// </summary>
	public virtual bool changed {
		get { return false; }
	}
	
	/// <summary>
	/// Reload the value from Constants
	/// </summary>
	public virtual void reload() { }
}

/// <summary>
/// A visual separator
/// </summary>
public class SeparatorConfigField: ConfigField {
	public SeparatorConfigField(): base() {
	 }
}

/// <summary>
/// A button to run the info about the class when GetHelpInfo() is defined in that simulation class
/// </summary>
public class InfoButtonConfigField: ConfigField {
	public InfoButtonConfigField(): base() {
	 }
}

/// <summary>
/// A data configuration variable
/// </summary>
public class DataConfigField: ConfigField {
	private object _value; // The control's value
	
	/// <summary>
	/// Class constructor
	/// </summary>
	/// <param name="title">Title of the control.</param>
	/// <param name="applyChanges">The delegate for applying changes for editable text fields.</param>
	/// <param name="valueDidChange">The delegate for changing the value for a slider, when the value is changed</param>
	/// <param name="currentValue">Supplies the current value from Constants</param>
	public DataConfigField(string title, ApplyChanges applyChanges, ValueDidChange valueDidChange, ValueGet currentValue) : base() {
		this.title = title;
		if (applyChanges == null && valueDidChange == null) throw new System.Exception(); // At least 1 must be defined
		this.applyChanges = applyChanges;
		this.valueDidChange = valueDidChange;
		this.currentValue = currentValue;
	}

	public override object value {
		get { return _value == null && currentValue != null ? currentValue() : _value; }
		set {
			if (value != null && currentValue != null && currentValue().Equals(value)) {
				_value = null;
	    		return;
			}
			
			_value = value;
			
			if (_value != null && valueDidChange != null)
				valueDidChange(_value);
		}
	}
	
	public override bool changed { get { return _value != null; } }
	public override void reload() { value = null; }
}
