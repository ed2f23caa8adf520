/*
 * Holds options for a debug panel through one shared instance, Current. Nested attributes carry
 * range, step, sort and display-name metadata, and Category groups the members. The two sample
 * properties only store values. The utility methods clear PlayerPrefs or refresh the camera
 * matrix, and doubleJumpMultiplicator mirrors the live hero's field in both directions.
 */
using System;
using System.ComponentModel;
using SRF;
using UnityEngine;

public class SROptions
{
	

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class NumberRangeAttribute : Attribute
	{
		public readonly double Max;
		public readonly double Min;

		public NumberRangeAttribute(double min, double max)
		{
			Min = min;
			Max = max;
		}
	}
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class IncrementAttribute : Attribute
	{
		public readonly double Increment;

		public IncrementAttribute(double increment)
		{
			Increment = increment;
		}
	}
	[AttributeUsage(AttributeTargets.Property|AttributeTargets.Method)]
	public sealed class SortAttribute : Attribute
	{
		public readonly int SortPriority;

		public SortAttribute(int priority)
		{
			SortPriority = priority;
		}
	}
	[AttributeUsage(AttributeTargets.Method|AttributeTargets.Property)]
	public sealed class DisplayNameAttribute : Attribute
	{
		public readonly string Name;

		public DisplayNameAttribute(string name)
		{
			Name = name;
		}
	}
	
	private float _myRangeProperty;
	
	private float _myProperty=0.5f;
	
	[Category("My Category")]
	public float MyProperty
	{
		get
		{
			return _myProperty;
		}
		set
		{
			_myProperty = value;
		}
	}
	/// <summary>
	/// NumberRange(0, 10) only describes a range; the setter stores any value it is given.
	/// </summary>
	[Category("My Category")]
	[NumberRange(0, 10)]
	public float MyRangeProperty
	{
		get
		{
			return _myRangeProperty;
		}
		set
		{
			_myRangeProperty = value;
		}
	}
	
	[Category("Utilities")]
	public void ClearPlayerPrefs()
	{
		Debug.Log("Clearing PlayerPrefs");
		PlayerPrefs.DeleteAll();
	}
	[Category("Utilities")]
	public void UpdateCameraMatrix()
	{
		Debug.Log("Clearing FixAspectRation");
		FixAspectRation.instance.UpdateCameraMatrix();
	}
	
	private float _doubleJumpMultiplicator=0.5f;
	[Category("HERO")]
	[Increment(0.01)]
	public float doubleJumpMultiplicator
	{
		// The getter reads PlatformerCharacter2D.instance each time, so the panel shows the hero's
		// current value; both getter and setter need a live hero instance.
		get
		{
			_doubleJumpMultiplicator = HeroController.PlatformerCharacter2D.instance.doubleJumpMultiplicator;
			return _doubleJumpMultiplicator;
		}
		set
		{
			// The setter logs the change and writes it straight to the hero; PropertyChanged is
			// raised only when OnPropertyChanged is called.
			OnValueChanged("doubleJumpMultiplicator", value);
			_doubleJumpMultiplicator = value;
			HeroController.PlatformerCharacter2D.instance.doubleJumpMultiplicator = _doubleJumpMultiplicator;
		}
	}
	
	
	private static readonly SROptions _current = new SROptions();
	
	public static SROptions Current
	{
		get { return _current; }
	}
	
	public event SROptionsPropertyChanged PropertyChanged;
	
	public void OnPropertyChanged(string propertyName)
	{
		if (PropertyChanged != null)
		{
			PropertyChanged.Invoke(this, propertyName);
		}
	}
	
	private void OnValueChanged(string n, object newValue)
	{
		
		Debug.Log("[SRDebug] {0} value changed to {1}".Fmt(n, newValue));
	}
}
