using System;
using UnityEngine;

/// <summary>The player's and the device's acts past the keyboard: touch, buttons, text and the debug options panel.</summary>
public static class Device
{
	public static bool Run(string[] w, string line)
	{
		switch (w[0])
		{
		case "swipe":
			var direction = (EasyTouch.SwipeDirection)Enum.Parse(typeof(EasyTouch.SwipeDirection), w[1], true);
			EasyTouch.RaiseSwipe(direction, SwipeVector(direction));
			return true;
		case "tap":
			EasyTouch.RaiseTap();
			return true;
		case "press":
			EasyTouch.RaiseLongTapStart();
			Host.Run(Program.Number(w[1]));
			EasyTouch.RaiseLongTapEnd();
			return true;
		case "click":
			// As tk2d's UI items do: the button's message goes to its target object, private handlers included.
			Find(w[1]).SendMessage(w[2]);
			return true;
		case "text":
			Find(w[1]).GetComponent<tk2dTextMesh>().text = string.Join(" ", w, 2, w.Length - 2);
			return true;
		case "option":
			Option(w);
			return true;
		}
		return false;
	}

	/// <summary>A swipe's screen vector, 200 pixels along its direction.</summary>
	static Vector2 SwipeVector(EasyTouch.SwipeDirection direction)
	{
		string name = direction.ToString();
		float x = name.EndsWith("Right") ? 200 : name.EndsWith("Left") ? -200 : 0;
		float y = name.StartsWith("Up") ? 200 : name.StartsWith("Down") ? -200 : 0;
		return new Vector2(x, y);
	}

	static GameObject Find(string name)
	{
		foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
		{
			if (t.name == name) return t.gameObject;
		}
		throw new ArgumentException("no active object named " + name);
	}

	/// <summary>The options panel: reads a property, sets it from VALUE, or runs a method.</summary>
	static void Option(string[] w)
	{
		object options = SROptions.Current;
		var property = options.GetType().GetProperty(w[1]);
		if (property == null)
		{
			options.GetType().GetMethod(w[1]).Invoke(options, null);
			Console.WriteLine("option " + w[1] + " run");
			return;
		}
		if (w.Length > 2)
		{
			property.SetValue(options, Convert.ChangeType(w[2], property.PropertyType, System.Globalization.CultureInfo.InvariantCulture));
		}
		Console.WriteLine("option " + w[1] + " = " + property.GetValue(options));
	}
}
